/*
 * Drives the pause, settings, game-over and perk-pick screens, and applies and saves player
 * options. Start copies each option from PlayerPrefs into its toggle or slider, then resumes
 * gameplay scenes. Update, outside menu scenes, watches Escape, the reset key, the perk flag from
 * finalroom and player health, and opens the matching screen through Pause, which freezes time and
 * frees the cursor until Resume reverses it. The public setters apply a value at once and write it
 * to PlayerPrefs, and scene changes go through LoadScene after a transition animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Pool;

[DefaultExecutionOrder(-1)]
public class pausemenu : MonoBehaviour
{
    private static pausemenu instance;
    /// <summary>
    /// Searches the scene on first access and caches the result. Unity's null check treats a
    /// destroyed object as null, so the cache refills after the cached instance is destroyed.
    /// </summary>
    public static pausemenu MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<pausemenu>();
            }

            return instance;
        }
    }

    [Header("Dependencies")]


    [SerializeField] public GameObject Game_HUD_Holder;

    [SerializeField] GameObject pauseMenuUI, nextRoomUI, gameOverUI;
    [SerializeField] GameObject Links, speedTimeDisplay;

    [SerializeField] private Camera m_MainCamera;

    [SerializeField] bool menu;



    private PostProcessLayer postLayer;

    public static bool GameIsPaused, GameIsRestarted, NoPauseDebuff, FovDebuff;
    /// <summary>
    /// A field of view to reapply on the next Start, which consumes it by resetting it to 0; 0
    /// means nothing is pending.
    /// </summary>
    public static float prevFOV;

    [SerializeField] private PSXEffects psx;
    [SerializeField] private Kino.Tube vhs;

    [Header("Sound")]


    private GameObject pp;

    private int scene;
    /// <summary>
    /// dead keeps the death branch in Update from running twice. OtherPause blocks Escape once the
    /// perk or game-over screen is open.
    /// </summary>
    private bool dead;
    private bool OtherPause;

    /// <summary>
    /// Last values passed to the setters. Only currentPower is read outside its own setter, by
    /// Resume, to restore shake after Pause zeroes it.
    /// </summary>
    private float currentVolume, currentMusic, currentFOV, currentSens, currentPower,currentFPS;
    
    [SerializeField] private Animator m_animator;
    private Animator m_animator_scene;
    [SerializeField] private Animator m_animator_menuAnim;
    
    [SerializeField] private AudioMixer audioMixer, musicMixer;

    [Header("UI Sliders & Toggles")]
    public Dropdown resolutionDropdown;
    Resolution[] resolutions;
    [SerializeField] private Slider volumeSlider, musicSlider, FovSlider, SensSlider, ShakeSlider, FPSSlider;
    [SerializeField] private Toggle fullscreenToggle, pptoggle, psxtoggle, vsynctoggle, Ytoggle, easyMode, ScrollToggle, bloodToggle, speedTimeToggle, vhstoggle, targetToggle, charUIToggle;

    [SerializeField] FPSlimit Framelimiter;
    [SerializeField] Timer timer;
    [Range(60, 300)]
    int FrameRate;

    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private CameraShake cameraShake;

    [Header("Arena")]
    public bool arena = false;


    /// <summary>
    /// Fill of the reset button, from 0 to 1. rebooting makes Restart fire only once per instance.
    /// </summary>
    float rebootState = 0;
    bool rebooting;
    [SerializeField] private Image RebootButton;

    [SerializeField] private Kino.Binary binary_pause;

    [Header("Keys")]
    [SerializeField] GameObject[] keybindButtons;

    [Header("Sound")]
    public AudioSource audioSrc;

    [SerializeField] GameObject playerCharSprite;


    void Start()
    {
        postLayer = m_MainCamera.GetComponentInChildren<PostProcessLayer>(true);
        pp = GameObject.FindGameObjectWithTag("CC");
        m_animator_scene = GameObject.FindGameObjectWithTag("Transition").GetComponent<Animator>();
        dead = false;
        OtherPause = false;
        scene = SceneManager.GetActiveScene().buildIndex;

        if (!menu)
            gameOverUI.SetActive(false);
        
        //set default preferences
        bool isFullscreen = true;
        // Each saved option below follows this pattern: a default when the key is absent,
        // otherwise 1 means on. The GetInt fallback is never reached because HasKey was checked
        // first. Assigning isOn raises the toggle's onValueChanged when it changes the state.
        if (PlayerPrefs.HasKey("fullscreen"))
        {
            isFullscreen = PlayerPrefs.GetInt("fullscreen", 1) == 1;
        }
        fullscreenToggle.isOn = isFullscreen;

        bool active = true;
        if (PlayerPrefs.HasKey("PP"))
        {
            active = PlayerPrefs.GetInt("PP", 1) == 1;
        }
        pptoggle.isOn = active;


        bool psxActive = true;
        if (PlayerPrefs.HasKey("PSX"))
        {
            psxActive = PlayerPrefs.GetInt("PSX", 1) == 1;
        }
        psxtoggle.isOn = psxActive;

        bool vhsActive = false;
        if (PlayerPrefs.HasKey("VHS"))
        {
            vhsActive = PlayerPrefs.GetInt("VHS", 1) == 1;
        }
        vhstoggle.isOn = vhsActive;

        bool bloodBool = true;
        if (PlayerPrefs.HasKey("BLOOD"))
        {
            bloodBool = PlayerPrefs.GetInt("BLOOD", 1) == 1;
        }
        bloodToggle.isOn = bloodBool;

        bool charUI = true;
        if (PlayerPrefs.HasKey("CHARUI"))
        {
            charUI = PlayerPrefs.GetInt("CHARUI", 1) == 1;
        }
        charUIToggle.isOn = charUI;

        bool speedTimeDisp = false;
        if (PlayerPrefs.HasKey("speedTime"))
        {
            speedTimeDisp = PlayerPrefs.GetInt("speedTime", 1) == 1;
        }
        speedTimeToggle.isOn = speedTimeDisp;

        int Vsync = 0;
        if (PlayerPrefs.HasKey("Vsync"))
        {
            Vsync = PlayerPrefs.GetInt("Vsync");
        }
        vsynctoggle.isOn = Vsync == 1;


        int Yinvert = 0;
        if (PlayerPrefs.HasKey("Yinvert"))
        {
            Yinvert = PlayerPrefs.GetInt("Yinvert");
        }
        Ytoggle.isOn = Yinvert == 1;


        int EnScroll = 1;
        if (PlayerPrefs.HasKey("EnScroll"))
        {
            EnScroll = PlayerPrefs.GetInt("EnScroll");
        }
        ScrollToggle.isOn = EnScroll == 1;


        if (menu)
        {
            int EasyMode = 0;
            if (PlayerPrefs.HasKey("EasyMode"))
            {
                EasyMode = PlayerPrefs.GetInt("EasyMode");
            }
            easyMode.isOn = EasyMode == 1;


            PlayerHealth.easyMode = EasyMode == 1;

        }
        
        // The mixer gets the stored volume, or -10 when none is saved. SetValueWithoutNotify moves
        // the slider without raising its change event.
        audioMixer.SetFloat("volume", PlayerPrefs.GetFloat("VolumePreference", -10));
        if (PlayerPrefs.HasKey("VolumePreference"))
        {
            volumeSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("VolumePreference"));
            
        }
        else
        {
            volumeSlider.SetValueWithoutNotify(-10);
        }

        // GetFloat returns 0 here when no preference exists, while the slider default below is
        // -10. Assigning value, unlike SetValueWithoutNotify, raises onValueChanged when the value
        // changes.
        musicMixer.SetFloat("music_volume", PlayerPrefs.GetFloat("MusicPreference"));
        if (PlayerPrefs.HasKey("MusicPreference"))
        {
            musicSlider.value = PlayerPrefs.GetFloat("MusicPreference");
        }
        else
        {
            musicSlider.value = -10;
        }

        // The camera takes the stored field of view (0 if none) before the slider is set. A
        // nonzero prevFOV overrides it once through SetFOV, which also saves it.
        m_MainCamera.fieldOfView = PlayerPrefs.GetFloat("FovPreference");
        if (PlayerPrefs.HasKey("FovPreference"))
        {
            if (prevFOV != 0)
            {
                SetFOV(prevFOV);
                FovSlider.value = prevFOV;
                prevFOV = 0;
            }
            else
                FovSlider.value = PlayerPrefs.GetFloat("FovPreference");
        }         
        else
        {
            FovSlider.value = 100;
        }

        
        if (PlayerPrefs.HasKey("SensPreference"))
        {
            SensSlider.value = PlayerPrefs.GetFloat("SensPreference");
        }
        else
        {
            SensSlider.value = 90;
        }

        if (PlayerPrefs.HasKey("ShakePreference"))
        {
            ShakeSlider.value = PlayerPrefs.GetFloat("ShakePreference");
        }
        else
        {
            ShakeSlider.value = 0.003f;
        }

        if (PlayerPrefs.HasKey("FPSPreference"))
        {
            FPSSlider.value = PlayerPrefs.GetFloat("FPSPreference");
        }
        else
        {
            FPSSlider.value = 120;
        }




        // Options are added in the order of Screen.resolutions, so option i matches
        // resolutions[i], which SetResolution relies on.
        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();



        // If several entries match the current size, the last one wins; with no match the first
        // option stays selected.
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                currentResolutionIndex = i;
            }
        }
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
        

        // Build index 13 sets arena, which lets the death check in Update run without
        // LevelBuilder.Generated.
        if (scene == 13)
        {
            arena = true;
        }

        // Time.timeScale carries over scene loads and LoadMenu leaves it at 0 when called from
        // pause. So menu scenes reset it here, and gameplay scenes get it through Resume.
        if(!menu)
        {
            Resume();
        }
        if(menu)
        {
            Time.timeScale = 1f;
        }

    }

    void Update()
    {

        if (!menu)
        {
            rebootStateFunc();

            if (Input.GetKeyDown(KeyCode.Escape) && !OtherPause)
            {
                // With NoPauseDebuff on, Escape only works while PlayerHealth.infHp is also set.
                if ((NoPauseDebuff && PlayerHealth.infHp) || !NoPauseDebuff)
                {
                    audioSrc.Play();

                    // While paused and alive, Escape first backs out of the Settings or
                    // KeyBindings animator states and resumes only from the main pause page.
                    if (GameIsPaused && PlayerHealth.Health > 0 && !dead)
                    {
                        
                        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Settings") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("KeyBindings"))
                        {
                            Back();
                        }
                        else
                        {
                            Resume();
                        }
                    }
                    else
                    {
                        Pause();
                        pauseMenuUI.SetActive(true);
                    }
                }
            }


            // Clearing finalroom.nextlevel opens the perk screen once per signal, and OtherPause
            // keeps Escape from closing it.
            if (PlayerHealth.Health > 0 && finalroom.nextlevel)
            {
                Debug.Log("Perk Pick");
                OtherPause = true;
                nextRoomUI.SetActive(true);
                finalroom.nextlevel = false;
                Pause();               
            }

            if (PlayerHealth.Health <= 0)
            {

                if (LevelBuilder.Generated || arena)
                {
                    // Requires the game to be unpaused and Timer.timeractive set. DeathCount
                    // counts from 0 when absent, so the first death stores 1.
                    if (!dead && !GameIsPaused && Timer.timeractive)
                    {
                        int deaths = 0;
                        if (PlayerPrefs.HasKey("DeathCount"))
                            deaths = PlayerPrefs.GetInt("DeathCount");

                        deaths += 1;
                        PlayerPrefs.SetInt("DeathCount", deaths);

                        Debug.Log("DEAD");
                        OtherPause = true;

                        SoundManager.PlaySound("GameOver", 1f, true);

                        gameOverUI.SetActive(true);
                        Pause();
                        AudioListener.pause = false;
                        dead = true;
                    }
                        
                }
                
            }

            // SPEED TIME DISPLAY
            var isSpeedTimeDisp = PlayerPrefs.GetInt("speedTime", 1) == 1;
            // Read every frame with 1 as the fallback, so speedTimeButton takes effect on the next
            // frame.
            if (isSpeedTimeDisp)
            {
                speedTimeDisplay.SetActive(true);
            }
            else
            {
                speedTimeDisplay.SetActive(false);
            }
        }

        // HIDE / SHOW HUD on pause
        if (Game_HUD_Holder)
        {
            Game_HUD_Holder.SetActive(!GameIsPaused);
        }
    }

    /// <summary>
    /// Called once per frame from Update, even while paused, so the fill grows by 0.01 per frame
    /// the key is held. For example, 100 frames, about 1.7 seconds at 60 fps, reach 1 and trigger
    /// Restart.
    /// </summary>
    void rebootStateFunc()
    {
        RebootButton.fillAmount = rebootState;

        if (Input.GetKey(KeybindManager.Instance.Keybinds["RESET"]))
        {
            rebootState += 0.01f;
            rebootState = Mathf.Clamp01(rebootState);
        }

        // Releasing the key before the bar is full drops it back to 0.
        if (Input.GetKeyUp(KeybindManager.Instance.Keybinds["RESET"]))
        {
            rebootState = 0;
        }

        if (rebootState >= 1 && !rebooting)
        {
            rebooting = true;
            Restart();
        }
    }




    /// <summary>
    /// Hides only pauseMenuUI; nextRoomUI and gameOverUI stay as they are.
    /// </summary>
    public void Resume()
    {

        
        cameraShake.power = currentPower;
        Time.timeScale = 1f;

        pauseMenuUI.SetActive(false);
        GameIsPaused = false;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        AudioListener.pause = false;

        binary_pause.enabled = false;
    }

    /// <summary>
    /// Shows no panel itself; callers choose the UI. With timeScale at 0, scaled time stops but
    /// Update keeps running.
    /// </summary>
    void Pause()
    {
        cameraShake.power = 0;
        AudioListener.pause = false;

        Time.timeScale = 0f;
        GameIsPaused = true;

        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        binary_pause.enabled = true;
    }


    #region SCENE LOADING

    /// <summary>
    /// Clears the static run state on PlayerHealth and Timer first, because statics survive the
    /// scene load.
    /// </summary>
    public void LoadMenu()
    {

        PlayerHealth.Restart();

        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        pauseMenuUI.SetActive(false);

        PlayerHealth.rushMode = false;
        AudioListener.pause = false;

        Timer.infFirst = false;
        Timer.infRoom = -1; 

        StartCoroutine(LoadScene(0));
    }

    public void QuitGame()
    {
        PlayerHealth.Restart();
        Application.Quit();

    }

    /// <summary>
    /// Achievements are set only when SteamManager reports Steam as initialized. RebootCount reads
    /// 0 when absent, so the first restart stores 1, and from the 25th on every restart sets the
    /// second achievement again.
    /// </summary>
    public void Restart()
    {


        if (SteamManager.Initialized) //STEAM !! Restart ACHIVEMENT 
        {
            Steamworks.SteamUserStats.SetAchievement("REBOOT_1_0");
            Steamworks.SteamUserStats.StoreStats();
        }


        // Reboot stats tracking
        var count = PlayerPrefs.GetInt("RebootCount")+1;
        PlayerPrefs.SetInt("RebootCount", count);

        if(count >= 25)
        {
            if (SteamManager.Initialized)       //STEAM !! 25 Restarts ACHIVEMENT
            {
                Steamworks.SteamUserStats.SetAchievement("REBOOT2_1_0");
                Steamworks.SteamUserStats.StoreStats();
            }
        }


        PlayerHealth.Restart();

        int currentlvl = SceneManager.GetActiveScene().buildIndex;
        // Build indexes 13, 1 and 2 reload themselves with the Timer room state cleared; any other
        // scene restarts at build index 3.
        if(currentlvl == 13 || currentlvl==1 || currentlvl==2)
        {
            Timer.infRoom = -1;
            Timer.infFirst = false;
            StartCoroutine(LoadScene(currentlvl));

        }
        else
        {
            StartCoroutine(LoadScene(3));
        }
    }

    /// <summary>
    /// Waits in real time because this often starts from a paused screen with timeScale at 0, where
    /// a scaled wait would never finish.
    /// </summary>
    IEnumerator LoadScene(int scene)
    {
        m_animator_scene.SetTrigger("end");
        yield return new WaitForSecondsRealtime(1f);

        SceneManager.LoadScene(scene);
    }

    #endregion

    #region SETTINGS
    /// <summary>
    /// Indexes the array filled in Start, so it must not run before Start. The fullscreen state is
    /// kept.
    /// </summary>
    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    /// <summary>
    /// Switches both the GameObject tagged CC and the camera's PostProcessLayer, both found in
    /// Start.
    /// </summary>
    public void ppbutton(bool PP)
    {
        if (PP)
        {
            pp.SetActive(true);
            postLayer.enabled = true;
        }
        else
        {
            pp.SetActive(false);
            postLayer.enabled = false;
        }

        PlayerPrefs.SetInt("PP", PP ? 1 : 0);
    }

    public void psxbutton(bool PSX)
    {
        if (PSX)
        {
            psx.enabled = true;
        }
        else
        {
            psx.enabled = false;
        }

        PlayerPrefs.SetInt("PSX", PSX ? 1 : 0);
    }

    public void vhsbutton(bool VHS)
    {
        if (VHS)
        {
            vhs.enabled = true;
        }
        else
        {
            vhs.enabled = false;
        }

        PlayerPrefs.SetInt("VHS", VHS ? 1 : 0);
    }

    public void charbutton(bool CHARUI)
    {
        if (playerCharSprite != null)
        {
            if (CHARUI)
                playerCharSprite.SetActive(true);
            else
                playerCharSprite.SetActive(false);
        }

        PlayerPrefs.SetInt("CHARUI", CHARUI ? 1 : 0);
    }

    public void yaxisbutton(bool Yaxis)
    {
        if (Yaxis)
        {
            playerMovement.yaxis = true;
        }
        else
        {
            playerMovement.yaxis = false;
        }

        PlayerPrefs.SetInt("Yinvert", Yaxis ? 1 : 0);
    }

    public void easyButton(bool easy)
    {
        if (easy)
        {
            PlayerHealth.easyMode = true;
        }
        else
        {
            PlayerHealth.easyMode = false;
        }

        PlayerPrefs.SetInt("EasyMode", easy ? 1 : 0);
    }

    /// <summary>
    /// Only stores 1 or 0; this class reads BLOOD just to set its toggle in Start.
    /// </summary>
    public void bloodbutton(bool Blood)
    {
        PlayerPrefs.SetInt("BLOOD", Blood ? 1 : 0);
    }

    public void targetbutton(bool Target)
    {
        PlayerPrefs.SetInt("EN_TARGET", Target ? 1 : 0);
    }

    public void speedTimeButton(bool speedTimeDisp)
    {
        PlayerPrefs.SetInt("speedTime", speedTimeDisp ? 1 : 0);
    }

    public void Settings()
    {
        m_animator.SetTrigger("Settings");
        
    }

    public void Back()
    {
        m_animator.SetTrigger("Menu");
    }

    public void KeyBinding()
    {
        m_animator.SetTrigger("Keys");
    }
    #endregion

    #region SOUND-GRAPHICS
    public void Vsync(bool vsync)
    {
        if (vsync)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }

        PlayerPrefs.SetInt("Vsync", vsync ? 1 : 0);
    }

    public void EnScroll(bool enScroll)
    {
        PlayerPrefs.SetInt("EnScroll", enScroll ? 1 : 0);
    }

    public void SetVolume(float volume)
    {
        Debug.Log("SetVolume");
        audioMixer.SetFloat("volume", volume);
        currentVolume = volume;
        SoundManager.PlaySound("type", 2, false);
        PlayerPrefs.SetFloat("VolumePreference", currentVolume);

    }

    public void SetMusic(float music_volume)
    {
        musicMixer.SetFloat("music_volume", music_volume);
        currentMusic = music_volume;
        PlayerPrefs.SetFloat("MusicPreference", currentMusic);

    }

    public void SetFOV(float fov)
    {
        m_MainCamera.fieldOfView = fov;
        currentFOV = fov;
        PlayerPrefs.SetFloat("FovPreference", currentFOV);

    }

    public void SetSens(float sens)
    {
        playerMovement.sensitivity = sens;
        currentSens = sens;
        PlayerPrefs.SetFloat("SensPreference", currentSens);

    }

    public void SetShake(float shake)
    {
        cameraShake.power = shake;
        currentPower = shake;
        PlayerPrefs.SetFloat("ShakePreference", currentPower);

    }

    /// <summary>
    /// Truncates the slider value, so 119.7 becomes 119, which is then saved as a float.
    /// </summary>
    public void SetFPS(float fps)
    {
        Framelimiter.target = (int)fps;
        currentFPS = (int)fps;
        PlayerPrefs.SetFloat("FPSPreference", currentFPS);
    }

    /// <summary>
    /// Both branches use the last entry of Screen.resolutions rather than the dropdown choice, and
    /// differ only in the fullscreen flag.
    /// </summary>
    public void SetFullscreen(bool isFullscreen)
    {
        if (isFullscreen)
        {
            Resolution latestResolution = Screen.resolutions[Screen.resolutions.Length - 1];

            Screen.SetResolution(latestResolution.width, latestResolution.height, true);
        }
        else
        {
            Resolution latestResolution = Screen.resolutions[Screen.resolutions.Length - 1];

            Screen.SetResolution(latestResolution.width, latestResolution.height, false);
        }

        PlayerPrefs.SetInt("fullscreen", isFullscreen ? 1 : 0);
        // Writes preferences to disk at once, which no other setter here does.
        PlayerPrefs.Save();
    }
    #endregion

    public void CloseSett()
    {
        pauseMenuUI.SetActive(false);
        Links.SetActive(true);
        m_animator_menuAnim.SetTrigger("menu");
    }
    public void OpenSett()
    {
        pauseMenuUI.SetActive(true);
        Links.SetActive(false);
        m_animator_menuAnim.SetTrigger("sett");
    }

    /// <summary>
    /// Finds the button whose GameObject name equals key; with no match Array.Find returns null and
    /// GetComponentInChildren throws. The three mouse buttons get short labels, and other keys show
    /// their KeyCode name.
    /// </summary>
    public void UpdateKeyText(string key,KeyCode code)
    {
        Text buttonText = System.Array.Find(keybindButtons, x => x.name == key).GetComponentInChildren<Text>();
        if(code.ToString()=="Mouse0")
        {
            buttonText.text = "LMB";
            return;
        }
        if (code.ToString() == "Mouse1")
        {
            buttonText.text = "RMB";
            return;
        }
        if (code.ToString() == "Mouse2")
        {
            buttonText.text = "MMB";
            return;
        }
        buttonText.text = code.ToString();
    }



}
