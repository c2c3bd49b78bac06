// Stand-in for the Steam client (Steamworks API and its SteamManager): one local user, achievements
// and leaderboards kept in memory; call results are delivered on SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        // Always true here; the real SteamManager reports whether SteamAPI.Init succeeded, which
        // fails when the Steam client is not running.
        get { return true; }
    }

    /// <summary>
    /// Keeps every instance across scenes and starts nothing; the real SteamManager destroys a
    /// second instance and initialises the Steam API in Awake.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        Steamworks.SteamAPI.RunCallbacks();
    }
}

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public static bool operator ==(CSteamID a, CSteamID b)
        {
            return a.m_SteamID == b.m_SteamID;
        }

        public static bool operator !=(CSteamID a, CSteamID b)
        {
            return a.m_SteamID != b.m_SteamID;
        }

        public override bool Equals(object other)
        {
            return other is CSteamID id && id.m_SteamID == m_SteamID;
        }

        public override int GetHashCode()
        {
            return m_SteamID.GetHashCode();
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong value)
        {
            m_SteamLeaderboard = value;
        }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;

        public SteamLeaderboardEntries_t(ulong value)
        {
            m_SteamLeaderboardEntries = value;
        }
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public static class SteamAPI
    {
        private static ulong s_lastCall;
        private static readonly Dictionary<ulong, object> s_results = new Dictionary<ulong, object>();
        private static readonly SortedDictionary<ulong, Action<object>> s_waiting = new SortedDictionary<ulong, Action<object>>();

        /// <summary>
        /// Results are ready as soon as a call is made and go out to awaiting CallResults in order
        /// of call handle; in Steam a result arrives only after the server answers, often frames
        /// later.
        /// </summary>
        public static void RunCallbacks()
        {
            foreach (ulong call in s_waiting.Keys.ToList())
            {
                if (s_waiting.TryGetValue(call, out Action<object> deliver) && s_results.Remove(call, out object result))
                {
                    s_waiting.Remove(call);
                    deliver(result);
                }
            }
        }

        internal static SteamAPICall_t Complete(object result)
        {
            s_lastCall++;
            s_results[s_lastCall] = result;
            return new SteamAPICall_t(s_lastCall);
        }

        internal static void Await(ulong call, Action<object> deliver)
        {
            s_waiting[call] = deliver;
        }

        internal static void Forget(ulong call)
        {
            s_waiting.Remove(call);
        }

        internal static void ResetState()
        {
            s_lastCall = 0;
            s_results.Clear();
            s_waiting.Clear();
        }
    }

    // Holds one pending call; Set on a new call drops the one it was waiting for.
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate m_Func;
        private ulong m_hAPICall;

        public CallResult(APIDispatchDelegate func = null)
        {
            m_Func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                m_Func = func;
            }
            SteamAPI.Forget(m_hAPICall);
            m_hAPICall = hAPICall.m_SteamAPICall;
            if (m_hAPICall != 0)
            {
                SteamAPI.Await(m_hAPICall, Deliver);
            }
        }

        private void Deliver(object result)
        {
            m_hAPICall = 0;
            // bIOFailure is always false here; Steam sets it when the call could not complete.
            m_Func?.Invoke((T)result, false);
        }
    }

    public static class SteamUser
    {
        internal static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);

        public static CSteamID GetSteamID()
        {
            // Always one fixed ID here rather than the signed-in account's.
            return LocalUser;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            // Returns the operating system's user name, where Steam returns the account's persona
            // name.
            return Environment.UserName;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend == SteamUser.LocalUser ? Environment.UserName : "[unknown]";
        }
    }

    public static class SteamUserStats
    {
        private sealed class Entry
        {
            public CSteamID User;
            public int Score;
            public int[] Details;
        }

        private sealed class Board
        {
            public string Name;
            public bool HighestFirst;
            public List<Entry> Entries = new List<Entry>();
        }

        // Boards are set up on the Steam side; the game ranks its loop and wave counts highest first
        // and its run times (timeBoard2, rushBoard2, and any other board it finds) lowest first.
        private static readonly string[] s_highestFirstBoards = { "endlessBoard", "arenaBoard" };

        private static readonly List<Board> s_boards = new List<Board>();
        private static readonly List<(LeaderboardEntry_t entry, int[] details)[]> s_downloads = new List<(LeaderboardEntry_t, int[])[]>();
        private static readonly HashSet<string> s_achievements = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            // Any name is accepted and true returned; Steam returns false for an unknown
            // achievement name or before the user's stats have been received.
            s_achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_achievements.Contains(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            // Does nothing and always succeeds here; in Steam it sends changed stats and
            // achievements to the server.
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            LeaderboardFindResult_t found = new LeaderboardFindResult_t();
            if (!string.IsNullOrEmpty(pchLeaderboardName))
            {
                int index = s_boards.FindIndex(b => b.Name == pchLeaderboardName);
                if (index < 0)
                {
                    // Any non-empty name makes a board here; Steam reports m_bLeaderboardFound 0
                    // for a name with no board, which only FindOrCreateLeaderboard would create.
                    s_boards.Add(new Board { Name = pchLeaderboardName, HighestFirst = s_highestFirstBoards.Contains(pchLeaderboardName) });
                    index = s_boards.Count - 1;
                }
                found.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1);
                found.m_bLeaderboardFound = 1;
            }
            return SteamAPI.Complete(found);
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            Board board = GetBoard(hSteamLeaderboard);
            if (board == null)
            {
                return new SteamAPICall_t(0);
            }

            Entry entry = board.Entries.Find(e => e.User == SteamUser.LocalUser);
            int previousRank = board.Entries.IndexOf(entry) + 1;
            bool better = entry == null || (board.HighestFirst ? nScore > entry.Score : nScore < entry.Score);
            if (better)
            {
                if (entry == null)
                {
                    entry = new Entry { User = SteamUser.LocalUser };
                    board.Entries.Add(entry);
                }
                entry.Score = nScore;
                // Details are kept in full here; Steam stores at most 64 per entry.
                entry.Details = pScoreDetails == null ? new int[0] : pScoreDetails.Take(cScoreDetailsCount).ToArray();
                board.Entries = board.HighestFirst
                    ? board.Entries.OrderByDescending(e => e.Score).ToList()
                    : board.Entries.OrderBy(e => e.Score).ToList();
            }

            return SteamAPI.Complete(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1,
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_nScore = nScore,
                m_bScoreChanged = (byte)(better ? 1 : 0),
                m_nGlobalRankNew = board.Entries.IndexOf(entry) + 1,
                m_nGlobalRankPrevious = previousRank,
            });
        }

        // Global: ranks nRangeStart..nRangeEnd (from 1). Around the user: those offsets from the
        // user's rank. Friends: the local user only. Nothing around or for a user not on the board.
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Board board = GetBoard(hSteamLeaderboard);
            if (board == null)
            {
                return new SteamAPICall_t(0);
            }

            int userRank = board.Entries.FindIndex(e => e.User == SteamUser.LocalUser) + 1;
            int first = nRangeStart;
            int last = nRangeEnd;
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
            {
                first = userRank + nRangeStart;
                last = userRank + nRangeEnd;
            }
            else if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
            {
                first = userRank;
                last = userRank;
            }
            if (userRank == 0 && eLeaderboardDataRequest != ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
            {
                last = 0;
            }

            var rows = new List<(LeaderboardEntry_t, int[])>();
            for (int rank = Math.Max(first, 1); rank <= Math.Min(last, board.Entries.Count); rank++)
            {
                Entry entry = board.Entries[rank - 1];
                rows.Add((new LeaderboardEntry_t
                {
                    m_steamIDUser = entry.User,
                    m_nGlobalRank = rank,
                    m_nScore = entry.Score,
                    m_cDetails = entry.Details.Length,
                }, entry.Details));
            }
            // Downloads stay readable for the whole session here, whereas Steam's entries handle
            // is meant to be read inside the download's call result.
            s_downloads.Add(rows.ToArray());

            return SteamAPI.Complete(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)s_downloads.Count),
                m_cEntryCount = rows.Count,
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = new LeaderboardEntry_t();
            ulong handle = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (handle == 0 || handle > (ulong)s_downloads.Count)
            {
                return false;
            }
            var rows = s_downloads[(int)handle - 1];
            if (index < 0 || index >= rows.Length)
            {
                return false;
            }
            pLeaderboardEntry = rows[index].entry;
            if (pDetails != null)
            {
                Array.Copy(rows[index].details, pDetails, Math.Min(Math.Min(cDetailsMax, pDetails.Length), rows[index].details.Length));
            }
            return true;
        }

        private static Board GetBoard(SteamLeaderboard_t handle)
        {
            ulong index = handle.m_SteamLeaderboard;
            return index == 0 || index > (ulong)s_boards.Count ? null : s_boards[(int)index - 1];
        }

        internal static void ResetState()
        {
            s_boards.Clear();
            s_downloads.Clear();
            s_achievements.Clear();
        }
    }
}
