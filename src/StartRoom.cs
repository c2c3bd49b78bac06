/*
 * A room that also carries the Transform where the player starts.
 */
using UnityEngine;

public class StartRoom : Room
{
    public Transform playerStart;
}
