// Stand-in for Google Play Games Services, which can't run here: sign-in always succeeds, and each
// leaderboard keeps the best score reported to it for as long as the platform instance lives.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        /// <summary>
        /// The configuration is ignored in this stub; the plugin applies it to the client it
        /// creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        /// <summary>
        /// Does nothing here, whereas the plugin's Activate makes this platform the active Social
        /// platform.
        /// </summary>
        public static void Activate()
        {
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            localUser.authenticated = true;
            if (DebugLogEnabled)
                Debug.Log("[Play Games] local user signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best)
                bestScores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            bestScores.TryGetValue(board, out long best);
            Debug.Log("[Play Games] leaderboard " + board + ": best score " + best);
        }
    }
}
