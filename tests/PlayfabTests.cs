/*
 * Checks the name entry and leaderboard flow of PlayfabManager against the PlayFab client API.
 * Player() seeds accounts, names and scores through client calls. Scene() builds the manager with
 * a row prefab, windows and the bad-word list, then activates it. Click() fires a manager method
 * through a button and steps one frame before the asserts, which read rows back through the static
 * rows transform that Scene() sets.
 */
using System.IO;
using System.Runtime.CompilerServices;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayfabTests
{
    static Transform rows;

    /// <summary>
    /// CallerFilePath fills in this source file's path at compile time, so src/badwords.txt is
    /// found relative to the tests folder whatever the working directory.
    /// </summary>
    static string BadWords([CallerFilePath] string here = "") => File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "../src/badwords.txt"));

    /// <summary>
    /// The holder stays inactive while every field is assigned and is switched on last, so the
    /// manager's Awake and OnEnable see a complete setup. With menu true the name window opens on
    /// the first step; with false the manager waits for Login.
    /// </summary>
    static PlayfabManager Scene(bool menu)
    {
        // Each row holds three Text cells in the order Place, Name, Time, which Cell indexes as 0
        // to 2.
        GameObject row = EngineHost.Prefab("Row");
        foreach (string cell in new[] { "Place", "Name", "Time" })
        {
            var go = new GameObject(cell);
            go.transform.SetParent(row.transform);
            go.AddComponent<Text>();
        }
        var holder = new GameObject("Playfab");
        holder.SetActive(false);
        var pf = holder.AddComponent<PlayfabManager>().Set("badWordsFile", new TextAsset(BadWords())).Set("menu", menu);
        pf.rowPrefab = row;
        pf.rowsParent = rows = new GameObject("Rows").transform;
        pf.nameWindow = new GameObject("NameWindow");
        pf.leaderboardWindow = new GameObject("Board");
        pf.nameWindow.SetActive(false);
        pf.leaderboardWindow.SetActive(false);
        pf.nameInput = new GameObject("Input").AddComponent<InputField>();
        pf.badName = new GameObject("BadName").AddComponent<Text>();
        pf.badName.enabled = false;
        holder.SetActive(true);
        return pf;
    }

    // Another player (or this device, by its id) already known to the service.
    static void Player(string id, string name, int time)
    {
        // Logs in as id and creates the account; a null name leaves it nameless, listed as no
        // name, and a time of 0 posts no score.
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = id, CreateAccount = true }, null, null);
        if (name != null) PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, null, null);
        // Times are in hundredths of a second and are stored negated, so the highest-first board
        // puts the shortest run on top: 5000 shows as 0:50.00 above 7305 at 1:13.05.
        if (time > 0) PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new() { new StatisticUpdate { StatisticName = "Score", Value = -time } } }, null, null);
    }

    static Text Cell(int row, int cell) => rows.GetChild(row).GetComponentsInChildren<Text>()[cell];

    static void Click(UnityEngine.Events.UnityAction action)
    {
        var button = new GameObject("Button").AddComponent<Button>();
        button.onClick.AddListener(action);
        button.onClick.Invoke();
        EngineHost.Step();
    }

    [Fact]
    public void MenuLogsInAsksForANameAndListsTheBoard()
    {
        EngineHost.Reset();
        // Only these two accounts have scores, so the board lists two rows even after Racer's name
        // is set.
        Player("other", "Ann", 5000);
        Player("third", null, 7305);
        PlayfabManager pf = Scene(true);
        EngineHost.Step();
        Assert.True(pf.nameWindow.activeSelf);

        pf.nameInput.text = "Racer";
        Click(pf.SubmitNameButton);

        Assert.False(pf.nameWindow.activeSelf);
        Assert.True(pf.leaderboardWindow.activeSelf);
        Assert.Equal(2, rows.childCount);
        Assert.Equal(new[] { "1", "Ann", "0:50.00" }, System.Array.ConvertAll(rows.GetChild(0).GetComponentsInChildren<Text>(), t => t.text));
        Assert.Equal("no name", Cell(1, 1).text);
        Assert.Equal("1:13.05", Cell(1, 2).text);
    }

    [Fact]
    public void NameFilterAndServiceRefuseBadNames()
    {
        EngineHost.Reset();
        PlayfabManager pf = Scene(true);
        EngineHost.Step();

        // A word from the list is refused locally, which shows the message and clears the input.
        // "ab" passes the filter but is still refused, and the name window stays open with the
        // text kept.
        pf.nameInput.text = "Idiot99";
        Click(pf.SubmitNameButton);
        Assert.True(pf.badName.enabled);
        Assert.Equal("", pf.nameInput.text);

        pf.badName.enabled = false;
        pf.nameInput.text = "ab";
        Click(pf.SubmitNameButton);
        Assert.False(pf.badName.enabled || pf.leaderboardWindow.activeSelf);
        Assert.Equal("ab", pf.nameInput.text);
        Assert.True(pf.nameWindow.activeSelf);

        pf.nameInput.text = "Stu";
        Click(pf.SubmitNameButton);
        Assert.False(pf.badName.enabled || pf.nameWindow.activeSelf);
        Assert.True(pf.leaderboardWindow.activeSelf);
    }

    [Fact]
    public void FinishPostsTheRunAndListsTopTenAndAroundThePlayer()
    {
        EngineHost.Reset();
        // Eleven runs from 10.00 to 20.00 s are seeded, plus this device's unscored account named
        // Racer. The finished run of 8350, shown as 1:23.50, is the slowest, so it ranks 12th.
        for (int i = 0; i < 11; i++) Player("p" + i, "Run" + i, 1000 + i * 100);
        Player(SystemInfo.deviceUniqueIdentifier, "Racer", 0);
        Timer.finaltime = 8350;
        PlayfabManager pf = Scene(false);
        EngineHost.Step();
        Assert.False(pf.leaderboardWindow.activeSelf);

        // Login posts the run and shows the top ten, where the last row is Run9 in white.
        Click(pf.Login);
        Assert.False(pf.nameWindow.activeSelf);
        Assert.True(pf.leaderboardWindow.activeSelf);
        Assert.Equal(10, rows.childCount);
        Assert.Equal("Run9", Cell(9, 1).text);
        Assert.Equal(Color.white, Cell(9, 1).color);

        // The view around the player shows ten rows ending at the player's own place, so places 3
        // to 12 appear, with the player's row in red.
        Click(pf.GetLeaderboardAroundPlayer);
        Assert.Equal(10, rows.childCount);
        Assert.Equal("3", Cell(0, 0).text);
        Assert.Equal(new[] { "12", "Racer", "1:23.50" }, System.Array.ConvertAll(rows.GetChild(9).GetComponentsInChildren<Text>(), t => t.text));
        Assert.Equal(Color.red, Cell(9, 2).color);
    }
}
