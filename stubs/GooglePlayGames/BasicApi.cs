// Stands in for Google Play Games' BasicApi: the client configuration and leaderboard time spans.
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan { AllTime = 3 }

    public struct PlayGamesClientConfiguration
    {
        bool savedGames;

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { savedGames = savedGames };
            }
        }
    }
}
