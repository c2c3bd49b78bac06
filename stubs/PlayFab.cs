// Stand-in for the PlayFab client SDK (PlayFabClientAPI and its client models): the game's server
// kept in memory; each call answers through its callback before it returns.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// Has only a message and the endpoint, while the SDK's PlayFabError also carries an error
    /// code, an HTTP status and error details.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage;
        internal string ApiEndpoint;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        private sealed class Account
        {
            public string CustomId;
            public string PlayFabId;
            public string DisplayName;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private static readonly List<Account> s_accounts = new List<Account>();
        private static Account s_player;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Account account = s_accounts.Find(a => a.CustomId == request.CustomId);
            if (account == null)
            {
                if (!request.CreateAccount)
                {
                    Fail(errorCallback, "LoginWithCustomID", "No account has this custom id and CreateAccount is not set");
                    return;
                }
                // New ids are the account count as 16 hex digits, so the first account gets
                // 0000000000000001; the service assigns its own ids instead.
                account = new Account { CustomId = request.CustomId, PlayFabId = (s_accounts.Count + 1).ToString("X16") };
                s_accounts.Add(account);
            }
            s_player = account;

            LoginResult result = new LoginResult { PlayFabId = account.PlayFabId, InfoResultPayload = new GetPlayerCombinedInfoResultPayload() };
            if (request.InfoRequestParameters != null && request.InfoRequestParameters.GetPlayerProfile)
            {
                result.InfoResultPayload.PlayerProfile = new PlayerProfileModel { DisplayName = account.DisplayName };
            }
            resultCallback?.Invoke(result);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdatePlayerStatistics"))
            {
                return;
            }
            foreach (StatisticUpdate update in request.Statistics)
            {
                // Every update overwrites the stored value here, while the service combines it by
                // the statistic's aggregation method, such as keeping the maximum.
                s_player.Statistics[update.StatisticName] = update.Value;
            }
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetLeaderboard"))
            {
                return;
            }
            List<PlayerLeaderboardEntry> board = Ranked(request.StatisticName);
            // MaxResultsCount is used as given, so 0 returns no entries and there is no cap,
            // whereas the service applies a default and an upper limit.
            resultCallback?.Invoke(new GetLeaderboardResult
            {
                Leaderboard = board.Skip(request.StartPosition).Take(request.MaxResultsCount).ToList(),
            });
        }

        // A player without the statistic counts as below the last entry.
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetLeaderboardAroundPlayer"))
            {
                return;
            }
            List<PlayerLeaderboardEntry> board = Ranked(request.StatisticName);
            int position = board.FindIndex(e => e.PlayFabId == s_player.PlayFabId);
            if (position < 0)
            {
                position = board.Count;
            }
            int start = Math.Max(0, Math.Min(position - request.MaxResultsCount / 2, board.Count - request.MaxResultsCount));
            resultCallback?.Invoke(new GetLeaderboardAroundPlayerResult
            {
                Leaderboard = board.Skip(start).Take(request.MaxResultsCount).ToList(),
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdateUserTitleDisplayName"))
            {
                return;
            }
            string name = request.DisplayName;
            // Only the length is checked; the service also rejects a display name that another
            // player of the title already uses.
            if (name == null || name.Length < 3 || name.Length > 25)
            {
                Fail(errorCallback, "UpdateUserTitleDisplayName", "DisplayName must be 3 to 25 characters long");
                return;
            }
            s_player.DisplayName = name;
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = name });
        }

        private static List<PlayerLeaderboardEntry> Ranked(string statisticName)
        {
            return s_accounts
                .Where(a => a.Statistics.ContainsKey(statisticName))
                .OrderByDescending(a => a.Statistics[statisticName])
                .Select((a, i) => new PlayerLeaderboardEntry
                {
                    Position = i,
                    StatValue = a.Statistics[statisticName],
                    DisplayName = a.DisplayName,
                    PlayFabId = a.PlayFabId,
                })
                .ToList();
        }

        private static bool LoggedIn(Action<PlayFabError> errorCallback, string api)
        {
            if (s_player == null)
            {
                Fail(errorCallback, api, "The player must be logged in first");
                return false;
            }
            return true;
        }

        private static void Fail(Action<PlayFabError> errorCallback, string api, string message)
        {
            errorCallback?.Invoke(new PlayFabError { ApiEndpoint = "/Client/" + api, ErrorMessage = message });
        }

        internal static void ResetState()
        {
            s_accounts.Clear();
            s_player = null;
        }
    }
}

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class PlayerLeaderboardEntry
    {
        public int Position;
        public int StatValue;
        public string DisplayName;
        public string PlayFabId;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }
}
