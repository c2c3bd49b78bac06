/*
 * Drives a pausemenu through simulated frames and key presses in a loaded build index, then checks
 * time scale, cursor, panels, saved PlayerPrefs, scene changes and keybinds. Scene builds the
 * canvas by hand. It fills the menu's fields by name through Set, hooks each slider and toggle to
 * its pausemenu handler, and hooks each bind button to a KeybindManager, so changing a control's
 * value reaches the menu as a click would. The floor tests instead start from FloorOne, which
 * reads the floor that scene 3 builds. Every test begins with EngineHost.Reset, directly or
 * through FloorOne, and then sets the statics it relies on.
 */
using System.Linq;
using Kino;
using LlockhamIndustries.Decals;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Pause, game over and restart; settings; key rebinding: the pause canvas of a game scene.
public class PauseMenuTests
{
    /// <summary>
    /// Each call makes a new GameObject with the given name, so every component sits on its own
    /// object; Bind later finds buttons by that name.
    /// </summary>
    static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Health is set to 100 before anything is built, so the game-over check stays idle until a
    /// test lowers it. The menu flag goes to both the pause menu and its FPSlimit, which is what
    /// the menu-scene test relies on.
    /// </summary>
    static pausemenu Scene(int index = 3, bool menu = false)
    {
        EngineHost.LoadScene(index);
        PlayerHealth.Health = 100;
        var cam = Add<Camera>("Camera");
        cam.tag = "MainCamera";
        var layer = new GameObject("Layer");
        // The PostProcessLayer sits on a child of the camera, which is why the settings test finds
        // it with GetComponentInChildren rather than GetComponent.
        layer.transform.SetParent(cam.transform);
        layer.AddComponent<PostProcessLayer>();
        new GameObject("CC").tag = "CC";
        Add<Animator>("Transition").tag = "Transition";
        var sound = Add<SoundManager>("Sound");
        // A pool of one source; the arena death test expects this entry to be playing after game
        // over.
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        var pm = Add<pausemenu>("Canvas");
        pm.Game_HUD_Holder = new GameObject("HUD");
        var player = new GameObject("Player");
        // The player object is inactive, so its PlayerMovement never receives Awake or Update and
        // serves only as the place the sensitivity setting is written to.
        player.SetActive(false);
        foreach (string n in new[] { "pauseMenuUI", "nextRoomUI", "gameOverUI", "Links", "speedTimeDisplay", "playerCharSprite" }) pm.Set(n, new GameObject(n));
        // Set returns the object it was called on, which lets one chain fill every remaining
        // field; the nested Set calls configure FPSlimit and CameraShake before they are handed to
        // the menu.
        pm.Set("m_MainCamera", cam).Set("menu", menu).Set("psx", cam.gameObject.AddComponent<PSXEffects>()).Set("vhs", cam.gameObject.AddComponent<Tube>())
          .Set("m_animator", Add<Animator>("PauseAnim")).Set("m_animator_menuAnim", Add<Animator>("MenuAnim")).Set("audioMixer", new AudioMixer()).Set("musicMixer", new AudioMixer())
          .Set("Framelimiter", Add<FPSlimit>("Limiter").Set("menu", menu)).Set("playerMovement", player.AddComponent<PlayerMovement>())
          .Set("cameraShake", cam.gameObject.AddComponent<CameraShake>().Set("m_MainCamera", cam)).Set("RebootButton", Add<Image>("Reboot"))
          .Set("binary_pause", cam.gameObject.AddComponent<Binary>()).Set("audioSrc", pm.gameObject.AddComponent<AudioSource>())
          .Set("keybindButtons", new[] { "UP", "DOWN", "LEFT", "RIGHT", "SLIDE", "JUMP", "KICK", "DASH", "SHOOT", "RELOAD", "SCOPE", "NEXTGUN", "PREVGUN", "RESET" }.Select(n =>
          {
              var label = Add<Text>("Label");
              label.transform.SetParent(Add<Button>(n).transform);
              return label.transform.parent.gameObject;
          }).ToArray());
        // Each slider gets its range and a listener to its setter, so assigning value later calls
        // the setter. Unity clamps the value to the range and fires only on a real change; for
        // example, FPSSlider spans 30 to 300, so 144.6 is passed through unchanged.
        foreach (var (n, min, max, set) in new (string, float, float, UnityAction<float>)[] { ("volumeSlider", -80, 0, pm.SetVolume), ("musicSlider", -80, 0, pm.SetMusic), ("FovSlider", 60, 120, pm.SetFOV), ("SensSlider", 1, 200, pm.SetSens), ("ShakeSlider", 0, 0.01f, pm.SetShake), ("FPSSlider", 30, 300, pm.SetFPS) })
        {
            var s = Add<Slider>(n);
            s.minValue = min;
            s.maxValue = max;
            s.onValueChanged.AddListener(set);
            pm.Set(n, s);
        }
        // SetIsOnWithoutNotify sets the starting state without calling any handler during the
        // build; later isOn assignments do call it.
        foreach (var (n, on, set) in new (string, bool, UnityAction<bool>)[] { ("fullscreenToggle", true, pm.SetFullscreen), ("pptoggle", true, pm.ppbutton), ("psxtoggle", true, pm.psxbutton), ("vsynctoggle", false, pm.Vsync), ("Ytoggle", false, pm.yaxisbutton), ("easyMode", false, pm.easyButton), ("ScrollToggle", true, pm.EnScroll), ("bloodToggle", true, pm.bloodbutton), ("speedTimeToggle", false, pm.speedTimeButton), ("vhstoggle", false, pm.vhsbutton), ("targetToggle", true, pm.targetbutton), ("charUIToggle", true, pm.charbutton) })
        {
            var t = Add<Toggle>(n);
            t.SetIsOnWithoutNotify(on);
            t.onValueChanged.AddListener(set);
            pm.Set(n, t);
        }
        // The dropdown starts with no options; the defaults test expects the menu to fill them,
        // with index 2 reading 1920 x 1080.
        pm.resolutionDropdown = Add<Dropdown>("Resolution");
        pm.resolutionDropdown.onValueChanged.AddListener(pm.SetResolution);
        var keys = Add<KeybindManager>("Keys");
        // A foreach variable is fresh on each iteration, so every lambda keeps its own b and
        // reports that button's name to KeyBindOnClick.
        foreach (GameObject b in pm.Get<GameObject[]>("keybindButtons")) b.GetComponent<Button>().onClick.AddListener(() => keys.KeyBindOnClick(b.name));
        return pm;
    }

    /// <summary>
    /// First throws when no button has the name, so a misspelled action fails at once.
    /// </summary>
    static GameObject Bind(pausemenu pm, string name) => pm.Get<GameObject[]>("keybindButtons").First(b => b.name == name);

    /// <summary>
    /// Returns the label Scene placed under the button, which is where the menu writes the bound
    /// key's name.
    /// </summary>
    static string Label(pausemenu pm, string name) => Bind(pm, name).GetComponentInChildren<Text>().text;

    /// <summary>
    /// Invokes onClick directly without an EventSystem; the listener added in Scene forwards the
    /// call to KeyBindOnClick.
    /// </summary>
    static void Click(pausemenu pm, string name) => Bind(pm, name).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Wraps a handler in a throwaway button, so the handler runs through a UnityEvent as a real
    /// click would.
    /// </summary>
    static void Click(UnityAction action)
    {
        var button = Add<Button>("Button");
        button.onClick.AddListener(action);
        button.onClick.Invoke();
    }

    /// <summary>
    /// Press followed by exactly one Step, so the menu sees Escape in a single frame and callers
    /// can read the result at once.
    /// </summary>
    static void Esc()
    {
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Step();
    }

    static int Active => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void EscapePausesAndResumes()
    {
        EngineHost.Reset();
        // NoPauseDebuff is static and other tests turn it on, so it is cleared here before the
        // scene is built.
        pausemenu.NoPauseDebuff = false;
        var pm = Scene();
        var music = Add<AudioSource>("Music");
        music.clip = Resources.Load<AudioClip>("track");
        music.loop = true;
        // The music source carries DisableAudioWhenPaused; the isPlaying asserts at both ends
        // expect playback to follow the pause state.
        music.gameObject.AddComponent<DisableAudioWhenPaused>();
        music.Play();
        // One idle frame lets each new component run its first frame before the key is read.
        EngineHost.Step();
        Esc();
        // Pausing stops time (timeScale 0), shows the cursor confined to the window, and swaps the
        // HUD for the pause panel.
        Assert.Equal((0f, true, true, CursorLockMode.Confined), (Time.timeScale, pausemenu.GameIsPaused, Cursor.visible, Cursor.lockState));
        Assert.True(pm.Get<GameObject>("pauseMenuUI").activeSelf);
        Assert.False(pm.Game_HUD_Holder.activeSelf);
        Assert.False(music.isPlaying);

        Esc();
        // Resuming reverses each effect: scale 1, cursor hidden and locked, HUD back.
        Assert.Equal((1f, false, false, CursorLockMode.Locked), (Time.timeScale, pausemenu.GameIsPaused, Cursor.visible, Cursor.lockState));
        Assert.False(pm.Get<GameObject>("pauseMenuUI").activeSelf);
        Assert.True(pm.Game_HUD_Holder.activeSelf);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void EscapeIsBlockedByTheNoPauseDebuffAndThePerkScreenAndStepsBackFromSettings()
    {
        EngineHost.Reset();
        var pm = Scene();
        // While the debuff is on, Escape is refused only as long as infHp is false; setting infHp
        // lets the next Escape pause even with the debuff still set.
        pausemenu.NoPauseDebuff = true;
        PlayerHealth.infHp = false;
        EngineHost.Step();
        Esc();
        Assert.False(pausemenu.GameIsPaused);
        PlayerHealth.infHp = true;
        Esc();
        Assert.True(pausemenu.GameIsPaused);

        var anim = pm.Get<Animator>("m_animator");
        // From the Settings state, Escape stays paused and sets the Menu bool, stepping back to
        // the main panel; from the Menu state, the same key resumes.
        anim.Play("Settings");
        Esc();
        Assert.True(pausemenu.GameIsPaused && anim.GetBool("Menu"));
        anim.Play("Menu");
        Esc();
        Assert.False(pausemenu.GameIsPaused);

        // nextlevel alone pauses on the next frame and shows the perk panel; two Escapes there
        // neither resume nor open the pause panel.
        finalroom.nextlevel = true;
        EngineHost.Step();
        Assert.True(pausemenu.GameIsPaused && pm.Get<GameObject>("nextRoomUI").activeSelf);
        Esc();
        Esc();
        Assert.True(pausemenu.GameIsPaused);
        Assert.False(pm.Get<GameObject>("pauseMenuUI").activeSelf);
        // Cleared again because the flag is static.
        pausemenu.NoPauseDebuff = false;
    }

    [Fact]
    public void DeathInTheArenaShowsGameOverAndCountsItOnlyWhileTheTimerRuns()
    {
        EngineHost.Reset();
        // With nothing generated and the timer stopped, the arena starts with no running timer,
        // and the death below stays hidden until the timer starts.
        LevelBuilder.Generated = false;
        Timer.timeractive = false;
        // The saved count is seeded at 4, so the single counted death reads 5.
        PlayerPrefs.SetInt("DeathCount", 4);
        var pm = Scene(13);
        var gameOver = pm.Get<GameObject>("gameOverUI");
        EngineHost.Step();
        PlayerHealth.Health = 0;
        // Three frames at zero health while the timer is stopped: neither the screen nor the count
        // may change yet.
        EngineHost.Frames(3);
        Assert.False(gameOver.activeSelf);
        Timer.timeractive = true;
        EngineHost.Frames(3);
        Assert.True(gameOver.activeSelf && pausemenu.GameIsPaused);
        Assert.Equal(5, PlayerPrefs.GetInt("DeathCount"));
        Assert.True(Object.FindObjectOfType<SoundManager>().audioSrc_pool[0].isPlaying);
    }

    /// <summary>
    /// The last floor built by the sceneLoaded handler; after LoadScene, tests read it here instead
    /// of keeping FloorOne's return value.
    /// </summary>
    static Scenes.FloorScene floor;

    // Floor 1 as its scene holds it (Scenes), past the run's first perk screen; each later load builds its floor too.
    static Scenes.FloorScene FloorOne()
    {
        EngineHost.Reset();
        PlayerHealth.Restart();
        PlayerHealth.rushMode = false;
        Timer.infFirst = true;
        // Subscribed before LoadScene, so scene 3's own load already fires it.
        SceneManager.sceneLoaded += (scene, mode) => floor = Scenes.Floor();
        EngineHost.LoadScene(3);
        // One frame after the load, so the floor's components have run once before the test uses
        // them.
        EngineHost.Step();
        return floor;
    }

    [Fact]
    public void EffectsSavedOffStayOffOnTheNextFloor()
    {
        FloorOne();
        // Setting isOn calls each handler; the next floor must pick up the choices that were
        // switched off.
        foreach (string toggle in new[] { "pptoggle", "psxtoggle", "charUIToggle" }) floor.ui.pause.Get<Toggle>(toggle).isOn = false;
        // Loading index 4 fires the handler again, so floor now refers to the new floor's player
        // and pause menu.
        EngineHost.LoadScene(4);
        EngineHost.Step();
        var cam = floor.player.camera;
        // Every effect must be off together: no CC object, and the post-process, PSX and Tube
        // components disabled on the new camera.
        Assert.False(GameObject.FindWithTag("CC") || cam.GetComponent<PostProcessLayer>().enabled || cam.GetComponent<PSXEffects>().enabled || cam.GetComponent<Tube>().enabled);
        Assert.False(floor.ui.pause.Get<GameObject>("playerCharSprite").activeSelf || floor.ui.pause.Get<GameObject>("speedTimeDisplay").activeSelf);
    }

    [Fact]
    public void DeathOnAFloorOutsideTheSafeRoomShowsGameOverAndCountsIt()
    {
        var f = FloorOne();
        // Reads the current UP bind instead of assuming a key.
        KeyCode up = KeybindManager.Instance.Keybinds["UP"];
        EngineHost.Hold(up);
        // Walks forward until the timer starts, which happens when the player leaves the safe
        // room; the 600-frame cap ends the loop if that never happens.
        for (int i = 0; i < 600 && !Timer.timeractive; i++) EngineHost.Step();
        EngineHost.Release(up);
        Assert.False(f.ui.gameOver.activeSelf);
        PlayerHealth.Health = 0;
        EngineHost.Step();
        Assert.True(f.ui.gameOver.activeSelf && pausemenu.GameIsPaused);
        // Exactly one death is counted, starting from an empty count.
        Assert.Equal(1, PlayerPrefs.GetInt("DeathCount"));
    }

    [Fact]
    public void EscapeInTheSettingsOrKeyBindingsPanelStepsBackToThePauseMenu()
    {
        var f = FloorOne();
        // For each panel: Escape opens pause, the button opens the panel, Escape steps back while
        // staying paused, and a final Escape resumes.
        foreach (string panel in new[] { "Settings", "Keys" })
        {
            Esc();
            f.ui.buttons[panel].onClick.Invoke();
            Esc();
            Assert.True(pausemenu.GameIsPaused);
            Esc();
            Assert.False(pausemenu.GameIsPaused);
        }
    }

    [Fact]
    public void HoldingResetFillsTheRebootBarAndRestartsFromFloorOneEvenWhilePaused()
    {
        EngineHost.Reset();
        var pm = Scene(7);
        pausemenu.NoPauseDebuff = true;
        PlayerHealth.infHp = true;
        var bar = pm.Get<Image>("RebootButton");
        EngineHost.Step();
        // After 51 held frames the bar reads 0.5; releasing empties it within two frames, so an
        // interrupted hold starts over.
        EngineHost.Hold(KeyCode.T);
        EngineHost.Frames(51);
        Assert.Equal(0.5f, bar.fillAmount, 3);
        EngineHost.Release(KeyCode.T);
        EngineHost.Frames(2);
        Assert.Equal(0f, bar.fillAmount);

        // The reboot still fills while paused; the loop stops once RebootCount is saved, with a
        // cap of 150 frames.
        Esc();
        EngineHost.Hold(KeyCode.T);
        for (int i = 0; i < 150 && !PlayerPrefs.HasKey("RebootCount"); i++) EngineHost.Step();
        // The count is saved while the scene is still 7. The change to index 3 follows about a
        // second later, together with the achievement and a cleared NoPauseDebuff.
        Assert.Equal(7, Active);
        EngineHost.Seconds(1.1f);
        EngineHost.Release(KeyCode.T);
        Assert.Equal(3, Active);
        Assert.Equal(1, PlayerPrefs.GetInt("RebootCount"));
        SteamUserStats.GetAchievement("REBOOT_1_0", out bool got);
        Assert.True(got);
        Assert.False(pausemenu.NoPauseDebuff);
    }

    [Fact]
    public void RestartReloadsModesButSendsFloorsToFloorOneAndMenuAndQuitResetTheRun()
    {
        // Each tuple is (from, to, room). Mode scene 2 restarts into itself with infRoom back at
        // -1; floor scene 8 restarts at index 3 and keeps infRoom at 4.
        foreach (var (from, to, room) in new[] { (2, 2, -1), (8, 3, 4) })
        {
            EngineHost.Reset();
            var pm = Scene(from);
            Timer.infRoom = 4;
            EngineHost.Step();
            Click(pm.Restart);
            // Loads follow a delay; 1.1 seconds covers it here and after every other scene change
            // in this class.
            EngineHost.Seconds(1.1f);
            Assert.Equal((to, room), (Active, Timer.infRoom));
        }
        EngineHost.Reset();
        var p = Scene(5);
        // Run state is set first, to show that LoadMenu clears rushMode and FovDebuff and that
        // QuitGame clears critBuff and requests a quit.
        PlayerHealth.rushMode = pausemenu.FovDebuff = true;
        EngineHost.Step();
        Esc();
        Click(p.LoadMenu);
        EngineHost.Seconds(1.1f);
        Assert.Equal(0, Active);
        Assert.False(PlayerHealth.rushMode || pausemenu.FovDebuff);

        EngineHost.Reset();
        p = Scene(5);
        RayGun.critBuff = true;
        EngineHost.Step();
        Click(p.QuitGame);
        Assert.True(EngineHost.QuitRequested);
        Assert.False(RayGun.critBuff);
    }

    [Fact]
    public void SettingsApplyAndSaveAndTheNextSceneRestoresThem()
    {
        EngineHost.Reset();
        var pm = Scene();
        EngineHost.Step();
        // Each assignment fires the listener wired in Scene, so the menu applies the value and
        // saves it in the same call.
        pm.Get<Slider>("volumeSlider").value = -20;
        pm.Get<Slider>("FovSlider").value = 90;
        pm.Get<Slider>("SensSlider").value = 50;
        // 144.6 gives a frame target of 144, so the cap is truncated rather than rounded.
        pm.Get<Slider>("FPSSlider").value = 144.6f;
        pm.Get<Toggle>("pptoggle").isOn = false;
        pm.Get<Toggle>("fullscreenToggle").isOn = false;
        // Option 0 together with fullscreen off gives a 1280 x 720 window.
        pm.resolutionDropdown.value = 0;
        EngineHost.Step();
        Assert.True(pm.Get<AudioMixer>("audioMixer").GetFloat("volume", out float volume) && volume == -20);
        Assert.Equal((90f, 50f, 144), (Camera.main.fieldOfView, pm.Get<PlayerMovement>("playerMovement").sensitivity, Application.targetFrameRate));
        Assert.False(GameObject.FindWithTag("CC") || Camera.main.GetComponentInChildren<PostProcessLayer>().enabled);
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal((90f, 0, 0), (PlayerPrefs.GetFloat("FovPreference"), PlayerPrefs.GetInt("PP"), PlayerPrefs.GetInt("fullscreen")));

        // A second Scene call builds a fresh menu in index 4; everything asserted after it must
        // come from what the first menu saved.
        pm = Scene(4);
        EngineHost.Step();
        Assert.Equal((-20f, 90f, 50f), (pm.Get<Slider>("volumeSlider").value, Camera.main.fieldOfView, pm.Get<PlayerMovement>("playerMovement").sensitivity));
        Assert.True(pm.Get<AudioMixer>("audioMixer").GetFloat("volume", out volume) && volume == -20);
        Assert.Equal(144, Application.targetFrameRate);
        Assert.False(pm.Get<Toggle>("pptoggle").isOn || pm.Get<Toggle>("fullscreenToggle").isOn || GameObject.FindWithTag("CC"));
    }

    [Fact]
    public void WithNothingSavedTheSettingsShowTheirDefaults()
    {
        EngineHost.Reset();
        var pm = Scene();
        EngineHost.Step();
        // Slider defaults in the listed order; shake's 0.003 falls inside its 0 to 0.01 range.
        Assert.Equal(new[] { -10f, -10f, 100f, 90f, 0.003f, 120f }, new[] { "volumeSlider", "musicSlider", "FovSlider", "SensSlider", "ShakeSlider", "FPSSlider" }.Select(n => pm.Get<Slider>(n).value));
        Assert.True(pm.Get<AudioMixer>("musicMixer").GetFloat("music_volume", out float music) && music == -10);
        Assert.Equal((100f, 90f, 0.003f, 120), (Camera.main.fieldOfView, pm.Get<PlayerMovement>("playerMovement").sensitivity, pm.Get<CameraShake>("cameraShake").power, Application.targetFrameRate));
        // One letter per toggle in list order; for example, the fourth letter, F, means vsync is
        // off.
        Assert.Equal("TTTFFTTFFT", string.Concat(new[] { "fullscreenToggle", "pptoggle", "psxtoggle", "vsynctoggle", "Ytoggle", "ScrollToggle", "bloodToggle", "speedTimeToggle", "vhstoggle", "charUIToggle" }.Select(n => pm.Get<Toggle>(n).isOn ? "T" : "F")));
        Assert.Equal((2, "1920 x 1080"), (pm.resolutionDropdown.value, pm.resolutionDropdown.options[2].text));
    }

    [Fact]
    public void TheMenuSceneRestoresEasyModeAndKeepsSixtyFps()
    {
        EngineHost.Reset();
        // EasyMode is saved as 1 while the static is false, so only loading can turn easy mode on.
        // The saved FPSPreference of 200 checks that the menu scene keeps 60 anyway.
        PlayerHealth.easyMode = false;
        PlayerPrefs.SetInt("EasyMode", 1);
        PlayerPrefs.SetFloat("FPSPreference", 200);
        var pm = Scene(0, menu: true);
        EngineHost.Step();
        Assert.True(PlayerHealth.easyMode && pm.Get<Toggle>("easyMode").isOn);
        Assert.Equal(60, Application.targetFrameRate);
        Esc();
        Assert.False(pausemenu.GameIsPaused);
    }

    [Fact]
    public void BloodScrollingAndSliderLabelsFollowTheOptions()
    {
        EngineHost.Reset();
        var pm = Scene();
        // The first printer gets its BloodDisableOption while blood is on and the second after
        // blood is turned off; only the second printer is expected to end up disabled.
        var printers = new[] { Add<ParticleCollisionPrinter>("Blood"), Add<ParticleCollisionPrinter>("Blood") };
        printers[0].gameObject.AddComponent<BloodDisableOption>().Set("printer", printers[0]);
        var bg = Add<ScrollingBackground>("Background");
        bg.scrollableMaterial = Resources.Load<Material>("Sky");
        var fov = pm.Get<Slider>("FovSlider");
        var label = Add<Text>("FovLabel");
        // SliderValue writes the value followed by one space: "100 " at the FOV default, then "75
        // ".
        fov.onValueChanged.AddListener(label.gameObject.AddComponent<SliderValue>().Set("mainSlider", fov).textUpdate);
        EngineHost.Step();
        Assert.Equal("100 ", label.text);
        pm.Get<Toggle>("bloodToggle").isOn = false;
        pm.Get<Toggle>("ScrollToggle").isOn = false;
        printers[1].gameObject.AddComponent<BloodDisableOption>().Set("printer", printers[1]);
        EngineHost.Frames(30);
        Assert.True(printers[0].enabled);
        Assert.False(printers[1].enabled);
        // With scrolling off, the texture offset stays at zero; once it is back on, one second
        // moves x from 0 to 1.
        Assert.Equal(Vector2.zero, bg.scrollableMaterial.GetTextureOffset("_MainTex"));
        pm.Get<Toggle>("ScrollToggle").isOn = true;
        EngineHost.Seconds(1f);
        Assert.Equal(1f, bg.scrollableMaterial.GetTextureOffset("_MainTex").x, 3);
        fov.value = 75;
        Assert.Equal("75 ", label.text);
    }

    [Fact]
    public void ClickingABindThenPressingAKeyRebindsSavesAndRelabelsIt()
    {
        EngineHost.Reset();
        var pm = Scene();
        EngineHost.Step();
        Assert.Equal(("Space", "Space"), (PlayerPrefs.GetString("JUMP"), Label(pm, "JUMP")));
        // The click starts listening, and the next key event binds, saves and relabels JUMP.
        Click(pm, "JUMP");
        EngineHost.QueueKeyEvent(KeyCode.K);
        EngineHost.Step();
        Assert.Equal((KeyCode.K, "K", "K"), (KeybindManager.Instance.Keybinds["JUMP"], PlayerPrefs.GetString("JUMP"), Label(pm, "JUMP")));
        // Without a new click, a further key changes nothing.
        EngineHost.QueueKeyEvent(KeyCode.L);
        EngineHost.Step();
        Assert.Equal(KeyCode.K, KeybindManager.Instance.Keybinds["JUMP"]);

        Click(pm, "NEXTGUN");
        // A held mouse button binds as well, saved under its KeyCode name, Mouse3.
        EngineHost.Hold(KeyCode.Mouse3);
        EngineHost.Step();
        Assert.Equal((KeyCode.Mouse3, "Mouse3"), (KeybindManager.Instance.Keybinds["NEXTGUN"], PlayerPrefs.GetString("NEXTGUN")));
    }

    [Fact]
    public void ATakenKeyLeavesItsOldActionUnboundTheBindsAreReadAndDefaultsRestoreAll()
    {
        EngineHost.Reset();
        var pm = Scene();
        EngineHost.Step();
        // Mouse button 1 is shown as RMB but saved as Mouse1; SCOPE held that button before, so it
        // falls back to None.
        Click(pm, "SHOOT");
        EngineHost.QueueMouseEvent(1);
        EngineHost.Step();
        Assert.Equal(("RMB", "None", "Mouse1"), (Label(pm, "SHOOT"), Label(pm, "SCOPE"), PlayerPrefs.GetString("SHOOT")));
        Assert.Equal(KeyCode.None, KeybindManager.Instance.Keybinds["SCOPE"]);

        // With RESET moved to K, holding T leaves the reboot bar empty and holding K fills it.
        Click(pm, "RESET");
        EngineHost.QueueKeyEvent(KeyCode.K);
        EngineHost.Step();
        EngineHost.Hold(KeyCode.T);
        EngineHost.Frames(10);
        Assert.Equal(0f, pm.Get<Image>("RebootButton").fillAmount);
        EngineHost.Release(KeyCode.T);
        EngineHost.Hold(KeyCode.K);
        EngineHost.Frames(10);
        Assert.True(pm.Get<Image>("RebootButton").fillAmount > 0);
        EngineHost.Release(KeyCode.K);

        // A new scene reloads the saved binds, including SCOPE's None, and relabels the buttons to
        // match.
        pm = Scene(4);
        Assert.Equal((KeyCode.Mouse1, KeyCode.None, "None", KeyCode.K, "K"), (KeybindManager.Instance.Keybinds["SHOOT"], KeybindManager.Instance.Keybinds["SCOPE"], Label(pm, "SCOPE"), KeybindManager.Instance.Keybinds["RESET"], Label(pm, "RESET")));
        // DefaultBind restores every action, and RESET is saved as T again.
        Click(KeybindManager.Instance.DefaultBind);
        Assert.Equal(("LMB", "RMB", "T", "T"), (Label(pm, "SHOOT"), Label(pm, "SCOPE"), Label(pm, "RESET"), PlayerPrefs.GetString("RESET")));
    }
}
