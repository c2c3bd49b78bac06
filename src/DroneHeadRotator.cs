/*
 * Spins a drone's body and head. A drone set up this way by droneFB turns both parts continuously.
 * Any other drone has a 50% chance at spawn of getting one fixed quarter-turn on both parts.
 */
using UnityEngine;

public class DroneHeadRotator : MonoBehaviour
{
    private float RotationSpeed = 50f;
    [SerializeField] private Transform droneHead;
    [SerializeField] private bool droneFB;
    private void Start()
    {
        
        if(!droneFB)
        {
            if (Random.Range(0, 2) == 1)
            {
                droneHead.transform.Rotate(0f, -90, 0f, Space.Self);
                transform.Rotate(0f, 0, 90f, Space.Self);
            }
        }
    }
    void Update()
    {
        if (droneFB)
        {
            // The head turns around its local Y axis and the body around its local Z axis, at 50
            // degrees per second whatever the frame rate.
            droneHead.transform.Rotate(0f, -(RotationSpeed * Time.deltaTime), 0f, Space.Self);
            transform.Rotate(0f, 0, RotationSpeed * Time.deltaTime, Space.Self);
        }
    }

}
