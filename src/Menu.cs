/*
 * Runs the main menu. Start restores normal time and a visible, window-confined cursor. Some
 * buttons toggle the leaderboard and credits panels together with camera animator triggers. Level
 * buttons first unlock an achievement when Steam is initialized, then run LoadScene, which plays
 * the transition and loads a scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Steamworks;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    [SerializeField]
    private GameObject Leaderboard, Links, Credits;

    [SerializeField]
    private Animator transitionAnim, transitionCameraAnim;

    private void Start(){
        Time.timeScale = 1f;
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
    }
    //Game Closing
    public void GameQuit()
    {
        Application.Quit();
    }
    //Level Loading
    public void NewGame(bool mode)
    {
        Debug.Log("NewGame(), mode: " + mode);
        // Only a stored value of exactly 1 counts as tutorial done; a missing key reads as 0.
        int tut_completed = PlayerPrefs.GetInt("tutorialComplete_EA") == 1 ? 1 : 0;

        if (mode)
        {
            if (SteamManager.Initialized) { 
                SteamUserStats.SetAchievement("RUSH_1_0");
                SteamUserStats.StoreStats();
            }
            // This is a static flag, so it outlives this scene and is read later by LeadMan to
            // choose between its two boards for build index 12.
            PlayerHealth.rushMode = true;
        }

        // Players who have not finished the tutorial go to scene 1 first, and everyone else goes
        // straight to scene 3.
        if(tut_completed == 0){
            StartCoroutine(LoadScene(1));
        } else {
            StartCoroutine(LoadScene(3));
        }
    }
    
    IEnumerator LoadScene(int sceneNum)
    {

        transitionAnim.SetTrigger("end");
        // The realtime wait gives the "end" transition one second to play regardless of
        // Time.timeScale before the scene switches.
        yield return new WaitForSecondsRealtime(1f);
        SceneManager.LoadScene(sceneNum);

    }

    public void Tutorial(){
        StartCoroutine(LoadScene(1)); //tutorial for practice from menu: level 1
    }

    public void InfMode()
    {
        if(SteamManager.Initialized){
            SteamUserStats.SetAchievement("ENDLESS_MODE_1_0");
            SteamUserStats.StoreStats();
        }    
        StartCoroutine(LoadScene(2));
        
    }

    public void Arena(){
        if(SteamManager.Initialized){
            SteamUserStats.SetAchievement("ARENA_1_0");
            SteamUserStats.StoreStats();
        }
        StartCoroutine(LoadScene(13));
    }

    //Leaderboard Scene switching
    public void LeaderboardEnable()
    {
        transitionCameraAnim.SetTrigger("leader");
        // The camera trigger and panel activation go together, and LeaderboardClose reverses both.
        Leaderboard.SetActive(true);
    }
    public void LeaderboardClose()
    {
        transitionCameraAnim.SetTrigger("menu");
        Leaderboard.SetActive(false);
    }
    //Credits Scene switching
    public void CreditsOpen()
    {
        transitionCameraAnim.SetTrigger("credits");
        Credits.SetActive(true);
    }
    public void CreditsClose()
    {
        transitionCameraAnim.SetTrigger("menu");
        Credits.SetActive(false);
    }
    //Links
    public void OpenSteam()
    {
        Application.OpenURL("https://store.steampowered.com/app/1766010");
    }
    public void OpenTwitter()
    {
        Application.OpenURL("https://social.example/studio");
    }
    public void OpenOst()
    {
        Application.OpenURL("https://music.example/playlist/soundtrack");
    }
}
