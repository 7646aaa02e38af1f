// Stand-in for the engine (UnityEngine): only the members that are called.
using System;
using System.Collections.Generic;
using System.Linq;
using UnhollowerRuntimeLib;

namespace UnityEngine
{
    public class Object : Il2CppSystem.Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Destroys at once and sends no OnDestroy, unlike Unity, which delays destruction until
        /// after the current Update loop and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Behaviour b && b.enabled && o)
                b.Send("OnDisable");
            o.destroyed = true;
            (o as Component)?.gameObject.components.Remove((Component)o);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            Type t = typeof(T);
            if (t.Assembly != GetType().Assembly && !ClassInjector.registered.Contains(t))
                throw new NotSupportedException(t + " is not registered in Il2Cpp");
            T c = (T)Activator.CreateInstance(t, t.GetConstructor(Type.EmptyTypes) == null ? new object[] { IntPtr.Zero } : null);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                MonoBehaviour.all.Add(b);
                b.Send("Awake");
                b.Send("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        internal void Send(string message) => GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(this, null);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c)
                    return c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        Transform p;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => p;
            set
            {
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
            }
        }

        /// <summary>
        /// Matches only a direct child's exact name, unlike Unity, which also accepts a
        /// slash-separated path to a deeper child.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        bool started;

        public MonoBehaviour() { }
        public MonoBehaviour(IntPtr intPtr) { }

        // Stand-in only: runs a frame, Start before a behaviour's first Update.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            for (int i = 0; i < all.Count; i++)
            {
                MonoBehaviour b = all[i];
                if (!b || !b.enabled)
                    continue;
                if (!b.started)
                    b.Send("Start");
                b.started = true;
                b.Send("Update");
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class Rigidbody : Component { }

    public enum ConfigurableJointMotion { Free, Limited, Locked }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
    }

    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play() => plays++;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public string color;

        public Material(Shader shader) => this.shader = shader;
        public Material(Material source) : this(source.shader) => color = source.color;

        public void CopyPropertiesFromMaterial(Material source) => color = source.color;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        public Material material
        {
            // Returns the first material itself, unlike Unity, whose getter gives this renderer
            // its own copy of the shared material.
            get => materials[0];
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer { }

    public class Collision
    {
        public Component other;
    }
}
