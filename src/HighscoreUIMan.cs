/*
 * Builds leaderboard rows in the UI. The buttons ask LeadMan for ten entries of one request type.
 * `FillLeaderboard` takes a list of entries, destroys the rows from earlier fills and instantiates
 * one prefab row per entry. Each row's rank, name and score text are set, and its colour marks the
 * first place and the local Steam user. Score formatting depends on `lManager._boardName`, which
 * `GetPlayerPosition` also changes.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;

public class HighscoreUIMan : MonoBehaviour
{
    [SerializeField] Transform holder;
    [SerializeField] GameObject highscorePrefab;
    [SerializeField] LeadMan lManager;

    public void BtnBeginFillLeaderboardLocal()
    {
        // These three buttons look LeadMan up at click time, while the other methods use the
        // serialized `lManager`.
        FindObjectOfType<LeadMan>().GetLeaderBoardData(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 10);
    }
    public void BtnBeginFillLeaderboardGlobal()
    {
        FindObjectOfType<LeadMan>().GetLeaderBoardData(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 10);
    }
    public void BtnBeginFillLeaderboardFriends()
    {
        FindObjectOfType<LeadMan>().GetLeaderBoardData(ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 10);
    }

    List<GameObject> highscorePrefabs = new List<GameObject>();
    public void FillLeaderboard(List<LeadMan.LeaderboardData> lDataset)
    {
        Debug.Log("filling leaderboard");

        // Old rows are destroyed before the new ones are added, so repeated fills do not stack
        // rows.
        foreach (var go in highscorePrefabs)
        {
            Destroy(go);
        }

        foreach (var lData in lDataset)
        {
            GameObject gObject = Instantiate(highscorePrefab, holder);
            highscorePrefabs.Add(gObject);
            FillHighscorePrefab(gObject, lData);
        }
    }

    void FillHighscorePrefab(GameObject _prefab, LeadMan.LeaderboardData _lData)
    {
       
        if (_lData.rank == 1){
            _prefab.transform.Find("username").GetComponent<TextMeshProUGUI>().color = Color.yellow;
            _prefab.transform.Find("rank").GetComponent<TextMeshProUGUI>().color = Color.yellow;
            _prefab.transform.Find("score").GetComponent<TextMeshProUGUI>().color = Color.yellow;
        }
        // This check runs after the rank-1 check, so if the local user is first, that row ends up
        // red rather than yellow.
        if(SteamUser.GetSteamID() == _lData.id){
            _prefab.transform.Find("username").GetComponent<TextMeshProUGUI>().color = Color.red;
            _prefab.transform.Find("rank").GetComponent<TextMeshProUGUI>().color = Color.red;
            _prefab.transform.Find("score").GetComponent<TextMeshProUGUI>().color = Color.red;
        }

        _prefab.transform.Find("username").GetComponent<TextMeshProUGUI>().text = _lData.username;
        // Time boards store the score as hundredths of a second. For example, 12345 gives ms 45,
        // seconds 123 % 60 = 3 and minutes 123 / 60 = 2, which is shown as "02:03.45".
        if(lManager._boardName == "timeBoard" || lManager._boardName == "rushBoard" || lManager._boardName == "rushBoard2" || lManager._boardName == "timeBoard2" )
        {
            float floatScore = _lData.score;
            string ms100;
            // Pads the hundredths to two digits, so 5 becomes "05" rather than "5".
            if (floatScore % 100 < 10)
            {
                ms100 = (floatScore % 100).ToString("00");
            }
            else
            {
                ms100 = (floatScore % 100).ToString();
            }
            string seconds = ((int)(floatScore / 100) % 60).ToString("00");
            string minutes = ((int)(floatScore / 100) / 60).ToString("00");            
            string myTime = minutes + ":" + seconds + "." + ms100;
            

            _prefab.transform.Find("score").GetComponent<TextMeshProUGUI>().text = myTime;
            
        }
        else if(lManager._boardName == "endlessBoard" || lManager._boardName == "arenaBoard")
        {
             _prefab.transform.Find("score").GetComponent<TextMeshProUGUI>().text = _lData.score.ToString();
        }
      
        _prefab.transform.Find("rank").GetComponent<TextMeshProUGUI>().text = _lData.rank.ToString();
    }

    public void GetPlayerPosition(string board)
    {
        // Sets the board name before the request, which also decides how later rows format their
        // score.
        lManager._boardName = board;
        lManager.GetLeaderBoardData(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 2);
    }
}
