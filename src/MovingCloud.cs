/*
 * Moves the object forward at movementSpeed units per second.
 */
using UnityEngine;

public class MovingCloud : MonoBehaviour
{
    [SerializeField] float movementSpeed;

    void Update()
    {
        transform.position += transform.forward * Time.deltaTime * movementSpeed;
    }
}
