/*
 * Turns a renderer's materials gold and can restore them. Awake copies each material into
 * savedMaterials, then overwrites the live ones with the shader and properties of
 * GoldenPan.mat_Gold, which must already be set. OnDisable writes the saved shader and properties
 * back, destroys the copies and sets disabled, so re-enabling destroys the component instead of
 * goldifying again.
 */
using System;
using UnityEngine;
using StressLevelZero;
using StressLevelZero.AI;
using StressLevelZero.Combat;
using StressLevelZero.SFX;
using UnhollowerRuntimeLib;
using UnhollowerBaseLib;

namespace TF2GoldenFryingPan
{
    public class GoldenMaterial : MonoBehaviour
    {
        public Renderer renderer;
        public Material[] savedMaterials;
        public bool disabled = false;

        public GoldenMaterial(IntPtr intPtr) : base(intPtr) { }

        public void Awake()
        {
            // Grab renderer
            renderer = this.GetComponent<Renderer>();

            // Save materials
            savedMaterials = new Material[renderer.materials.Length];
            // Each copy is a new Material, so the original shader and properties survive Goldify
            // changing renderer.materials in place.
            for (int i = 0; i < renderer.materials.Length; i++)
                savedMaterials[i] = new Material(renderer.materials[i]);

            // Goldify
            Goldify();
        }

        public void OnEnable()
        {
            if (!disabled)
                return;

            Destroy(this);
        }

        public void OnDisable()
        {
            // This guard keeps a second OnDisable from restoring from the nulled savedMaterials.
            if (disabled)
                return;

            DeGoldify();
            disabled = true;

            for (int i = 0; i < savedMaterials.Length; i++)
            {
                Destroy(savedMaterials[i]);
            }
            savedMaterials = null;
        }

        public void Goldify()
        {
            try
            {
                foreach (Material material in renderer.materials)
                {
                    material.shader = Shader.Find("Valve/vr_standard");
                    material.CopyPropertiesFromMaterial(GoldenPan.mat_Gold);
                }
            }
            catch { }
        }

        public void DeGoldify()
        {
            // Any exception, such as the renderer now having more materials than were saved,
            // silently ends the loop and leaves the remaining materials as they are.
            try
            {
                for (int i = 0; i < renderer.materials.Length; i++)
                {
                    Material curMat = renderer.materials[i];
                    Material savedMat = savedMaterials[i];

                    // Load saved shader and properties
                    curMat.shader = savedMat.shader;
                    curMat.CopyPropertiesFromMaterial(savedMat);
                }
            }
            catch { }
        }
    }
}
