/*
 * Tests the pan mod through the example's builders, and each test gets a new instance whose
 * constructor reruns LoadMod and builds a fresh pan and enemy. Kill stands for one hit on a living
 * enemy followed by its death one frame later. MonoBehaviour's list and the injector's registry
 * are static, so behaviours from earlier tests stay listed and also run on later frames.
 */
using System;
using System.IO;
using PuppetMasta;
using StressLevelZero.AI;
using StressLevelZero.Combat;
using TF2GoldenFryingPan.Example;
using UnityEngine;
using Xunit;

namespace TF2GoldenFryingPan.Tests
{
    // One class, so the tests share the engine stand-in's frames one at a time.
    public class GoldenPanTests
    {
        GoldenPan pan;
        AIBrain enemy;

        public GoldenPanTests()
        {
            Program.LoadMod();
            pan = Program.BuildPan();
            enemy = Program.BuildEnemy();
        }

        /// <summary>
        /// Clearing isDead makes the hit land on a living enemy, and the single 0.1 s frame then
        /// sees the death well within a second.
        /// </summary>
        void Kill()
        {
            enemy.isDead = false;
            Program.Hit(pan, enemy);
            enemy.isDead = true;
            MonoBehaviour.RunFrame(0.1f);
        }

        [Fact]
        public void LoadedModCanAddItsComponents()
        {
            GameObject part = new GameObject("Part");
            part.AddComponent<MeshRenderer>();
            // LoadMod registers only GoldenPan itself, so these adds work only if an embedded mod
            // registers both types; otherwise AddComponent throws NotSupportedException.
            Assert.NotNull(part.AddComponent<GoldenMaterial>());
            Assert.NotNull(part.AddComponent<BoneLocker>());
        }

        [Fact]
        public void PanKeepsTheHandlersAlreadyThere()
        {
            StringWriter output = new StringWriter();
            // MelonLogger.Msg writes to Console, so the redirect captures the example's "Hit ..."
            // line.
            Console.SetOut(output);
            Kill();
            Assert.Contains("Hit Limb", output.ToString());
            Assert.Equal(1, pan.soundEffect.plays);
        }

        [Fact]
        public void KillGildsTheBody()
        {
            Kill();
            Assert.Equal(1, pan.soundEffect.plays);
            ConfigurableJointMotion locked = ConfigurableJointMotion.Locked;
            foreach (Muscle muscle in enemy.puppetMaster.muscles)
            {
                ConfigurableJoint joint = muscle.joint.GetComponent<BoneLocker>()?.lockingJoint;
                Assert.Equal(muscle.joint.connectedBody != null, joint != null);
                if (joint != null)
                    Assert.Equal((muscle.joint.connectedBody, locked, locked, locked), (joint.connectedBody, joint.angularXMotion, joint.angularYMotion, joint.angularZMotion));
            }
            Assert.All(enemy.GetComponentsInChildren<ImpactProperties>(), p => Assert.Equal((ImpactPropertiesVariables.Material)1, p.material));
            Material skin = enemy.transform.Find("Skin").GetComponent<Renderer>().material;
            // The skin should take the "Valve/vr_standard" shader and the pan's gold color, while
            // the blood renderer keeps its own material.
            Assert.Equal(("Valve/vr_standard", "gold"), (skin.shader.name, skin.color));
            Material blood = enemy.transform.Find("Blood").GetComponent<Renderer>().material;
            Assert.Equal(("Particles", "red"), (blood.shader.name, blood.color));
        }

        [Fact]
        public void OnlyADeathWithinASecondOfAHitOnALivingEnemyCounts()
        {
            enemy.isDead = true;
            Program.Hit(pan, enemy);
            // Rock has no Limb child, so this hit lands on its own transform; neither this hit nor
            // the one on the dead enemy should play the sound.
            Program.Hit(pan, new GameObject("Rock").transform);
            MonoBehaviour.RunFrame(0.1f);

            enemy.isDead = false;
            Program.Hit(pan, enemy);
            for (int i = 0; i < 10; i++)
                MonoBehaviour.RunFrame(0.1f);
            // Ten 0.1 s frames have passed since the hit, so this death is seen 1.1 s after it and
            // must not count.
            enemy.isDead = true;
            MonoBehaviour.RunFrame(0.1f);
            Assert.Equal(0, pan.soundEffect.plays);

            Kill();
            Kill();
            Assert.Equal(2, pan.soundEffect.plays);
            // Two kills give two plays but still one BoneLocker each on Limb and Arm and a single
            // GoldenMaterial, so repeat kills must not stack components.
            Assert.Equal(2, enemy.GetComponentsInChildren<BoneLocker>().Length);
            Assert.Single(enemy.GetComponentsInChildren<GoldenMaterial>());
        }

        [Fact]
        public void GoldenMaterialRestoresThenLeaves()
        {
            Kill();
            Renderer skin = enemy.transform.Find("Skin").GetComponent<Renderer>();
            GoldenMaterial gold = skin.GetComponent<GoldenMaterial>();
            gold.enabled = false;
            // GetComponent returns null only after the component has left the GameObject's list,
            // as Destroy does here.
            Assert.Equal(("Standard", "grey"), (skin.material.shader.name, skin.material.color));
            gold.enabled = true;
            Assert.Null(skin.GetComponent<GoldenMaterial>());
        }

        [Fact]
        public void BoneLockerRemovesItsJointThenLeaves()
        {
            Kill();
            BoneLocker locker = enemy.transform.Find("Arm").GetComponent<BoneLocker>();
            locker.enabled = false;
            // Only the Arm muscle's own joint should remain once the locker's joint is gone.
            Assert.Single(locker.GetComponentsInChildren<ConfigurableJoint>());
            locker.enabled = true;
            Assert.Null(locker.GetComponent<BoneLocker>());
        }
    }
}
