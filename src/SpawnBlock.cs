/*
 * Exposes the chosen spawn type flags as a string name on start.
 */
using UnityEngine;

public class SpawnBlock : MonoBehaviour
{
    [SerializeField] private MyEnumeratedType option;

    [System.Flags]
    public enum MyEnumeratedType
    {
        /// <summary>
        /// The values are distinct bits, so several types can be combined in one option.
        /// </summary>
        Drone = 1,
        DroneFB = 1 << 1,
        DroneUPD = 1 << 2,
        Robot = 1 << 3,
        Bomber = 1 << 4,
        Spiker = 1 << 5,
        BigBot = 1 << 6,
        DroneFBUPD = 1 << 7
    }

    public string blockName;

    private void Start()
    {
        // For combined flags the enum prints comma-separated names; for example, Drone|Robot
        // becomes "Drone, Robot".
        blockName = option.ToString();
    }
}
