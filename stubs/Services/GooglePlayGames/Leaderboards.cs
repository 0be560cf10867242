// Stand-in for the Play Games leaderboard request options and answer (GooglePlayGames.BasicApi):
// where the list starts, whose scores, over which span, and the rows that come back.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public class LeaderboardScoreData
    {
        public string Id;
        public bool Valid;
        /// <summary>Rows, highest first, ranked from 1.</summary>
        public IScore[] Scores;
        /// <summary>The local user's row, or null when the user has no score on the board.</summary>
        public IScore PlayerScore;
    }
}
