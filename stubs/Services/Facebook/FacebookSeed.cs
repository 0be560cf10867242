// Stand-in data for the Facebook SDK (Facebook.Unity): the one local account and its friends.
// The game server stand-in uses the same ids (account fb1000, playing friend fb1001).
namespace Facebook.Unity
{
    internal static class FacebookSeed
    {
        public static readonly string[] Account = { "fb1000", "Local Player" };

        /// <summary>Friends (id, name); fb1001 plays the game.</summary>
        public static readonly string[][] Friends =
        {
            new[] { "fb1001", "Amy Friend" },
            new[] { "fb1002", "Ben Friend" },
            new[] { "fb1003", "Cat Friend" }
        };

        /// <summary>Friends not playing, who can be invited.</summary>
        public static readonly string[][] InvitableFriends =
        {
            new[] { "fb2001", "Dan Friend" },
            new[] { "fb2002", "Eve Friend" },
            new[] { "fb2003", "Fay Friend" }
        };
    }
}
