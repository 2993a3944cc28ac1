// Stand-in for the play-games sign-in and leaderboard plug-in (namespaces GooglePlayGames and
// GooglePlayGames.BasicApi). No service is reached: the local user signs in, scores are kept here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();

        /// <summary>
        /// Stand-in only: the best score reported per board id.
        /// </summary>
        public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return _localUser; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool tIsSuccess = _localUser.authenticated;
            if (tIsSuccess && (!bestScores.ContainsKey(board) || bestScores[board] < score)) bestScores[board] = score;
            callback(tIsSuccess);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            bestScores.TryGetValue(leaderboardId, out long tScore);
            Debug.Log("Leaderboard " + leaderboardId + " : " + tScore);
        }

        public void SignOut()
        {
            _localUser.authenticated = false;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>
        /// Stand-in only: a test's own call makes the next sign-ins fail.
        /// </summary>
        public static bool failSignIn;

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !failSignIn;
            callback(authenticated);
        }
    }
}
