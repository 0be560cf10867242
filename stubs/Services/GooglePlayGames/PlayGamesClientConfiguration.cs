// Stand-in for the Play Games client configuration (GooglePlayGames.BasicApi): built with a
// builder and handed to the platform. Plain: carries no settings.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
