/*
 * Flies a free camera: mouse motion builds up yaw and pitch angles, the movement axes translate
 * along the camera's own forward and right, and Q/E move along its up. Holding Shift or Control
 * scales the move speed, and every step is multiplied by deltaTime, so speed does not depend on
 * frame rate.
 */
using UnityEngine;

/// <summary>
/// A Simple free camera to be added to a Unity game object.
/// 
/// Keys:
///	wasd / arrows	- movement
///	q/e 			- up/down (local space)
///	hold shift		- enable fast movement mode
///	hold control	- enable slow movement mode
///	mouse			- free look / rotation
///     
/// </summary>
public class ExtendedFlycam : MonoBehaviour
{
    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;

    /// <summary>
    /// These angles add up across frames, and the rotation is rebuilt from them each frame instead
    /// of being turned step by step.
    /// </summary>
    private float rotationX = 0.0f;
    private float rotationY = 0.0f;

    void Update()
    {
        rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
        rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
        // Pitch is limited to straight up or down, so the view cannot flip over.
        rotationY = Mathf.Clamp(rotationY, -90, 90);

        // Yaw about world up comes first, then pitch about the yawed left axis, which keeps the
        // horizon level.
        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

        // Shift takes priority over Control; with the defaults, fast mode moves at 30 units per
        // second and slow mode at 2.5.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else
        {
            transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
        }

        // Climbing is unaffected by Shift or Control and uses climbSpeed alone.
        if (Input.GetKey(KeyCode.Q)) { transform.position += transform.up * climbSpeed * Time.deltaTime; }
        if (Input.GetKey(KeyCode.E)) { transform.position -= transform.up * climbSpeed * Time.deltaTime; }
    }
}
