/*
 * Keeps this menu audio source playing while AudioListener.pause is set.
 */
using UnityEngine;

public class menuAudio : MonoBehaviour
{
    [SerializeField] AudioSource audioSource;

    void Start()
    {
        audioSource.ignoreListenerPause = true;
    }
}
