// Stand-in for the Play Games social platform (GooglePlayGames): its local user "Player" signs in;
// scores (best per board and user) and achievement progress are kept in memory for this process
// and the lists answer from them; the UIs only log.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser("PlayGames", "g0001", "Player", true);
        private readonly Dictionary<string, Dictionary<string, Score>> boards = new Dictionary<string, Dictionary<string, Score>>();
        private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGames: initialized");
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGames: activated as the social platform");
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("PlayGames: score " + score + " for " + board + " refused (not signed in)");
                callback?.Invoke(false);
                return;
            }
            if (!boards.TryGetValue(board, out Dictionary<string, Score> scores))
            {
                scores = new Dictionary<string, Score>();
                boards[board] = scores;
            }
            if (!scores.TryGetValue(user.id, out Score best) || score > best.value)
            {
                scores[user.id] = new Score(board, score, user.id, DateTime.Now, 0);
            }
            Debug.Log("PlayGames: score " + score + " reported for " + board);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("PlayGames: progress for " + achievementID + " refused (not signed in)");
                callback?.Invoke(false);
                return;
            }
            achievements.TryGetValue(achievementID, out double kept);
            achievements[achievementID] = Math.Max(kept, progress);
            Debug.Log("PlayGames: progress " + progress + " reported for " + achievementID);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames: achievements UI (" + achievements.Count + " with progress)");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGames: leaderboards UI");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGames: leaderboard UI for " + leaderboardId);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            IUserProfile[] profiles = userIDs.Where(id => id == user.id).Select(id => (IUserProfile)new UserProfile(user.id, user.userName)).ToArray();
            callback?.Invoke(profiles);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback?.Invoke(RankedScores(leaderboardID));
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            IScore[] ranked = user.authenticated ? RankedScores(leaderboardId) : new IScore[0];
            Debug.Log("PlayGames: " + ranked.Length + " scores loaded for " + leaderboardId);
            LeaderboardScoreData data = new LeaderboardScoreData();
            data.Id = leaderboardId;
            data.Valid = user.authenticated;
            data.Scores = ranked.Take(rowCount).ToArray();
            data.PlayerScore = ranked.FirstOrDefault(s => s.userID == user.id);
            callback?.Invoke(data);
        }

        private IScore[] RankedScores(string board)
        {
            if (!boards.TryGetValue(board, out Dictionary<string, Score> scores))
            {
                return new IScore[0];
            }
            return scores.Values.OrderByDescending(s => s.value)
                .Select((s, i) => (IScore)new Score(board, s.value, s.userID, s.date, i + 1))
                .ToArray();
        }
    }
}
