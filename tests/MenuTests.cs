/*
 * Checks the main menu against a hand-built scene. Build wires Menu, the win and death counter and
 * the menu music, then makes one Button per menu action whose onClick calls the matching Menu
 * method, so tests click by name. Scene loads, opened URLs and quit requests are read back through
 * EngineHost, and achievements through Steamworks user stats. Each test starts with
 * EngineHost.Reset, and the mode test resets again for each button, so state from one click does
 * not leak into the next.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Holds what tests read after a click: the fade and camera animators, both panels, the counter
    /// texts, the music source and the buttons keyed by action name.
    /// </summary>
    class MenuScene { public Menu menu; public Animator fade, cam; public GameObject board, credits; public TextMeshProUGUI wins, deaths; public AudioSource music; public Dictionary<string, Button> buttons = new Dictionary<string, Button>(); }

    static MenuScene Build()
    {
        var s = new MenuScene { menu = new GameObject("Menu").AddComponent<Menu>(), fade = new GameObject("Fade").AddComponent<Animator>(), cam = new GameObject("CamAnim").AddComponent<Animator>(), board = new GameObject("Leaderboard"), credits = new GameObject("Credits") };
        // Both panels start hidden so that opening one shows up as activeSelf turning true.
        s.board.SetActive(false);
        s.credits.SetActive(false);
        s.menu.Set("Leaderboard", s.board).Set("Credits", s.credits).Set("Links", new GameObject("Links")).Set("transitionAnim", s.fade).Set("transitionCameraAnim", s.cam);
        var counter = new GameObject("Counter").AddComponent<CounterManager>();
        counter.wins = s.wins = new GameObject("Wins").AddComponent<TextMeshProUGUI>();
        counter.death = s.deaths = new GameObject("Deaths").AddComponent<TextMeshProUGUI>();
        s.music = new GameObject("Music").AddComponent<AudioSource>();
        s.music.gameObject.AddComponent<menuAudio>().Set("audioSource", s.music);
        Menu m = s.menu;
        // New and Rush call the same NewGame and differ only by its flag, which the tests expect
        // to decide rushMode.
        var calls = new Dictionary<string, UnityAction> { ["New"] = () => m.NewGame(false), ["Rush"] = () => m.NewGame(true), ["Tutorial"] = m.Tutorial, ["Endless"] = m.InfMode, ["Arena"] = m.Arena, ["Board"] = m.LeaderboardEnable, ["BoardBack"] = m.LeaderboardClose, ["Credits"] = m.CreditsOpen, ["CreditsBack"] = m.CreditsClose, ["Steam"] = m.OpenSteam, ["Social"] = m.OpenTwitter, ["Ost"] = m.OpenOst, ["Quit"] = m.GameQuit };
        foreach (var c in calls)
        {
            s.buttons[c.Key] = new GameObject(c.Key).AddComponent<Button>();
            s.buttons[c.Key].onClick.AddListener(c.Value);
        }
        return s;
    }

    /// <summary>
    /// Returns the achieved flag Steamworks reports and ignores the call's own success result.
    /// </summary>
    static bool Achieved(string name) { SteamUserStats.GetAchievement(name, out bool got); return got; }

    [Fact]
    public void NewGameShowsCountsFadesOutAndLoadsTheTutorialAfterOneRealSecond()
    {
        EngineHost.Reset();
        PlayerHealth.rushMode = false;
        // Stored counts 3 and 7 must appear as text, and the zeroed timeScale checks that the menu
        // restores it to 1.
        PlayerPrefs.SetInt("FinishCount", 3);
        PlayerPrefs.SetInt("DeathCount", 7);
        Time.timeScale = 0f;
        var s = Build();
        EngineHost.Step();
        Assert.Equal(("3", "7"), (s.wins.text, s.deaths.text));
        Assert.True(s.music.ignoreListenerPause);
        Assert.Equal((1f, true, CursorLockMode.Confined), (Time.timeScale, Cursor.visible, Cursor.lockState));

        // timeScale is zeroed again after the click, so the fade must finish on real time: scene 0
        // is still active at 0.9 s and scene 1 has loaded by 1.1 s.
        s.buttons["New"].onClick.Invoke();
        Time.timeScale = 0f;
        EngineHost.Step();
        Assert.True(s.fade.GetBool("end"));
        EngineHost.Seconds(0.9f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Seconds(0.2f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerHealth.rushMode);
        // A plain new game leaves rush mode off and the rush achievement locked.
        Assert.False(Achieved("RUSH_1_0"));
    }

    [Fact]
    public void RushAfterTheTutorialStartsFloorOneInRushMode()
    {
        EngineHost.Reset();
        PlayerHealth.rushMode = false;
        // With the tutorial marked complete, Rush goes straight to scene 3 in rush mode and
        // unlocks RUSH_1_0.
        PlayerPrefs.SetInt("tutorialComplete_EA", 1);
        Build().buttons["Rush"].onClick.Invoke();
        EngineHost.Seconds(1.1f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PlayerHealth.rushMode);
        Assert.True(Achieved("RUSH_1_0"));
    }

    [Fact]
    public void ModeButtonsLoadTheirSceneAndUnlockTheirAchievement()
    {
        // Tutorial has no achievement; null skips the achievement check and is also the assertion
        // message.
        foreach (var (button, scene, achievement) in new[] { ("Tutorial", 1, null), ("Endless", 2, "ENDLESS_MODE_1_0"), ("Arena", 13, "ARENA_1_0") })
        {
            EngineHost.Reset();
            // The tutorial flag is set each round because the reset before it starts every button
            // from a fresh host.
            PlayerPrefs.SetInt("tutorialComplete_EA", 1);
            Build().buttons[button].onClick.Invoke();
            EngineHost.Seconds(1.1f);
            Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
            Assert.True(achievement == null || Achieved(achievement), achievement);
        }
    }

    [Fact]
    public void PanelsOpenAndCloseWithCameraMovesAndLinksAndQuitLeaveTheGame()
    {
        EngineHost.Reset();
        var s = Build();
        EngineHost.Step();
        // Opening the board sets the camera's leader flag and credits sets credits; menu is
        // cleared first so that the Back click must set it again.
        foreach (var (open, panel, trigger) in new[] { ("Board", s.board, "leader"), ("Credits", s.credits, "credits") })
        {
            s.buttons[open].onClick.Invoke();
            Assert.True(panel.activeSelf && s.cam.GetBool(trigger));
            s.cam.ResetTrigger("menu");
            s.buttons[open + "Back"].onClick.Invoke();
            Assert.False(panel.activeSelf);
            Assert.True(s.cam.GetBool("menu"));
        }
        foreach (string link in new[] { "Steam", "Social", "Ost" }) s.buttons[link].onClick.Invoke();
        // The three link buttons must open three different URLs, and the first one must be the
        // Steam store.
        Assert.Equal(3, new HashSet<string>(EngineHost.OpenedUrls).Count);
        Assert.StartsWith("https://store.steampowered.com/", EngineHost.OpenedUrls[0]);
        // No quit is requested until the Quit button is clicked.
        Assert.False(EngineHost.QuitRequested);
        s.buttons["Quit"].onClick.Invoke();
        Assert.True(EngineHost.QuitRequested);
    }
}
