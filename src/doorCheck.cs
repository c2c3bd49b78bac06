/*
 * Defines empty Start and Update callbacks, so attaching it changes nothing.
 */
using UnityEngine;

public class doorCheck : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
