// Stand-in for Unity's Social API (UnityEngine.Social): forwards every call to the Play Games
// platform, the one the game activates at start.
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => PlayGamesPlatform.Instance.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            PlayGamesPlatform.Instance.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            PlayGamesPlatform.Instance.LoadUsers(userIDs, callback);
        }
    }
}
