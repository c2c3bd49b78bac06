/*
 * When a collider tagged Player enters this trigger, physics collisions are turned off between
 * that collider and every collider on the body object and its children, so the player passes
 * through it.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    public GameObject body;
    public GameObject body_alive;

    private void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // GetComponentsInChildren also returns colliders on the body object itself, so each of
            // those pairs is ignored here too.
            foreach (Collider col in body.GetComponentsInChildren<Collider>())
            {
                if (col != null)
                {
                    Physics.IgnoreCollision(collision, col);    
                }
            };
            Collider otherCollider = body.GetComponent<Collider>();
            if (otherCollider != null)
            {
                Physics.IgnoreCollision(collision, otherCollider);
            }
        }
    }
}
