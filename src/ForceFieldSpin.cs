/*
 * Spins every listed object about its own axes at 50 degrees per second, turning positive on x and
 * negative on y and z.
 */
using UnityEngine;


public class ForceFieldSpin : MonoBehaviour
{
    private float RotationSpeed = 50;
    [SerializeField] private GameObject[] spins;


    void Update()
    {
        foreach (GameObject g in spins)
        {
            g.transform.Rotate(RotationSpeed * Time.deltaTime, -RotationSpeed * Time.deltaTime, -RotationSpeed * Time.deltaTime, Space.Self);
        }
    }
}
