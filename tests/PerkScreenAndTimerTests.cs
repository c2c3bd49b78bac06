/*
 * Builds a floor's timer HUD and perk screen by hand and checks them across a run: offered perks,
 * picks, reroll and skip, disabling picks in the arena, achievements, HUD text, splits and
 * leaderboard rows. Floor resets the run's statics, loads a build index and returns a Timer from
 * Clock. Clock wires that Timer to its texts, split list and leaderboard, and Cards builds the
 * NextRoom that reads the timer. Open activates the screen with time stopped and runs one frame,
 * after which the rolled cards can be read; a card's click calls ClickBuff with its index and with
 * index plus five.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PerkScreenAndTimerTests
{
    /// <summary>
    /// With no parent, the object stays at the scene root; names matter only for rows later found
    /// by name (username, rank, score).
    /// </summary>
    static T Ui<T>(Transform parent = null, string name = "ui") where T : Component
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// True only when the lookup succeeds and the achievement is set.
    /// </summary>
    static bool Got(string achievement) => SteamUserStats.GetAchievement(achievement, out bool got) && got;

    static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

    // The build index loaded with the run's statics as a fresh run leaves them, and its HUD timer.
    static Timer Floor(int scene, bool rush = false)
    {
        // These statics are set after Restart, so they hold these values whatever Restart leaves.
        PlayerHealth.Restart();
        PlayerHealth.Health = 100;
        PlayerHealth.rushMode = rush;
        PlayerHealth.easyMode = pausemenu.GameIsPaused = finalroom.repeat = false;
        Timer.defFirst = Timer.infFirst = true;
        Timer.infRoom = -1;
        EngineHost.LoadScene(scene);
        // The transition animator is read later for its end flag.
        new GameObject("Transition") { tag = "Transition" }.AddComponent<Animator>();
        new GameObject("Player") { tag = "PlayerPrefab" };
        new GameObject("Steam").AddComponent<SteamManager>();
        return Clock();
    }

    static Timer Clock()
    {
        var t = new GameObject("Timer").AddComponent<Timer>();
        t.timerText = Ui<TextMeshProUGUI>();
        t.en_count = Ui<TextMeshProUGUI>();
        t.currentTimer = Ui<TextMeshProUGUI>();
        t.finalTimeDisplay = Ui<TextMeshProUGUI>();
        // The row prefab gets username, rank and score texts, which the split list and the
        // leaderboard fill.
        var row = EngineHost.Prefab("row");
        foreach (string n in new[] { "username", "rank", "score" }) Ui<TextMeshProUGUI>(row.transform, n);
        var split = Ui<speedRunDisplay>().Set("rowPrefab", row);
        split.rowsBuff = new GameObject("splits").transform;
        var lead = new GameObject("Lead") { tag = "Leaderboard" };
        // LeadMan is added while its object is inactive, which defers the component's Awake; its
        // board name is therefore set before the object is reactivated.
        lead.SetActive(false);
        lead.AddComponent<LeadMan>()._boardName = "timeBoard2";
        lead.SetActive(true);
        var board = Ui<HighscoreUIMan>().Set("holder", new GameObject("board").transform).Set("highscorePrefab", row).Set("lManager", lead.GetComponent<LeadMan>());
        return t.Set("time", Ui<Image>()).Set("EnemyWindow", new GameObject("enemies")).Set("BuffPick", new GameObject("pick")).Set("ScoreMenu", new GameObject("score")).Set("speedRun", split).Set("timerDisplay", board);
    }

    // The perk screen, inactive until the exit opens it; a card's button picks its buff and its debuff.
    static NextRoom Cards(Timer timer)
    {
        var go = new GameObject("Perks");
        go.SetActive(false);
        // On an inactive object, Awake and Start wait until Open, so every field below is in place
        // before NextRoom first runs.
        var nr = go.AddComponent<NextRoom>();
        // Ten texts: indices 0 to 4 show the five cards' buffs and 5 to 9 their debuffs, matching
        // the k and k + 5 clicks below.
        nr.buff = Enumerable.Range(0, 10).Select(i => Ui<TextMeshProUGUI>()).ToArray();
        var cards = Enumerable.Range(0, 5).Select(i => Ui<Animator>().gameObject).ToArray();
        for (int i = 0; i < 5; i++)
        {
            // k copies i because every closure shares the loop variable; without the copy, each
            // click would see 5.
            int k = i;
            cards[i].AddComponent<Button>().onClick.AddListener(() => { nr.ClickBuff(k); nr.ClickBuff(k + 5); });
        }
        cards[4].SetActive(false);
        nr.disabledBuff = Ui<Text>();
        nr.disabledDebuff = Ui<Text>();
        var reroll = Ui<Button>();
        reroll.onClick.AddListener(nr.RerollButtoActivate);
        var skip = Ui<Button>();
        skip.onClick.AddListener(nr.NextLevel);
        reroll.gameObject.SetActive(false);
        skip.gameObject.SetActive(false);
        // skipButton holds the reroll button and skipButtonActual holds the skip button; both
        // start hidden and the screen decides which to show.
        return nr.Set("buffs", cards).Set("pickDisplay", Ui<TextMeshProUGUI>()).Set("timer", timer).Set("skipButton", reroll.gameObject).Set("skipButtonActual", skip.gameObject);
    }

    static void Open(NextRoom nr)
    {
        nr.gameObject.SetActive(true);
        // Time is stopped before the frame, as it is when the screen opens in play.
        Time.timeScale = 0;
        EngineHost.Step();
    }

    static GameObject Reroll(NextRoom nr) => nr.Get<GameObject>("skipButton");
    static GameObject Skip(NextRoom nr) => nr.Get<GameObject>("skipButtonActual");
    static GameObject Card(NextRoom nr, int i) => nr.Get<GameObject[]>("buffs")[i];

    [Fact]
    public void FirstPickOfTheRunArmsTheWeaponOnItsCardAndReplaysTheFloor()
    {
        EngineHost.Reset();
        Timer timer = Floor(3);
        Timer.infFirst = false;
        NextRoom nr = Cards(timer);
        EngineHost.Step();
        Timer.timeractive = true;
        // Five timed seconds on the floor before the exit; this becomes the first split, between
        // 4.9 and 5.1.
        EngineHost.Seconds(5);
        Open(nr);
        EngineHost.Seconds(1.5f);

        var guns = new Dictionary<string, Func<bool>>
        {
            ["Shotgun"] = () => WeaponSwitch.ShotgunActive, ["Grenade\nLauncher"] = () => WeaponSwitch.GrenadeActive,
            ["Pistol"] = () => WeaponSwitch.PistolActive, ["SMG"] = () => WeaponSwitch.SMGActive, ["Rail Gun"] = () => WeaponSwitch.RailgunActive,
            ["Multi-Pistol\n(Hold To Decrease\nBullet Spread)"] = () => WeaponSwitch.LongshotActive,
            ["Spy Gun\n(x10 Weak Point Damage)"] = () => WeaponSwitch.SilencerActive,
        };
        // On this first screen every buff names a weapon from guns and every debuff reads "No
        // Debuff"; neither reroll nor skip is shown.
        Assert.All(nr.buff.Take(5), b => Assert.Contains(b.text, guns.Keys));
        Assert.All(nr.buff.Skip(5), b => Assert.Equal("No Debuff", b.text));
        Assert.False(Reroll(nr).activeSelf || Skip(nr).activeSelf);

        // The pick arms exactly the weapon its text names. The next frame hides the cards, starts
        // the transition, stores the floor time in prevTime and records the split, with no floor
        // achievement given.
        Click(Card(nr, 2));
        Assert.True(guns[nr.buff[2].text]());
        Assert.Single(guns.Values, g => g());
        EngineHost.Step();
        Assert.False(Card(nr, 0).activeSelf);
        Assert.True(GameObject.FindWithTag("Transition").GetComponent<Animator>().GetBool("end"));
        Assert.Equal(timer.t, Timer.prevTime, 1);
        Assert.InRange(speedRunDisplay.floorTimes[0], 4.9f, 5.1f);
        Assert.False(Got("FLOOR1_1_0"));
        EngineHost.Seconds(1.1f);
        // A destroyed Unity object converts to false; floor 3 is loaded again and defFirst is back
        // on.
        Assert.False(nr);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Timer.defFirst);
    }

    [Fact]
    public void RollsOfferDistinctUnpickedPerksThatTheRunAllows()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(4, true));
        int[] picked = { 1, 2, 3, 4, 10, 22 };
        // numspicked is indexed from zero, so perk p is stored at p - 1.
        foreach (int p in picked) NextRoom.numspicked[p - 1] = true;
        Open(nr);
        int[,] similar = nr.Get<int[,]>("simPerks");
        int[] refused = picked.Concat(new[] { 7, 11, 13, 40, 42, 44, 48, 55, 162, 186, 187 }).ToArray();
        for (int r = 0; r < 40; r++)
        {
            // updkeep holds card k's buff at k and its debuff at k + 5. Every roll must offer five
            // distinct buffs from 1 to 64 and debuffs from 150 to 200, none of them refused.
            int[] card = nr.Get<int[]>("updkeep");
            Assert.Equal(5, card.Take(5).Distinct().Count());
            Assert.All(card.Take(5), p => Assert.InRange(p, 1, 64));
            Assert.All(card.Skip(5), p => Assert.InRange(p, 150, 200));
            Assert.Empty(card.Intersect(refused));
            // No card may pair a buff with the debuff that a simPerks row lists beside it.
            for (int k = 0; k < 5; k++)
                for (int a = 0; a < similar.GetLength(0); a++)
                    Assert.False(similar[a, 0] == card[k] && similar[a, 1] == card[k + 5]);
            // Reroll makes the next frame draw again; forty rounds cover many random draws.
            NextRoom.Reroll = true;
            EngineHost.Step();
        }
    }

    [Fact]
    public void RerollRedrawsTheCardsAndSkipLeavesWithoutAPerk()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(3));
        EngineHost.Step();
        Timer.timeractive = true;
        EngineHost.Seconds(10);
        Open(nr);
        // After ten timed seconds, both reroll and skip are shown.
        Assert.True(Reroll(nr).activeSelf && Skip(nr).activeSelf);
        int[] before = (int[])nr.Get<int[]>("updkeep").Clone();

        // A reroll changes updkeep, hides its own button and plays Reroll_anim on the cards.
        Click(Reroll(nr));
        EngineHost.Step();
        Assert.False(Reroll(nr).activeSelf);
        Assert.NotEqual(before, nr.Get<int[]>("updkeep"));
        Assert.True(Card(nr, 0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Reroll_anim"));

        // Skip loads index 4 with no perk marked and grants the floor achievement.
        Click(Skip(nr));
        EngineHost.Seconds(1.1f);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.DoesNotContain(true, NextRoom.numspicked);
        Assert.True(Got("FLOOR1_1_0"));
    }

    [Fact]
    public void RerollWindowAndNoRerollDebuffHideTheSkipButtons()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(3));
        EngineHost.Step();
        Timer.timeractive = true;
        EngineHost.Seconds(70, 0.5f);
        Open(nr);
        // After 70 seconds, only skip is offered and no floor achievement is given yet.
        Assert.False(Reroll(nr).activeSelf);
        Assert.True(Skip(nr).activeSelf);
        Assert.False(Got("FLOOR1_1_0"));

        nr = Cards(Floor(4));
        // rerollDebuff hides both buttons.
        NextRoom.rerollDebuff = true;
        Open(nr);
        Assert.False(Reroll(nr).activeSelf || Skip(nr).activeSelf);
    }

    [Fact]
    public void StageEndsGrantAchievementsByModeAndTime()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(6));
        // At index 6 with a run time of 100, the stage and speed achievements are given but the
        // rush one is not.
        Timer.prevTime = 100;
        Open(nr);
        Assert.True(Got("STAGE_ONE_1_0") && Got("SPEEDRUN_1_0"));
        Assert.False(Got("RUSH_ONE_1_0"));

        nr = Cards(Floor(9, true));
        Timer.prevTime = 250;
        WeaponSwitch.RailgunActive = WeaponSwitch.SMGActive = WeaponSwitch.ShotgunActive = WeaponSwitch.GrenadeActive = WeaponSwitch.LongshotActive = WeaponSwitch.PistolActive = true;
        // At index 9 in rush with 250, only the rush finish is given; with every weapon flag set,
        // WEAPONMASTER is given only once skip is clicked.
        Open(nr);
        Assert.True(Got("RUSH_FIN_1_0"));
        Assert.False(Got("RUSH_SPEED_1_0") || Got("STAGE_TWO_1_0") || Got("WEAPONMASTER_1_0"));
        Click(Skip(nr));
        Assert.True(Got("WEAPONMASTER_1_0"));
    }

    [Fact]
    public void ArenaScreenDisablesAPickedBuffAndDebuffAndReplaysTheArena()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(13));
        // Nine buffs and nine debuffs are marked; after Open, eight of each remain, and both
        // disabled texts start with DISABLED.
        int[] picked = { 1, 2, 3, 4, 5, 6, 9, 10, 12, 150, 151, 152, 153, 154, 155, 157, 158, 160 };
        foreach (int p in picked) NextRoom.numspicked[p - 1] = true;
        Open(nr);
        Assert.StartsWith("DISABLED\n", nr.disabledBuff.text);
        Assert.StartsWith("DISABLED\n", nr.disabledDebuff.text);
        Assert.Equal(8, picked.Count(p => p < 150 && NextRoom.numspicked[p - 1]));
        Assert.Equal(8, picked.Count(p => p > 149 && NextRoom.numspicked[p - 1]));
        Assert.False(Reroll(nr).activeSelf);
        Assert.True(Skip(nr).activeSelf);

        // Picking a card here replays the arena at index 13 instead of moving on.
        Click(Card(nr, 0));
        EngineHost.Seconds(1.1f);
        Assert.False(nr);
        Assert.Equal(13, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DisablingAPickedPerkUndoesThatPerkAlone()
    {
        EngineHost.Reset();
        NextRoom nr = Cards(Floor(13));
        foreach (int p in new[] { 48, 50, 55, 176, 151, 152 }) NextRoom.numspicked[p - 1] = true;
        // shootRateMult starts at 1.5 and disableBuff is set again before every ClickBuff.
        // Disabling 55, 48 and 176 leaves 1.25; disabling 50 then brings it to 1.
        NextRoom.shootRateMult = 1.5f;
        Open(nr);
        foreach (int p in new[] { 55, 48, 176 })
        {
            NextRoom.disableBuff = true;
            nr.ClickBuff(p);
        }
        Assert.Equal(1.25f, NextRoom.shootRateMult);
        NextRoom.disableBuff = true;
        nr.ClickBuff(50);
        Assert.Equal(1f, NextRoom.shootRateMult);
        // 151 and 152, stored at indices 150 and 151, stay marked, while 48 and 176, at 47 and
        // 175, are cleared.
        Assert.True(NextRoom.numspicked[150] && NextRoom.numspicked[151]);
        Assert.False(NextRoom.numspicked[47] || NextRoom.numspicked[175]);
    }

    [Fact]
    public void TabListsThePickedPerksUnlessPaused()
    {
        EngineHost.Reset();
        PlayerHealth.Restart();
        pausemenu.GameIsPaused = false;
        // Perk 3 and perk 151 are marked; their rows must read Pistol and the blind debuff text.
        NextRoom.numspicked[2] = NextRoom.numspicked[150] = true;
        var row = EngineHost.Prefab("row");
        Ui<TextMeshProUGUI>(row.transform);
        var holder = new GameObject("skills");
        holder.SetActive(false);
        var sd = new GameObject("Skills").AddComponent<SkillDisplay>().Set("rowPrefab", row).Set("skillsHolder", holder);
        sd.rowsBuff = new GameObject("buffs").transform;
        sd.rowsDebuff = new GameObject("debuffs").transform;
        // A stale row under rowsBuff must be gone after Tab, leaving one row.
        new GameObject("old").transform.SetParent(sd.rowsBuff);

        EngineHost.Hold(KeyCode.Tab);
        EngineHost.Step();
        Assert.True(holder.activeSelf);
        Assert.Equal("Pistol", sd.rowsBuff.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(1, sd.rowsBuff.childCount);
        Assert.Equal("50% Chance\nFor Blind Buff", sd.rowsDebuff.GetComponentInChildren<TextMeshProUGUI>().text);
        EngineHost.Release(KeyCode.Tab);
        EngineHost.Step();
        Assert.False(holder.activeSelf);

        pausemenu.GameIsPaused = true;
        // While paused, Tab does not show the list.
        EngineHost.Press(KeyCode.Tab);
        Assert.False(holder.activeSelf);
    }

    [Fact]
    public void HudShowsRunAndFloorTimeAndEnemiesLeft()
    {
        EngineHost.Reset();
        Timer t = Floor(4);
        Timer.prevTime = 60;
        EngineHost.Step();
        Timer.timeractive = true;
        EngineHost.Seconds(2);
        // prevTime 60 plus two timed seconds reads 01:02.00, index 4 is shown as FLOOR: 2, and the
        // floor timer reads 00:02.00.
        Assert.Equal("01:02.00 FLOOR: 2", t.timerText.text);
        Assert.Equal("FT: 00:02.00", t.currentTimer.text);
        // The time bar drains over 45 seconds, so after two seconds it reads 1 - 2/45.
        Assert.Equal(1 - 2 / 45f, t.Get<Image>("time").fillAmount, 3);

        pausemenu.GameIsPaused = true;
        EngineHost.Seconds(1);
        pausemenu.GameIsPaused = false;
        EngineHost.Step();
        // A paused second adds only 0.02, so paused time is not counted.
        Assert.Equal("FT: 00:02.02", t.currentTimer.text);

        GameObject window = t.Get<GameObject>("EnemyWindow");
        EnemiesCount.encount = 3;
        EngineHost.Step();
        EnemiesCount.encount = 1;
        EngineHost.Step();
        // The first nonzero count becomes the total: 3 and then 1 shows 1/3, and at zero the
        // window hides.
        Assert.Equal("1/3", t.en_count.text);
        Assert.True(window.activeSelf);
        EnemiesCount.encount = 0;
        EngineHost.Step();
        Assert.False(window.activeSelf);

        Assert.True(Timer.timebuff);
        EngineHost.Seconds(44, 0.5f);
        // timebuff is on at the start and off after 44 more seconds, 46 in all, which is past the
        // 45-second window.
        Assert.False(Timer.timebuff);

        t = Floor(4);
        Timer.rerollMoreTime = true;
        EngineHost.Step();
        Timer.timeractive = true;
        EngineHost.Seconds(75, 0.5f);
        Assert.True(Timer.timebuff);
        // rerollMoreTime widens the window to 90: at 75 the buff holds and the bar reads 1 -
        // 75/90; at 91 it is gone.
        Assert.Equal(1 - 75 / 90f, t.Get<Image>("time").fillAmount, 2);
        EngineHost.Seconds(16, 0.5f);
        Assert.False(Timer.timebuff);
    }

    [Fact]
    public void EndlessCountsLoopsAndArenaWavesAndUploadsTheCountAtGameOver()
    {
        EngineHost.Reset();
        Timer t = Floor(2);
        Timer.infFirst = false;
        Timer.infRoom = 5;
        EngineHost.Step();
        // Index 2 with infRoom 5 shows LOOP: 6, grants ENDLESS5, clears defFirst and sets
        // nextlevel.
        Assert.EndsWith(" LOOP: 6", t.timerText.text);
        Assert.True(Got("ENDLESS5_1_0"));
        Assert.False(Timer.defFirst);
        Assert.True(finalroom.nextlevel);

        foreach (var (wave, easy, shown) in new[] { (20, true, ""), (10, false, "10"), (5, false, "10") })
        {
            t = Floor(13);
            PlayerHealth.easyMode = easy;
            Timer.infRoom = wave;
            // A second Clock flagged as the game-over screen is activated only after the HUD has
            // shown the wave; it then shows the wave count, and prevTime is zeroed.
            var over = Clock().Set("m_go_screen", true);
            over.gameObject.SetActive(false);
            EngineHost.Step();
            Assert.EndsWith($" WAVE: {wave + 1}", t.timerText.text);
            over.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal($"WAVES:{wave}", over.timerText.text);
            Assert.Equal(0, Timer.prevTime);
            UnityEngine.Object.FindObjectOfType<HighscoreUIMan>().BtnBeginFillLeaderboardGlobal();
            EngineHost.Step();
            var rows = t.Get<HighscoreUIMan>("timerDisplay").Get<Transform>("holder").GetComponentsInChildren<TextMeshProUGUI>();
            // The easy run of 20 posts nothing, 10 posts 10, and the later 5 leaves 10 in place,
            // so only a higher wave replaces the score.
            Assert.Equal(shown, string.Concat(rows.Where(x => x.name == "score").Select(x => x.text)));
        }
        Assert.True(Got("ARENA10_1_0"));
    }

    [Fact]
    public void FloorSplitsListTheFloorsBehind()
    {
        EngineHost.Reset();
        speedRunDisplay.floorTimes[0] = 125.5f;
        speedRunDisplay.floorTimes[1] = 61f;
        Transform rows = Floor(5).Get<speedRunDisplay>("speedRun").rowsBuff;
        EngineHost.Step();
        // Index 5 lists the two floors behind it: 125.5 seconds formats as 02:05.50 and 61 as
        // 01:01.00.
        Assert.Equal(new[] { "F1 02:05.50", "F2 01:01.00" }, rows.GetComponentsInChildren<TextMeshProUGUI>().Where(x => x.name == "username").Select(x => x.text));

        rows = Floor(3).Get<speedRunDisplay>("speedRun").rowsBuff;
        EngineHost.Step();
        // Index 3 has no floor behind it, so no rows are added.
        Assert.Equal(0, rows.childCount);
    }

    [Fact]
    public void LastFloorShowsTheFinalTimeCountsTheFinishAndKeepsTheBestOnTheModesBoard()
    {
        EngineHost.Reset();
        PlayerPrefs.SetInt("FinishCount", 4);
        // Opens the screen on index 12 with a finish screen wired as ScoreMenu, then returns the
        // score in the board's top row, which is ranked 1 and shown in red.
        string Finish(float time, bool rush, bool easy, string shown)
        {
            Timer t = Floor(12, rush);
            PlayerHealth.easyMode = easy;
            Timer.prevTime = time;
            var screen = Clock().Set("m_go_screen", true).Set("finishScreen", true);
            screen.gameObject.SetActive(false);
            NextRoom nr = Cards(t.Set("ScoreMenu", screen.gameObject));
            EngineHost.Step();
            Open(nr);
            EngineHost.Step();
            Assert.Equal(0, Time.timeScale);
            // On the last floor, time stays stopped, BuffPick is hidden, the card texts stay empty
            // and ten cleared floors are reported.
            Assert.False(t.Get<GameObject>("BuffPick").activeSelf);
            Assert.Equal("", nr.buff[0].text);
            Assert.Equal("CLEARED FLOORS:10", screen.timerText.text);
            Assert.Equal("YOUR TIME\n" + shown, screen.finalTimeDisplay.text);
            Transform row = t.Get<HighscoreUIMan>("timerDisplay").Get<Transform>("holder").GetChild(0);
            Assert.Equal("1", row.Find("rank").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(Color.red, row.Find("username").GetComponent<TextMeshProUGUI>().color);
            return row.Find("score").GetComponent<TextMeshProUGUI>().text;
        }

        // 123.0625 seconds formats as 02:03.06.
        Assert.Equal("02:03.06", Finish(123.0625f, false, false, "02:03.06"));
        // The rush run shows its own best of 03:00.00.
        Assert.Equal("03:00.00", Finish(180f, true, false, "03:00.00"));
        // An easy run shows its time, 01:40.00, yet the board still lists 02:03.06, so easy runs
        // are not posted there.
        Assert.Equal("02:03.06", Finish(100f, false, true, "01:40.00"));
        // FinishCount was seeded at 4, and three finishes make it 7.
        Assert.Equal(7, PlayerPrefs.GetInt("FinishCount"));
        Assert.True(Got("STAGE_THREE_1_0") && Got("RUSH_THREE_1_0") && Got("ONLYPISTOL_1_0"));
    }
}
