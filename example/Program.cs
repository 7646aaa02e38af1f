/*
 * Runs the pan mod against simple engine classes: it loads the mod, builds a pan and a jointed
 * enemy, and fires the pan's collision handler at the enemy's limb. It then steps twenty frames of
 * 0.1 s and marks the enemy dead once the elapsed time reaches the chosen delay. After logging the
 * sound count and a report, it disables every GoldenMaterial and BoneLocker under the enemy, runs
 * one more frame and reports again. LoadMod must run before BuildPan, because AddComponent here
 * throws for unregistered types from an assembly other than GameObject's.
 */
using System;
using System.Globalization;
using MelonLoader;
using PuppetMasta;
using StressLevelZero.AI;
using StressLevelZero.Combat;
using StressLevelZero.SFX;
using UnhollowerRuntimeLib;
using UnityEngine;

namespace TF2GoldenFryingPan.Example
{
    // The host's part: the enemy dies the seconds given (0.5 by default) after the hit.
    public class Program
    {
        public static void Main(string[] args)
        {
            // The invariant culture makes "0.5" parse the same under any system locale, and text
            // that is not a number throws FormatException.
            float deathAt = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 0.5f;
            LoadMod();
            GoldenPan pan = BuildPan();
            AIBrain enemy = BuildEnemy();

            Hit(pan, enemy);
            for (int frame = 1; frame <= 20; frame++)
            {
                MonoBehaviour.RunFrame(0.1f);
                // With the default 0.5, frame 5 is the first where 5 * 0.1f reaches the delay, and
                // |= keeps the flag set after that; a delay above 2 never kills within the loop.
                enemy.isDead |= frame * 0.1f >= deathAt;
            }
            MelonLogger.Msg("Sound played " + pan.soundEffect.plays + " time(s)");
            Report(enemy);

            MelonLogger.Msg("Disabling GoldenMaterial and BoneLocker");
            // This covers the enemy and all its descendants, and setting enabled to false sends
            // OnDisable to each behaviour that was still on.
            foreach (Behaviour b in enemy.GetComponentsInChildren<Behaviour>())
                if (b is GoldenMaterial || b is BoneLocker)
                    b.enabled = false;
            MonoBehaviour.RunFrame(0.1f);
            Report(enemy);
        }

        // As the loader does: run each embedded mod, then register the item's own script.
        public static void LoadMod()
        {
            // Every type in the assembly that holds GoldenPan is scanned, and
            // Activator.CreateInstance needs each subclass to have a public parameterless
            // constructor.
            foreach (Type type in typeof(GoldenPan).Assembly.GetTypes())
                if (type.IsSubclassOf(typeof(ModThatIsNotMod.EmbeddedMod)))
                    ((ModThatIsNotMod.EmbeddedMod)Activator.CreateInstance(type)).OnAssemblyLoaded();
            ClassInjector.RegisterTypeInIl2Cpp<GoldenPan>();
        }

        public static GoldenPan BuildPan()
        {
            GameObject pan = new GameObject("Pan");
            // This logging handler is in place before GoldenPan is added, and the tests check that
            // its "Hit" message still appears after a hit.
            pan.AddComponent<ImpactSFX>().OnSignificantCollision = new Action<Collision, float>((col, force) => MelonLogger.Msg("Hit " + col.other.gameObject.name + ", force " + force));
            Child(pan, "SoundReference").AddComponent<AudioSource>();
            Child(pan, "MatReference").AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { color = "gold" };
            return pan.AddComponent<GoldenPan>();
        }

        public static AIBrain BuildEnemy()
        {
            GameObject body = new GameObject("Enemy");
            AIBrain brain = body.AddComponent<AIBrain>();
            brain.puppetMaster = body.AddComponent<PuppetMaster>();
            // Limb and Arm get their own Rigidbody as connectedBody and Hips gets none, so the
            // tests expect a BoneLocker only on the first two.
            brain.puppetMaster.muscles = new[] { Muscle(body, "Limb", true), Muscle(body, "Arm", true), Muscle(body, "Hips", false) };
            // Only Limb carries ImpactProperties, so each report prints one impact line.
            body.transform.Find("Limb").gameObject.AddComponent<ImpactProperties>();
            Child(body, "Skin").AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { color = "grey" };
            Child(body, "Blood").AddComponent<ParticleSystemRenderer>().material = new Material(Shader.Find("Particles")) { color = "red" };
            return brain;
        }

        // Hits the target's limb, or the target when it has none.
        public static void Hit(GoldenPan pan, Component target)
        {
            // Find gives null when no child is named Limb, so ?? falls back to the target's own
            // transform; the force is always 5.
            pan.bluntAttack.OnSignificantCollision.Invoke(new Collision { other = target.transform.Find("Limb") ?? target.transform }, 5f);
        }

        static Muscle Muscle(GameObject body, string name, bool connected)
        {
            GameObject part = Child(body, name);
            ConfigurableJoint joint = part.AddComponent<ConfigurableJoint>();
            if (connected)
                joint.connectedBody = part.AddComponent<Rigidbody>();
            return new Muscle { joint = joint };
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        /// <summary>
        /// The search covers the enemy and every descendant, so any renderer or joint added under
        /// it after a hit is listed too.
        /// </summary>
        static void Report(AIBrain enemy)
        {
            foreach (Renderer r in enemy.GetComponentsInChildren<Renderer>())
                MelonLogger.Msg(r.gameObject.name + ": " + r.material.shader.name + ", " + r.material.color);
            foreach (ImpactProperties p in enemy.GetComponentsInChildren<ImpactProperties>())
                MelonLogger.Msg(p.gameObject.name + ": impact " + p.material);
            foreach (ConfigurableJoint j in enemy.GetComponentsInChildren<ConfigurableJoint>())
                MelonLogger.Msg(j.gameObject.name + ": joint " + j.angularXMotion + "/" + j.angularYMotion + "/" + j.angularZMotion);
        }
    }
}
