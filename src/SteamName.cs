/*
 * Logs the Steam persona name on start when SteamManager is initialized.
 */
using Steamworks;
using UnityEngine;

public class SteamName : MonoBehaviour
{
    void Start()
    {


        if (!SteamManager.Initialized)
        {
            return;
        }

        Debug.Log(SteamFriends.GetPersonaName());

    }
    
}
