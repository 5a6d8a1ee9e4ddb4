/*
 * Gives the attached Rigidbody an instant velocity change each time the key is pressed.
 */
using UnityEngine;

namespace EVP
{
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyImpulse : MonoBehaviour
    {
        public float velocity = 6.0f;
        public Vector3 direction = Vector3.up;
        public KeyCode key = KeyCode.E;

        private Rigidbody m_rigidbody;

        void OnEnable()
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }

        void Update()
        {
            if (Input.GetKeyDown(key))
            {
                // VelocityChange ignores mass, so by default the speed rises by exactly 6 straight
                // up.
                m_rigidbody.AddForce(direction.normalized * velocity, ForceMode.VelocityChange);
            }
        }
    }
}
