/*
 * Each frame, pauses this object's AudioSource while the pause menu flag is set and unpauses it
 * otherwise.
 */
using UnityEngine;

public class DisableAudioWhenPaused : MonoBehaviour {
	private AudioSource audio;
	// Use this for initialization
	void Awake () {

		audio = GetComponent<AudioSource>();
           
	}

	void Update(){

		if (pausemenu.GameIsPaused)
			audio.Pause();
		else
			audio.UnPause();
	}
}
