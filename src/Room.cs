/*
 * Gives a room its doorways and its world-space bounds, read from the mesh collider.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public Doorway[] doorways;
    public MeshCollider meshCollider;

    public Bounds RoomBounds {
        get { return meshCollider.bounds; }
    }
}
