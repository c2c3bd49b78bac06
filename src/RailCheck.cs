/*
 * When the player enters the trigger, assigns this rail's path to their movement and switches them
 * into grinding.
 */
using PathCreation;
using UnityEngine;

public class RailCheck : MonoBehaviour
{
    [SerializeField]
    private PathCreator pathToSet;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("Entered");
            var _player_movement = other.GetComponent<PlayerMovement>();

            // Sets the path before the grind flag.
            _player_movement.path = pathToSet;
            _player_movement.grind=true;
        }
    }
}
