/*
 * Each frame draws a two-point line from this object along its forward axis, ending at the first
 * collider hit within 100 units or, if nothing is hit, at the full 100-unit length.
 */
using UnityEngine;

public class LaserPoint : MonoBehaviour
{
    [SerializeField]
    LineRenderer Laser;
    RaycastHit hit;
    // Update is called once per frame
    void Update()
    {
        LaserLight();
    }

    void LaserLight()
    {
         Vector3 forward = transform.TransformDirection(Vector3.forward);

        if ( Physics.Raycast(transform.position, forward , out hit,100))
        {
            Laser.SetPosition(0, transform.position);
            Laser.SetPosition(1, hit.point);
        }
        else
        {
            Laser.SetPosition(0, transform.position);
            Laser.SetPosition(1, transform.position + forward * 100);
        }
    }
}
