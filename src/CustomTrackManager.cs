/*
 * Plays a track from a list and lets the player cycle through the list with a key while standing
 * inside this trigger. Each change is saved to PlayerPrefs so the choice is restored at the next
 * Start. Entering the trigger also sets WeaponSwitch's blocking flag, and leaving clears it, so
 * the same key is not shared with weapon switching.
 */
using UnityEngine;
using TMPro;

public class CustomTrackManager : MonoBehaviour
{
    public TextMeshPro trackDisplay;
    public static KeyCode keyToChangeTrack = KeyCode.E;
    
    public string[] trackNames;
    public AudioClip[] tracks;
    public AudioSource player;
    
    private int currentTrack;
    private bool canChange;

    void Start()
    {
        // The saved index must be valid for both trackNames and tracks, since the two arrays are
        // read in parallel; a missing key gives track 0.
        currentTrack = PlayerPrefs.GetInt("CustomTrack");
        trackDisplay.text = trackNames[currentTrack];
        player.Stop();
        player.PlayOneShot(tracks[currentTrack]);
    }

    void ChangeTrack()
    {
        // Wraps around after the last name; with 3 names, index 2 goes back to 0.
        currentTrack++;
        if(currentTrack >= trackNames.Length)
        {
            currentTrack = 0;
        }    
        PlayerPrefs.SetInt("CustomTrack", currentTrack);
        trackDisplay.text = trackNames[currentTrack];
        player.Stop();
        player.PlayOneShot(tracks[currentTrack]);
    }

    void Update()
    {
        if (canChange)
        {
            if (Input.GetKeyDown(keyToChangeTrack))
            {
                ChangeTrack();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            canChange = true;
            WeaponSwitch.isInSwitchBlockingArea = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            canChange = false;
            WeaponSwitch.isInSwitchBlockingArea = false;
        }
    }
}
