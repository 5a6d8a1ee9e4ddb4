using UnityEngine;

namespace EVP
{
    // Contact Point
    /// <summary>
    /// Instances are reference objects, so a point held in two places shares every change.
    /// </summary>
    public class MarkPoint
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
        public float intensity;
        public int lastIndex;
    }

}
