/*
 * Runs the leaderboard flow against a SteamManager, a LeadMan and a HighscoreUIMan. The LeadMan is
 * built inactive so that its _boardName is set before it wakes. The HighscoreUIMan fills rows into
 * holder from a prefab with username, rank and score texts. Scores go in through
 * LeadMan.UpdateScore or Timer.Finish, a frame is stepped, and a button click then fills the board
 * so that Cell can read a row's text. holder and ui are statics that each Scene replaces.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SteamLeaderboardTests
{
    static GameObject holder;
    static HighscoreUIMan ui;

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // Unity's bool conversion on Transform skips parenting when no parent is given.
        if (parent) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static LeadMan Scene(int index, string boardName = null)
    {
        EngineHost.Reset();
        EngineHost.LoadScene(index);
        Add<SteamManager>("Steam");
        GameObject row = EngineHost.Prefab("Row");
        foreach (string part in new[] { "username", "rank", "score" }) Add<TextMeshProUGUI>(part, row.transform);
        var go = new GameObject("Leaderboard") { tag = "Leaderboard" };
        go.SetActive(false);
        LeadMan lead = go.AddComponent<LeadMan>().Set("_boardName", boardName);
        go.SetActive(true);
        holder = new GameObject("Holder");
        ui = Add<HighscoreUIMan>("Highscores").Set("holder", holder.transform).Set("highscorePrefab", row).Set("lManager", lead);
        return lead;
    }

    /// <summary>
    /// Looks up a part by child name in the given row of holder.
    /// </summary>
    static TextMeshProUGUI Cell(int row, string part) => holder.transform.GetChild(row).Find(part).GetComponent<TextMeshProUGUI>();

    /// <summary>
    /// Runs the action through a real Button's onClick, then steps a frame so any work it started
    /// can finish.
    /// </summary>
    static void Click(UnityEngine.Events.UnityAction action)
    {
        var button = Add<Button>("Button");
        button.onClick.AddListener(action);
        button.onClick.Invoke();
        EngineHost.Step();
    }

    [Fact]
    public void FinishUploadsTheRunAndShowsThePlayersPlace()
    {
        Scene(12, "timeBoard2");
        PlayerHealth.rushMode = PlayerHealth.easyMode = false;
        Timer.prevTime = 0;
        var place = Add<displayPlayerPlace>("Place").Set("display", Add<TextMeshProUGUI>("PlaceText"));
        var scoreMenu = new GameObject("ScoreMenu");
        scoreMenu.SetActive(false);
        var timer = Add<Timer>("Timer").Set("timerDisplay", ui).Set("ScoreMenu", scoreMenu).Set("BuffPick", new GameObject("BuffPick"))
            .Set("EnemyWindow", new GameObject("Enemies")).Set("time", Add<Image>("Clock"));
        timer.timerText = Add<TextMeshProUGUI>("T");
        timer.currentTimer = Add<TextMeshProUGUI>("FT");
        timer.en_count = Add<TextMeshProUGUI>("En");
        EngineHost.Step();
        // 83.5 s shows in the score cell as 01:23.50. As the only run it ranks 1 in red, and the
        // place text says fastest in yellow.
        timer.t = 83.5f;

        timer.Finish();
        EngineHost.Step();

        TextMeshProUGUI text = place.Get<TextMeshProUGUI>("display");
        Assert.Equal("YOU ARE THE FASTEST", text.text);
        Assert.Equal(Color.yellow, text.color);
        Assert.True(scoreMenu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FinishCount"));
        Assert.Equal(1, holder.transform.childCount);
        Assert.Equal("01:23.50", Cell(0, "score").text);
        Assert.Equal("1", Cell(0, "rank").text);
        Assert.Equal(System.Environment.UserName, Cell(0, "username").text);
        Assert.Equal(Color.red, Cell(0, "score").color);
    }

    [Fact]
    public void TimeBoardKeepsTheFastestRunAndRefillsTheRows()
    {
        PlayerHealth.rushMode = false;
        LeadMan lead = Scene(12);
        // Time-board values are hundredths of a second. Of 12305 and 13000 the smaller shows as
        // 02:03.05, and a later 6010 shows as 01:00.10 in a single row on the local tab.
        lead.UpdateScore(5000);
        EngineHost.Step();
        Click(ui.BtnBeginFillLeaderboardGlobal);
        Assert.Equal(0, holder.transform.childCount);

        lead.UpdateScore(12305);
        lead.UpdateScore(13000);
        EngineHost.Step();
        Click(ui.BtnBeginFillLeaderboardGlobal);
        Assert.Equal("02:03.05", Cell(0, "score").text);

        lead.UpdateScore(6010);
        EngineHost.Step();
        Click(ui.BtnBeginFillLeaderboardLocal);
        Assert.Equal(1, holder.transform.childCount);
        Assert.Equal("01:00.10", Cell(0, "score").text);
    }

    [Fact]
    public void EndlessBoardKeepsTheMostLoopsShownRaw()
    {
        // Scene 2 uses the endless board: of 12 and 7 the larger stays, and it prints as a plain
        // number at rank 1.
        LeadMan lead = Scene(2);
        EngineHost.Step();
        lead.UpdateScore(12);
        lead.UpdateScore(7);
        EngineHost.Step();
        Click(ui.BtnBeginFillLeaderboardFriends);
        Assert.Equal("12", Cell(0, "score").text);
        Assert.Equal("1", Cell(0, "rank").text);
    }

    [Fact]
    public void BoardTabsShowOneBoardAndBackShowsTheList()
    {
        EngineHost.Reset();
        GameObject a = new GameObject("Time"), b = new GameObject("Rush"), list = new GameObject("List");
        var tabs = Add<leaderboardManager>("Tabs").Set("boards", new[] { a, b }).Set("holder", list);
        // Choosing a tab shows only that board and hides the list; Back shows the list and hides
        // both boards.
        Click(() => tabs.ChooseTable(1));
        Assert.True(b.activeSelf && !a.activeSelf && !list.activeSelf);
        Click(tabs.Back);
        Assert.True(list.activeSelf && !a.activeSelf && !b.activeSelf);

        // In game the choice follows rushMode rather than the index passed: with rush on it opens
        // board 1, and otherwise board 0.
        tabs.Set("inGame", true);
        PlayerHealth.rushMode = true;
        Click(() => tabs.ChooseTable(0));
        Assert.True(b.activeSelf && !a.activeSelf);
        PlayerHealth.rushMode = false;
        Click(() => tabs.ChooseTable(1));
        Assert.True(a.activeSelf && !b.activeSelf);
    }
}
