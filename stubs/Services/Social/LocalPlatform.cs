// Stand-in for Unity's default social platform (active before another platform is activated):
// its user cannot sign in, so reports fail and lists come back empty. Plain: logs each request.
using System;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class LocalPlatform : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser("Social", "local", "Player", false);

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " for " + board + " not reported (not signed in)");
            callback?.Invoke(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: progress " + progress + " for " + achievementID + " not reported (not signed in)");
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI (not signed in)");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI (not signed in)");
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback?.Invoke(new IUserProfile[0]);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback?.Invoke(new IScore[0]);
        }
    }
}
