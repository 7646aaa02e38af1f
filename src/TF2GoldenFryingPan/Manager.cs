/*
 * Registers BoneLocker and GoldenMaterial with Il2Cpp when the mod assembly loads, so GoldenPan
 * can attach them with AddComponent.
 */
using MelonLoader;
using UnityEngine;

namespace TF2GoldenFryingPan
{
    public class Manager : ModThatIsNotMod.EmbeddedMod
    {
        public override void OnAssemblyLoaded()
        {
            UnhollowerRuntimeLib.ClassInjector.RegisterTypeInIl2Cpp<TF2GoldenFryingPan.BoneLocker>();
            UnhollowerRuntimeLib.ClassInjector.RegisterTypeInIl2Cpp<TF2GoldenFryingPan.GoldenMaterial>();
        }
    }
}
