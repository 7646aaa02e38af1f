// Stand-in for the Il2Cpp interop (UnhollowerBaseLib, UnhollowerRuntimeLib, Il2CppSystem).
using System;
using System.Collections.Generic;

namespace UnhollowerBaseLib
{
    public class Il2CppObjectBase
    {
        public T TryCast<T>() where T : Il2CppObjectBase => this as T;

        public T Cast<T>() where T : Il2CppObjectBase => (T)this;
    }
}

namespace UnhollowerRuntimeLib
{
    public static class ClassInjector
    {
        internal static HashSet<Type> registered = new HashSet<Type>();

        /// <summary>
        /// Only adds the type to a set that this stub's AddComponent checks, unlike Unhollower,
        /// which creates an Il2Cpp class for the type.
        /// </summary>
        public static void RegisterTypeInIl2Cpp<T>() where T : class => registered.Add(typeof(T));
    }
}

namespace Il2CppSystem
{
    public class Object : UnhollowerBaseLib.Il2CppObjectBase { }

    public class Delegate : Object
    {
        internal System.Delegate target;

        public static Delegate Combine(Delegate a, Delegate b)
        {
            if (a == null)
                return b;
            Delegate combined = (Delegate)a.MemberwiseClone();
            combined.target = System.Delegate.Combine(a.target, b?.target);
            return combined;
        }
    }

    public class Action<T1, T2> : Delegate
    {
        public static implicit operator Action<T1, T2>(System.Action<T1, T2> action) => new Action<T1, T2> { target = action };

        public void Invoke(T1 arg1, T2 arg2) => ((System.Action<T1, T2>)target)(arg1, arg2);
    }
}
