/*
 * Sends the player on from the tutorial trigger after a transition animation: the first time to
 * the scene two indices ahead, recording completion, and on later runs to scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialRoom : MonoBehaviour
{
    bool isComplete;
    [SerializeField] Animator transition;

    void Start()
    {
        // A missing key reads as 0, so a fresh install counts as not complete.
        isComplete = PlayerPrefs.GetInt("tutorialComplete_EA") == 1 ? true : false;
    }

    private void OnTriggerEnter(Collider player)
    {
        if(player.tag == "Player")
        {
            StartCoroutine("LoadLevel");
            
        }
    }

    IEnumerator LoadLevel()
    {
        transition.SetTrigger("end");
        // The one-second wait lets the "end" transition play before the scene loads.
        yield return new WaitForSeconds(1);

        if (isComplete)
        {
            // Resets the cursor, time scale, pause and audio state so scene 0 does not start
            // paused or muted.
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            Time.timeScale = 1;
            pausemenu.GameIsPaused = false;
            AudioListener.pause = false;
            PlayerHealth.GameIsRestarted = true;
            
            SceneManager.LoadScene(0);
        }
        else
        {
            isComplete = true;
            PlayerPrefs.SetInt("tutorialComplete_EA", isComplete ? 1 : 0);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
        }
    }

}
