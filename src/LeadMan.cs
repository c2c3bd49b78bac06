/*
 * Wraps one Steam leaderboard for the active scene. Awake picks a board name from the scene's
 * build index and starts an asynchronous lookup, and the lookup's callback stores the handle and
 * sets s_initialized. After that, UpdateScore uploads a score and GetLeaderBoardData downloads a
 * range of rows. Both reply through CallResult callbacks that run when Steam callbacks are pumped.
 * The download callback turns the entries into LeaderboardData rows and passes the list to
 * HighscoreUIMan and, if one exists, to displayPlayerPlace.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class LeadMan : MonoBehaviour
{ 
    public string _boardName;

    /// <summary>
    /// Handle filled in by OnLeaderboardFindResult; it keeps its default value until the lookup
    /// returns.
    /// </summary>
    private SteamLeaderboard_t s_currentLeaderboard;
    /// <summary>
    /// Becomes true only when the lookup neither failed nor reported the board missing, and
    /// UpdateScore refuses to upload until then.
    /// </summary>
    private bool s_initialized = false;

    /// <summary>
    /// Each request kind has its own CallResult field so that replies reach the right handler;
    /// calling Set again on the same field replaces a still-pending request with the new handle.
    /// </summary>
    private CallResult<LeaderboardFindResult_t> m_findResult   = new CallResult<LeaderboardFindResult_t>();
    private CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    private CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new CallResult<LeaderboardScoresDownloaded_t>();

    public void UpdateScore(int score)
    {
        // An upload made before the find callback has returned would have no valid handle, so it
        // is logged and dropped.
        if(!s_initialized){
            Debug.LogError("Leaderboard not initialized");
            return;
        }

        Debug.Log("Trying To Initialize");
        // KeepBest lets Steam keep the stored score when the new one is not better, and the
        // reply's m_bScoreChanged shows which happened. No extra detail ints are sent.
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboard,
            ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest,
            score, null, 0);

        m_uploadResult.Set(handle, OnLeaderboardUploadResult);
    }

    void Awake()
    {
        // The board name depends only on the scene's build index, plus PlayerHealth.rushMode for
        // index 12, which picks between two boards that share that scene.
        int currentSceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        switch (currentSceneIndex)
        {
            case 2:
                _boardName = "endlessBoard";
                break;
            case 13:
                _boardName = "arenaBoard";
                break;
            case 12:
                if (PlayerHealth.rushMode) {
                    _boardName = "rushBoard2";
                }
                else{
                    _boardName = "timeBoard2";
                }
                break;
        }
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(_boardName);
            m_findResult.Set(handle, OnLeaderboardFindResult);
    }


    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Find: Did it fail? {0}, Found: {1}, leaderboardID: {2}", failure, pCallback.m_bLeaderboardFound, pCallback.m_hSteamLeaderboard.m_SteamLeaderboard));
        s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
        // m_bLeaderboardFound is a byte flag, so any nonzero value counts as found.
        s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
    }

    private void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Upload: Did it fail? {0}, Score: {1}, HasChanged: {2}", failure, pCallback.m_nScore, pCallback.m_bScoreChanged));
    }

    public void GetLeaderBoardData(ELeaderboardDataRequest _type = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, int entries = 14)
    {
        SteamAPICall_t handle;
        // The range arguments passed to Steam differ by request type.
        switch (_type)
        {
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                // Global rows are ranks 1 through entries, so the default of 14 gives ranks 1 to
                // 14.
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard, _type, 1, entries);
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                // Around-user offsets are relative to the user's own row: with entries at 14 this
                // asks for -7 to 6, which is seven rows above the user, the user, and six below,
                // fourteen rows in all.
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard, _type, -entries / 2, entries / 2 - 1);
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard, _type, 1, entries);
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
        }

        
    }

    public struct LeaderboardData
    {
        public string username;
        public int rank;
        public int score;
        public CSteamID id;
    }

    private List<LeaderboardData> LeaderboardDataset;

    private void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Download: Did it fail? {0}, Result - {1}", failure, pCallback.m_hSteamLeaderboardEntries));
        // A fresh list is made on every download so rows from an earlier download never mix with
        // the new ones.
        LeaderboardDataset = new List<LeaderboardData>();
        Debug.Log(pCallback.m_cEntryCount);
        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            LeaderboardEntry_t leaderboardEntry;
            // Index i runs over the downloaded set, and passing null and 0 skips the per-entry
            // detail values.
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i,
                out leaderboardEntry, null, 0);
            
            LeaderboardData _playerData = new LeaderboardData();
            // The name is looked up through SteamFriends using the entry's SteamID.
            _playerData.username = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
            _playerData.rank = leaderboardEntry.m_nGlobalRank;
            _playerData.score = leaderboardEntry.m_nScore;
            _playerData.id = leaderboardEntry.m_steamIDUser;

            LeaderboardDataset.Add(_playerData);

            Debug.Log(string.Format("User: {0} - Score: {1} - Rank: {2}", _playerData.username, _playerData.score, _playerData.rank));

        }

        // HighscoreUIMan is expected to be in the scene, while displayPlayerPlace is optional and
        // is only called when found.
        HighscoreUIMan _man = FindObjectOfType<HighscoreUIMan>();
        _man.FillLeaderboard(LeaderboardDataset);
        displayPlayerPlace _place = FindObjectOfType<displayPlayerPlace>();
        if (_place != null) _place.getPlayerPlace(LeaderboardDataset);
    }
}
