// Stand-in for Unity's social platform interfaces (UnityEngine.SocialPlatforms): the shapes a
// platform, its users and its scores take. Plain: interfaces only.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
        string userID { get; }
        string leaderboardID { get; }
        string formattedValue { get; }
        DateTime date { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
    }
}
