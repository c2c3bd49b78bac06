/*
 * Tracks the run's total time and the current scene's time using unscaled frame time. It shows
 * both on the HUD with a floor, loop or wave number, drives a countdown bar, and handles the end
 * of a run. Static fields carry state across scene loads: prevTime feeds the running total into
 * the next scene's Start, infRoom counts rooms in the loop and wave scenes, and the first-run
 * flags are set once. Update advances the clocks and then calls Display to write the text. The
 * public AddTime, GetThisRoomTime and Finish carry the time forward, log a room split or close the
 * run, and scores go to a LeadMan found by tag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI en_count;
    public TextMeshProUGUI currentTimer;

    private float startTime;
    private float _timer;

    public static bool timeractive;
    public static bool timebuff;
    public static bool infFirst;
    public static bool defFirst;
    /// <summary>
    /// Run time in hundredths of a second, set by GetFinalTime; for example, t = 83.456 gives 8345.
    /// </summary>
    public static int finaltime;
    private int fps = 0;
    int y;
    int total_en;
    int curr_en;
    float t_start;
    /// <summary>
    /// Time spent in this scene only: it is reset to zero in every Start and drives the reroll bar.
    /// </summary>
    float t_current=0;
    /// <summary>
    /// Total run time in seconds, including prevTime carried over from earlier scenes.
    /// </summary>
    public float t = 0f;
    string m;
    string s;
    string ms;

    string boardToUpload;
    bool once;
    [SerializeField]
    float _hudRefreshRate = 1f;
    bool callLead;
    [SerializeField]
    public TextMeshProUGUI finalTimeDisplay;
    [SerializeField]
    GameObject ScoreMenu;
    [SerializeField]
    GameObject BuffPick;
    [SerializeField]
    GameObject PauseMenu;
    [SerializeField]
    GameObject EnemyWindow;

    [SerializeField]
    bool m_go_screen;
    [SerializeField]
    bool finishScreen;
    [SerializeField]
    Image time;
    [SerializeField]
    Sprite t_0;
    [SerializeField]
    Sprite t_1;
    [SerializeField]
    speedRunDisplay speedRun;
    bool finnished=false;
    LeadMan uploadToSteam;
    [SerializeField]
    HighscoreUIMan timerDisplay;
    [SerializeField]
    bool Tutorial;
    bool oneShot;
    /// <summary>
    /// Seconds the reroll bar lasts; Start raises it to 90 when rerollMoreTime is set.
    /// </summary>
    float rerollTime = 45f;
    /// <summary>
    /// Static so it survives scene loads; it starts at -1, so the first qualifying Start makes it
    /// 0.
    /// </summary>
    public static int infRoom=-1;
    int infRoomDisplay;
    public static float prevTime = 0f;
    public static bool rerollMoreTime;

    /// <summary>
    /// When set, the next timed frame adds no time and clears the flag.
    /// </summary>
    bool skipFrame = false;
    private void Awake()
    {
            timeractive = false;
        
        // Build index minus two; the code treats 0 as loop mode, 11 as wave mode and other
        // positive values as numbered floors.
        y = SceneManager.GetActiveScene().buildIndex - 2;
    }
    void Start()
    {
        timebuff = true;
        // Adds the total saved by AddTime before the scene change, so t continues the run instead
        // of restarting.
        t = t + prevTime;
        t_current = 0;
        if (rerollMoreTime==true)
        {
            rerollTime = 90;
        }
        // Order matters: on a y == 1 start while infFirst is still false, defFirst is set here and
        // cleared again below, so it stays true only on later y == 1 starts.
        if (y == 1)
        {
            //gets default timer true
            defFirst = true;
        }

        if (y == 0||y ==1 || y == 11)
        {
            if (infFirst == false)
            {
                
                if (y == 1|| y == 0 || y == 11)
                {
                    //gets default timer false
                    defFirst = false;
                }
                // infFirst is set right after, so this block runs only while it is still false.
                finalroom.nextlevel = true;
                infFirst = true;
            }
        }

        if ((y == 0 || y==11) && finishScreen == false && m_go_screen == false)
        {
            // Skipped on finish and game-over screens, so those scenes add no room; achievements
            // fire when the count reaches 6, 11, 26 or 51, per mode, and only if Steam is
            // initialized.
            infRoom++;
            switch (infRoom)
            {
                case 6:
                    if (y == 0)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ENDLESS5_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }
                    else if (y == 11)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ARENA5_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }

                    
                    break;
                case 11:
                    if(y==0)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ENDLESS10_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }
                    else if (y == 11)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ARENA10_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }
                    break;
                case 26:
                    if (y == 0)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ENDLESS25_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }
                    else if (y == 11)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ARENA25_1_0");
                            Steamworks.SteamUserStats.StoreStats();

                        }
                    }
                    break;
                case 51:
                    if (y == 0)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ENDLESS50_1_0");
                            Steamworks.SteamUserStats.StoreStats();


                        }
                    }
                    else if (y == 11)
                    {
                        if (SteamManager.Initialized)
                        {
                            Steamworks.SteamUserStats.SetAchievement("ARENA50_1_0");
                            Steamworks.SteamUserStats.StoreStats();


                        }
                    }
                    break;
            }
        }
    }

    private void OnApplicationFocus()
    {
        if (pausemenu.GameIsPaused == false)
        {
            skipFrame = false;
        }
    }

    private void OnApplicationPause()
    {
        if (pausemenu.GameIsPaused == true)
        {
            skipFrame = true;
        }
    }
    
    void Update()
    {

        // Calling both each frame keeps skipFrame equal to pausemenu.GameIsPaused: it is cleared
        // when unpaused and set when paused, so paused frames add no time below.
        OnApplicationFocus();

        OnApplicationPause();
       

        if (timeractive == true)
        {
            // Once Finish has run, Update returns here while the timer is active, which freezes
            // both the clocks and the text.
            if (finnished == true)
                return;

            if (skipFrame == false)
            {
                // Unscaled delta keeps the clocks independent of Time.timeScale.
                t += Time.unscaledDeltaTime;
                t_current += Time.unscaledDeltaTime;
            }
            else
            {
                skipFrame = false;
            }
                
        }
        if (PlayerHealth.Health > 0)
        {
            // The bar empties as scene time nears rerollTime; for example, 15 s of 45 gives 0.667.
            // It is left unchanged once health reaches zero.
            time.fillAmount =1- (t_current / rerollTime);
        }
        
        // once makes the sprite swap and the loss of timebuff happen a single time per scene.
        if (t_current > rerollTime && once==false)
        {
            once = true;
            time.sprite = t_1;
            timebuff = false;
        
    }
        // fps is resampled from a single frame's delta only every _hudRefreshRate seconds.
        if (Time.unscaledTime > _timer)
        {
            fps = (int)(1f / Time.unscaledDeltaTime);
            _timer = Time.unscaledTime + _hudRefreshRate;
        }
        // For example, t = 125.5 gives m "02" and s "05.50".
        int minute = (int)t / 60;
        m = minute.ToString("00");
        s = (t % 60).ToString("00.00");
        // The enemy counter is not updated on the game-over screen or in the tutorial.
        if (m_go_screen == false && this.Tutorial==false)
        {
            DisplayCount();
        }
        Display();
        
    }
    private void Display()
    {
        // Formats the scene time the same way as t, for the "FT:" line.
        int minute_current = (int)t_current / 60;
        string currtm = minute_current.ToString("00");
        string curtsc = (t_current % 60).ToString("00.00");

        if (y == 0)
        {
            if (m_go_screen == false)
            {
                // For example, "02.05.50 LOOP: 3".
                timerText.text = m + "." + s + " LOOP: " + infRoom;
                currentTimer.text = "FT: "+ currtm + ":" + curtsc;
            }    
            else
            {         
               
                // Display runs every frame, so oneShot limits the final text and upload to once.
                // The score is infRoom - 1, prevTime is reset so a new run starts from zero, and
                // easy-mode scores are not uploaded.
                if (oneShot == false)
                {
                    oneShot = true;
                    infRoomDisplay = infRoom;
                    timerText.text = "LOOPS:" + (infRoom-1).ToString();
                    prevTime = 0;
                    uploadToSteam = GameObject.FindGameObjectWithTag("Leaderboard").GetComponent<LeadMan>();
                    uploadToSteam._boardName = "endlessBoard";
                    if (PlayerHealth.easyMode == false)
                    {
                        uploadToSteam.UpdateScore(infRoom-1);
                    }
                }

            }
        }
        else if (y == 11)
        {
            if (m_go_screen == false)
            {
                timerText.text = m + "." + s + " WAVE: " + infRoom;
                currentTimer.text = "FT: "+ currtm + ":" + curtsc;
            }
            else
            {
                if (oneShot == false)
                {
                    // Same flow as loop mode, but on the wave board.
                    oneShot = true;
                    timerText.text = "WAVES:" + (infRoom-1).ToString();
                    prevTime = 0;
                    uploadToSteam = GameObject.FindGameObjectWithTag("Leaderboard").GetComponent<LeadMan>();
                    uploadToSteam._boardName = "arenaBoard";
                    if (PlayerHealth.easyMode == false)
                    {
                        uploadToSteam.UpdateScore(infRoom-1);
                    }
                }

            }
        }
        else if (y > 0)
        {
            if (m_go_screen == false)
            {
                timerText.text = m + ":" + s + " FLOOR: " + y;
                currentTimer.text = "FT: "+ currtm + ":" + curtsc;
            }

            
            else if (y == 10)
            {
                // On the floor-10 game-over scene, the finish screen counts y floors and shows the
                // final time; without finishScreen it shows y - 1, like other floors.
                if (finishScreen == true)
                {
                    if (oneShot == false)
                    {
                        timerText.text = "CLEARED FLOORS:" + (y).ToString();
                        float floatTime = finaltime;
                        string ms100;

                        // Hundredths are padded to two digits: finaltime 8345 gives ms100 "45", s
                        // "23" and m "01", shown as 01:23.45, while 8305 gives ms100 "05".
                        if ((floatTime % 100) < 10)
                        {
                            ms100 = (floatTime % 100).ToString("00");
                        }
                        else
                        {
                            ms100 = (floatTime % 100).ToString();
                        }

                        string s = ((int)(floatTime / 100) % 60).ToString("00");

                        string m = ((int)(floatTime / 100) / 60).ToString("00");

                        string finalString = "YOUR TIME\n" + m + ":" + s + "." + ms100;
                        finalTimeDisplay.text = finalString;
                        oneShot = true;
                    }

                }
                else timerText.text = "CLEARED FLOORS:" + (y - 1).ToString();
            }
            else
            {
                timerText.text = "CLEARED FLOORS:" + (y - 1).ToString();
            }
            
        }
    }
    public void AddTime()
    {
        // Saves the total before a scene change, so the next Start adds it back to t.
        prevTime = t;
    }
    public void GetThisRoomTime()
    {
        // Records this scene's time under index y - 1.
        speedRun.AddRoomTime(t_current, y-1);
    }
    public void Finish()
    {
        Debug.Log("fin");
        // A missing key leaves count at 0, so the first finish stores 1.
        int count = 0;
        if (PlayerPrefs.HasKey("FinishCount"))
        {
            count = PlayerPrefs.GetInt("FinishCount");
        }
        count++;
        PlayerPrefs.SetInt("FinishCount", count);

        // Makes Update stop advancing the clocks.
        finnished = true;
        SoundtrackManager.music_stop = true;
        AudioListener.pause = false;
        BuffPick.SetActive(false);
        ScoreMenu.SetActive(true);
        // Must run before UpdateScore, which uploads finaltime.
        GetFinalTime();
        uploadToSteam = GameObject.FindGameObjectWithTag("Leaderboard").GetComponent<LeadMan>();
        if (PlayerHealth.rushMode == true)
        {
            boardToUpload = "rushBoard2";
        }
        else boardToUpload = "timeBoard2";

        // The board name is set before UpdateScore so the score goes to the rush or time board
        // chosen above; easy-mode runs are not uploaded.
        uploadToSteam._boardName = boardToUpload;
        if (PlayerHealth.easyMode == false)
        {
            uploadToSteam.UpdateScore(finaltime);


        }
        timerDisplay.GetPlayerPosition(boardToUpload);
        // Stops scaled game time; the timer uses unscaled time and is already frozen by finnished.
        Time.timeScale = 0;
    }
    public void GetFinalTime()
    {
        finaltime = (int)(t * 100);

    }

    void DisplayCount()
    {
        // total_en holds the highest count seen since the count last hit zero. For example, counts
        // 3, 5, 4 show 3/3, 5/5, 4/5, and a zero hides the window and resets the maximum.
        curr_en = EnemiesCount.encount;
        if (curr_en == 0)
        {
            EnemyWindow.SetActive(false);
            total_en = 0;
        }
        else
        {
            EnemyWindow.SetActive(true);
            if (total_en < curr_en)
            {
                total_en = curr_en;
            }
            en_count.text = curr_en.ToString() + "/" + total_en.ToString();
        }

    }
}
