using UnityEngine;

/// <summary>
/// Adds nothing to Room. Only its type sets it apart from other rooms.
/// </summary>
public class EndRoom : Room
{
    // Utilizes everything from Room class.
}
