// Stands in for Google Play Games' BasicApi: the client configuration and leaderboard time spans.
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan { AllTime = 3 }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
