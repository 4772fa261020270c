/*
 * Spins a rigidbody wheel with arrow-key torque each frame and writes its spin rate, scaled and
 * clamped, into a float on the renderer's material.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the angular speed cap to 100 rad/s, which matches the divisor used when the spin
        // is read back in Update.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    private void Update()
    {
        // Key-based motor control
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Up and Down apply opposite torque about local X; Acceleration mode ignores mass.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // Custom motion vectors
        float rotation_amount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            // Example: an angular velocity x of -40 gives 0.4, which is clamped to 0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(rotation_amount, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
