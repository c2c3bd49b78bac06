/*
 * Each LateUpdate eases this transform toward the target's position plus a vertical offset, which
 * the crouch and walk calls switch between -0.33 and 1.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform target;
      
    Vector3 offset = new Vector3(0f, 1f, 0f);
 
    public void SetCrouchOffset()
    {
        offset = new Vector3(0f, -0.33f, 0f);
    }

    public void SetWalkingOffset()
    {
        offset = new Vector3(0f, 1f, 0f);
    }

   public float smoothSpeed = 20f;

    public void LateUpdate()
    {
        Vector3 desiredPosition = target.position + target.InverseTransformVector(offset);
        // At 20 and 60 fps the factor is about 0.33 of the remaining gap per frame; Lerp clamps
        // factors above 1, so slow frames snap.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed* Time.deltaTime);
        transform.position = smoothedPosition;
    }

}
