// Stand-in for the Play Games leaderboard request options and answer (GooglePlayGames.BasicApi):
// where the list starts, whose scores, over which span, and the rows that come back.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        AllTime
    }

    public class LeaderboardScoreData
    {
        /// <summary>Rows, highest first, ranked from 1.</summary>
        public IScore[] Scores;
        /// <summary>The local user's row, or null when the user has no score on the board.</summary>
        public IScore PlayerScore;
    }
}
