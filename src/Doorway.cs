/*
 * Draws a green editor ray along the doorway's forward direction so its facing shows in the scene
 * view.
 */
using UnityEngine;

public class Doorway : MonoBehaviour
{

    void OnDrawGizmos()
    {
        Ray ray = new Ray(transform.position, transform.rotation * Vector3.forward);
        Gizmos.color = Color.green;
        Gizmos.DrawRay(ray);
    }
}
