// Stand-in for the Play Games social platform (GooglePlayGames): its local user "Player" signs in;
// the user's best score per board is kept in memory for this process and the lists answer from
// it; achievement progress and the UIs only log.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private readonly LocalUser user = new LocalUser("g0001", "Player");
        private readonly Dictionary<string, Score> best = new Dictionary<string, Score>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGames: initialized");
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGames: activated as the social platform");
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // A higher score always counts as better here, whereas a Play Games board can be set
            // so that lower scores win.
            if (!best.TryGetValue(board, out Score kept) || score > kept.value)
            {
                best[board] = new Score(score, user.id, 1);
            }
            Debug.Log("PlayGames: score " + score + " reported for " + board);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGames: progress " + progress + " reported for " + achievementID);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames: achievements UI");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGames: leaderboard UI for " + leaderboardId);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());
        }

        /// <summary>
        /// start, rowCount, collection and timeSpan are ignored, and the only row is the local
        /// user's best, unlike Play Games, which pages through the players on the board.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            best.TryGetValue(leaderboardId, out Score score);
            Debug.Log("PlayGames: " + (score == null ? 0 : 1) + " scores loaded for " + leaderboardId);
            LeaderboardScoreData data = new LeaderboardScoreData();
            data.Scores = score == null ? new IScore[0] : new IScore[] { score };
            data.PlayerScore = score;
            callback(data);
        }
    }
}
