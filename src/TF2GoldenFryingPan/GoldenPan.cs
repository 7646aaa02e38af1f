/*
 * Turns the enemies the pan kills gold. Awake caches a sound and the shared gold material from
 * child objects and adds OnSignificantCollision to the ImpactSFX collision callback. A hit on a
 * living AIBrain is remembered, and Update watches it for one second. If it dies in that window,
 * OnEnemyKill plays the sound, locks its ragdoll joints with BoneLocker, changes its
 * ImpactProperties materials and adds GoldenMaterial to its renderers.
 */
using System;
using MelonLoader;
using UnityEngine;
using StressLevelZero.AI;
using StressLevelZero.SFX;
using StressLevelZero.Combat;

namespace TF2GoldenFryingPan
{
    public class GoldenPan : MonoBehaviour
    {
        /// <summary>
        /// Static, so every GoldenMaterial reads the material set by the most recently awakened
        /// pan.
        /// </summary>
        public static Material mat_Gold;

        public ImpactSFX bluntAttack;
        public AudioSource soundEffect;

        private AIBrain brainRef;
        private float elapsed;

        public GoldenPan(IntPtr intPtr) : base(intPtr) { }

        //This runs every time an instance is created
        public void Awake()
        {
            // Get references
            soundEffect = transform.Find("SoundReference").GetComponent<AudioSource>();
            mat_Gold = transform.Find("MatReference").GetComponent<MeshRenderer>().material;

            bluntAttack = this.GetComponent<ImpactSFX>();
            // Combines with the existing handlers instead of replacing them; the managed delegate is
            // cast to an Il2Cpp Action before combining.
            bluntAttack.OnSignificantCollision = Il2CppSystem.Delegate.Combine(bluntAttack.OnSignificantCollision, (Il2CppSystem.Action<Collision, float>)new Action<Collision, float>(OnSignificantCollision)).Cast<Il2CppSystem.Action<Collision, float>>();
        }

        public void OnSignificantCollision(Collision collision, float force)
        {
            AIBrain brain = collision.other.GetComponentInParent<AIBrain>();
            if (brain && !brain.isDead)
            {
                brainRef = brain;
                // A new hit replaces any tracked brain and restarts the window; hitting a second
                // enemy 0.5 s after the first drops the first.
                elapsed = 0f;
            }
        }

        public void Update()
        {
            if (brainRef)
            {
                elapsed += Time.deltaTime;
                // Death is checked before the timeout, so a brain found dead on the frame elapsed
                // reaches 1.0 still counts as a kill.
                if (brainRef.isDead)
                {
                    OnEnemyKill(brainRef);

                    elapsed = 0f;
                    brainRef = null;
                }
                else if (elapsed >= 1.0f)
                {
                    elapsed = 0f;
                    brainRef = null;
                }
            }
            else
                elapsed = 0f;
        }

        public void OnEnemyKill(AIBrain npc)
        {
            soundEffect?.Play();

            // Body part freezing
            if (npc.puppetMaster)
            {
                // Only joints with a connectedBody are locked, and one that already has a
                // BoneLocker is left alone, so repeated kills don't stack joints.
                foreach(PuppetMasta.Muscle muscle in npc.puppetMaster.muscles)
                {
                    // Find root bones
                    if (muscle.joint && muscle.joint.connectedBody)
                    {
                        // Lock bone
                        if (!muscle.joint.GetComponent<BoneLocker>())
                            muscle.joint.gameObject.AddComponent<BoneLocker>().connectedBody = muscle.joint.connectedBody;
                    }
                }
            }

            // Shatter
            foreach (ImpactProperties impact in npc.GetComponentsInChildren<ImpactProperties>())
                impact.material = (ImpactPropertiesVariables.Material)1;

            // Golden material
            foreach (Renderer renderer in npc.GetComponentsInChildren<Renderer>())
            {
                // Particle and line renderers are left out of the gold treatment.
                if (renderer.TryCast<ParticleSystemRenderer>() || renderer.TryCast<LineRenderer>())
                    continue;

                if (!renderer.GetComponent<GoldenMaterial>())
                    renderer.gameObject.AddComponent<GoldenMaterial>();
            }
        }
    }
}
