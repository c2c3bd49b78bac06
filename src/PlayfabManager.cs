/*
 * Logs the device into PlayFab, submits a run time to the "Score" statistic and fills a UI list
 * with leaderboard rows. Login's callback OnSuccess decides what happens next: outside the menu it
 * first sends Timer.finaltime, then it opens the name window when the profile has no display name,
 * or opens the leaderboard window and requests the top ten. SubmitNameButton checks the typed name
 * against a word list before saving it, and a successful save also leads to the leaderboard. Both
 * leaderboard callbacks rebuild the rows under rowsParent and colour the logged-in player's row
 * red.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayfabManager : MonoBehaviour
{
    public GameObject rowPrefab;
    public Transform rowsParent;
    /// <summary>
    /// Set from the login result and compared with each leaderboard entry's PlayFabId to mark the
    /// player's own row; it stays null until a login succeeds, so no row is marked before then.
    /// </summary>
    private string loggedInPlayfabId;
    [Header("Windows")]
    public GameObject nameWindow;
    public GameObject leaderboardWindow;

    [Header("Display name window")]
    public InputField nameInput;
    public Text badName;
    /// <summary>
    /// Filled in Awake from badWordsFile with one entry per line; BadNames tests whether the
    /// lowercased input contains any entry.
    /// </summary>
    private List<string> badWords;
    [SerializeField] private TextAsset badWordsFile;
    /// <summary>
    /// Result of the last BadNames call, read by SubmitNameButton straight after it is set.
    /// </summary>
    private bool banName;

    /// <summary>
    /// When true, Start logs in by itself and OnSuccess sends no score; when false, Login must be
    /// called from elsewhere and that login then submits Timer.finaltime.
    /// </summary>
    [SerializeField] private bool menu;
   
    private void Awake()
    {
        badWords = new List<string>();
        // Entries are not lowercased here, while BadNames lowercases only the input, so a word can
        // match only if the asset stores it in lowercase.
        string[] values = badWordsFile.text.Split('\n'); // get all words seperatly
        foreach (string line in values) // add words one by one
        {
            badWords.Add(line);
        }
    }
    private void Start()
    {
        if (menu)
        {
            Login();
        }
    }
    public void Login()
    {
        // The device identifier serves as the account key, and CreateAccount makes the first login
        // on a device create the account; asking for the player profile lets OnSuccess read the
        // display name without a second request.
        var request = new LoginWithCustomIDRequest
        {
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
            {
                GetPlayerProfile = true
            }
        };

        PlayFabClientAPI.LoginWithCustomID(request, OnSuccess, OnError);
    }
    private void OnSuccess(LoginResult result)
    {
        loggedInPlayfabId = result.PlayFabId;

        Debug.Log("Successful login/account create!");

        string name = null;
        if (result.InfoResultPayload.PlayerProfile != null)
            name = result.InfoResultPayload.PlayerProfile.DisplayName;
        // Outside the menu the run's time is submitted on every login, before the name check, so
        // it is sent even while the name window is shown.
        if(!menu)
            SendLeaderboard(Timer.finaltime);
        // No display name came back, so the player is asked for one before the leaderboard opens.
        if (name == null)
        {
            nameWindow.SetActive(true);
        }
        else
        {
            Debug.Log(name);
            leaderboardWindow.SetActive(true);
            GetLeaderboard();
        }
    }
    private void OnError(PlayFabError error)
    {
        Debug.Log("Error while logging in/creating account!");
        Debug.Log(error.GenerateErrorReport());
    }
    public void SendLeaderboard(int score)
    {
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate
                {
                    // The time is stored negated because PlayFab ranks higher values first; a time
                    // of 4500, stored as -4500, then ranks above 6000, stored as -6000, and the
                    // row code negates it back for display.
                    StatisticName = "Score",
                    Value = -score
                }
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request, OnLeaderboardUpdate, OnError);
    }
    private void OnLeaderboardUpdate(UpdatePlayerStatisticsResult result)
    {
        Debug.Log("Successful leaderboard sent");
    }
    /// <summary>
    /// Requests the first ten ranks of "Score" from the top; OnLeaderboardGet draws them.
    /// </summary>
    public void GetLeaderboard()
    {
        var request = new GetLeaderboardRequest
        {
            StatisticName = "Score",
            StartPosition = 0,
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboard(request, OnLeaderboardGet, OnError);
    }
    /// <summary>
    /// Requests up to ten "Score" entries centred on the logged-in player;
    /// OnLeaderboardAroundPlayerGet draws them.
    /// </summary>
    public void GetLeaderboardAroundPlayer()
    {
        var request = new GetLeaderboardAroundPlayerRequest
        {
            StatisticName = "Score",
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnLeaderboardAroundPlayerGet, OnError);
    }

    public void SubmitNameButton()
    {
        BadNames(nameInput.text);
        // A rejected name clears the field and shows the badName message; no request is sent, so
        // the name window stays open for another try.
        if (banName)
        {
            Debug.Log("Try again!");
            badName.enabled = true;
            nameInput.text = null;
        }
        else
        {
            var request = new UpdateUserTitleDisplayNameRequest
            {
                DisplayName = nameInput.text,
            };
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnDisplayNameUpdate, OnError);
        }
        
    }
    
    private void BadNames(string input)
    {
        // Matching is by substring, so a listed word also bans any longer name that contains it.
        if (badWords.Any(x=>input.ToLower().Contains(x)) || input == null)
        {
            banName = true;
        }
        else
            banName = false;
    }

   
    private void OnDisplayNameUpdate(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Updated display name!");
        // The windows are swapped here rather than in SubmitNameButton, so the name window stays
        // open until PlayFab accepts the name.
        nameWindow.SetActive(false);
        leaderboardWindow.SetActive(true);
        GetLeaderboard();
    }
   
    private void OnLeaderboardAroundPlayerGet(GetLeaderboardAroundPlayerResult result)
    {
        // Unity's Destroy takes effect at the end of the frame, so children can be removed while
        // they are being iterated, and the old rows are gone before the new ones show.
        foreach (Transform item in rowsParent)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in result.Leaderboard)
        {
            GameObject newGo = Instantiate(rowPrefab, rowsParent);
            // Relies on the row prefab holding at least three Text components, ordered rank, name,
            // time.
            Text[] texts = newGo.GetComponentsInChildren<Text>();
            // PlayFab positions start at zero, so first place shows as 1.
            texts[0].text = (item.Position + 1).ToString();
            if (item.DisplayName == null)
                texts[1].text = "no name";
            else
                texts[1].text = item.DisplayName;

            float value = item.StatValue;
            string hundredths, seconds, minutes;
            // For the negative values SendLeaderboard stores, the remainder is zero or negative,
            // so this branch is taken and the hundredths are padded to two digits.
            if (value % 100f < 10)
            {
                hundredths = ((-value % 100f).ToString("00"));
            }
            else
                hundredths = ((-value % 100f).ToString());
            // Trace for StatValue -12305: the remainder -5 gives hundredths "05", (int)(-123.05)
            // is -123, so seconds is 123 % 60 = 3 and minutes is 123 / 60 = 2, shown as "2:3.05".
            seconds = ((-(int)(value / 100f) % 60).ToString());
            minutes = ((-(int)(value / 100f) / 60).ToString());
            texts[2].text = minutes + ":" + seconds + "." + hundredths;
            if (item.PlayFabId == loggedInPlayfabId)
            {
                texts[0].color = Color.red;
                texts[1].color = Color.red;
                texts[2].color = Color.red;
            }
            Debug.Log(item.Position.ToString() + " " + item.PlayFabId + " " + item.StatValue);
        }
    }
    /// <summary>
    /// Builds the same rows as OnLeaderboardAroundPlayerGet, fed by GetLeaderboard's top-ten
    /// request.
    /// </summary>
    private void OnLeaderboardGet(GetLeaderboardResult result)
    {
        foreach (Transform item in rowsParent)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in result.Leaderboard)
        {
            GameObject newGo = Instantiate(rowPrefab, rowsParent);
            Text[] texts = newGo.GetComponentsInChildren<Text>();
            texts[0].text = (item.Position + 1).ToString();
            if(item.DisplayName == null)
                texts[1].text = "no name";
            else
                texts[1].text = item.DisplayName;

            float value = item.StatValue;
            string hundredths, seconds, minutes;
            if (value % 100f < 10)
            {
                hundredths = ((-value % 100f).ToString("00"));
            }
            else
                hundredths = ((-value % 100f).ToString());
            seconds = ((-(int)(value / 100f) % 60).ToString());
            minutes = ((-(int)(value / 100f) / 60).ToString());
            texts[2].text = minutes + ":" + seconds + "." + hundredths;
            if (item.PlayFabId == loggedInPlayfabId)
            {
                texts[0].color = Color.red;
                texts[1].color = Color.red;
                texts[2].color = Color.red;
            }
            Debug.Log(item.Position.ToString() + " " + item.PlayFabId + " " + item.StatValue);
        }
    }
}
