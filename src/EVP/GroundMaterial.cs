using UnityEngine;

namespace EVP
{
    [System.Serializable]
    public class GroundMaterial
    {
        public enum SurfaceType
        {
            Hard,
            Soft
        }

        public PhysicMaterial physicMaterial;
        public TireMarksRenderer marksRenderer;
        public TireParticleEmitter particleEmitter;
        public SurfaceType surfaceType;
        public float grip = 1.0f; // Influences max traction
        public float drag = 0.1f; // Influences grass damping/rigidity  
    }

    // Ground Surfaces Manager 
    public class GroundMaterialManager : MonoBehaviour
    {
        public GroundMaterial[] groundMaterials = new GroundMaterial[0];

        // Get Ground Material: Given a unity physic material, we get the GroundMaterial instance from the array
        /// <summary>
        /// A linear search where the first match wins, so later entries with the same physic
        /// material are never returned. It returns null when nothing matches.
        /// </summary>
        public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
        {
            for (int i = 0, il = groundMaterials.Length; i < il; i++)
            {
                // A null physic material matches an entry whose physicMaterial is unassigned.
                if (groundMaterials[i].physicMaterial == physicMaterial)
                {
                    return groundMaterials[i];
                }
            }

            return null;
        }
    }
}
