// Stands in for Google Play Games' PlayGamesPlatform: the sign-in platform behind UnityEngine.Social.
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored here.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            // Unlike the real Activate, this does not set Social.Active.
            return Instance;
        }

        public void SignOut()
        {
            Social.localUser = new UnityEngine.SocialPlatforms.Impl.LocalUser();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Engine.Output("Leaderboard shown: " + leaderboardId);
        }
    }
}
