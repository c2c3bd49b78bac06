/*
 * Throws the mine upward with a random sideways push, then freezes it in place at its first
 * collision.
 */
using UnityEngine;

public class mineController : MonoBehaviour
{
    [SerializeField]
    Rigidbody rb;
    [SerializeField]
    float speed;

    [SerializeField]
    SphereCollider box;

    // Start is called before the first frame update
    void Start()
    {
        rb.AddForce(transform.up * speed);
        // The sideways force is drawn from the range −speed to speed, so mines spread to either
        // side.
        rb.AddForce(transform.right * Random.Range(-speed, speed));
    }


    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Entering");
        // Turning off the collider, kinematic mode and collision detection together leave the mine
        // fixed where it landed, untouched by physics.
        box.enabled = false;
        rb.isKinematic = true;
        rb.detectCollisions = false;
    }
}
