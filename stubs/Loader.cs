// Stand-in for the mod loader (MelonLoader) and its item library (ModThatIsNotMod).
using System;

namespace MelonLoader
{
    public static class MelonLogger
    {
        public static void Msg(string text) => Console.WriteLine(text);
    }
}

namespace ModThatIsNotMod
{
    public abstract class EmbeddedMod
    {
        public virtual void OnAssemblyLoaded() { }
    }
}
