/*
 * Freezes a ragdoll bone in place against its connected body. Start adds a ConfigurableJoint with
 * all three angular axes locked. Disabling destroys that joint and sets disabled, so a later
 * enable removes the component.
 */
using System;
using TF2GoldenFryingPan;
using UnityEngine;
using MelonLoader;

namespace TF2GoldenFryingPan
{
    public class BoneLocker : MonoBehaviour
    {
        public Rigidbody connectedBody;
        public ConfigurableJoint lockingJoint;
        public bool disabled = false;

        public BoneLocker(IntPtr intPtr) : base(intPtr) { }

        public void Start()
        {
            // connectedBody must be assigned before Start runs, as GoldenPan.OnEnemyKill does
            // right after AddComponent.
            lockingJoint = gameObject.AddComponent<ConfigurableJoint>();
            lockingJoint.connectedBody = connectedBody;

            lockingJoint.angularXMotion = ConfigurableJointMotion.Locked;
            lockingJoint.angularYMotion = ConfigurableJointMotion.Locked;
            lockingJoint.angularZMotion = ConfigurableJointMotion.Locked;
        }

        public void OnEnable()
        {
            if (!disabled)
                return;

            Destroy(this);
        }

        public void OnDisable()
        {
            if (lockingJoint)
                Destroy(lockingJoint);

            disabled = true;
        }
    }
}
