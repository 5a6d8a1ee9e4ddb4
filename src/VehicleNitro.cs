/*
 * Pushes the Rigidbody forward along its own axis while it is under maxVelocity. Impulse mode adds
 * one velocity change per key press in Update. Acceleration mode pushes every physics step while
 * the key is held.
 */
using UnityEngine;

public class VehicleNitro : MonoBehaviour
{
    public Mode mode;
    public float value = 10.0f;
    public float maxVelocity = 50.0f;
    public KeyCode key = KeyCode.N;

    private Rigidbody m_rigidbody;

    public enum Mode
    {
        Acceleration,
        Impulse
    }

    void OnEnable()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (mode == Mode.Impulse)
        {
            if (Input.GetKeyDown(key))
            {
                // The speed is checked before the push, so one impulse can pass the cap: 45 plus
                // 10 gives 55.
                if (m_rigidbody.velocity.magnitude < maxVelocity)
                {
                    m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (mode == Mode.Acceleration)
        {
            if (Input.GetKey(key))
            {
                if (m_rigidbody.velocity.magnitude < maxVelocity)
                {
                    // Acceleration force ignores mass, so holding the key adds value units per
                    // second squared.
                    m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
                }
            }
        }
    }
}
