/*
 * Sets global flags when the player reaches the final room. Start clears nextlevel, and entering
 * the trigger sets it. repeat is set as well only on a repeat-run room while repeatCount is below
 * 2.
 */
using UnityEngine;

public class finalroom : MonoBehaviour
{
    public static bool nextlevel, repeat;
    public static int repeatCount;
    [SerializeField] private bool repeatRun;

    void Start()
    {
        nextlevel = false;
    }
    void OnTriggerEnter(Collider player)
    {
        if (player.tag == "Player")
        {
            if(repeatRun && repeatCount < 2) repeat = true;
            nextlevel = true;
        }
    }
}
