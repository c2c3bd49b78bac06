/*
 * Flips gravity for the whole scene while the player is inside the trigger. Physics.gravity is
 * global, so the change applies to every rigidbody and not only to the player.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
    void OnTriggerEnter(Collider collision)
    {
        if (collision.GetComponent<Collider>().CompareTag("Player"))
        {
            Physics.gravity = new Vector3 (0, 5, 0);
        }
    }
    void OnTriggerExit(Collider collision)
    {
        if (collision.GetComponent<Collider>().CompareTag("Player"))
        {
            // Leaving sets gravity to -25 on Y, whatever it was before the player entered.
            Physics.gravity = new Vector3 (0, -25, 0); 
        }
    }
}
