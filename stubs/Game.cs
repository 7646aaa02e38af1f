// Stand-in for the game's own classes that the mod calls (StressLevelZero, PuppetMasta).
using UnityEngine;

namespace StressLevelZero.AI
{
    public class AIBrain : MonoBehaviour
    {
        public bool isDead;
        public PuppetMasta.PuppetMaster puppetMaster;
    }
}

namespace StressLevelZero.SFX
{
    public class ImpactSFX : MonoBehaviour
    {
        public Il2CppSystem.Action<Collision, float> OnSignificantCollision;
    }
}

namespace StressLevelZero.Combat
{
    public static class ImpactPropertiesVariables
    {
        public enum Material { Default, Shatter }
    }

    public class ImpactProperties : MonoBehaviour
    {
        public ImpactPropertiesVariables.Material material;
    }
}

namespace PuppetMasta
{
    public class PuppetMaster : MonoBehaviour
    {
        public Muscle[] muscles = new Muscle[0];
    }

    public class Muscle
    {
        public ConfigurableJoint joint;
    }
}
