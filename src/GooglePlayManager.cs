/*
 * Signs the player in to Google Play Games and shows the result in a login label and avatar.
 * Achievements, scores and leaderboards are reported through Unity's Social API. Start activates
 * the platform and reflects whether the user is already signed in. LoginGooglePlay starts sign-in,
 * and LoginCallback records the player name on success. Most entry points return early on the
 * Amazon build, and the reporting calls also require an authenticated user.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;

public class GooglePlayManager : MonoBehaviour
{
    [SerializeField]
    public UILabel _loginText;
    [SerializeField]
    public UITexture _avatar;
    [SerializeField]
    public UISprite _Sprite;
    public static void StartGooglePlay()
    {
        // The configuration must go to InitializeInstance before Activate, which makes Play Games
        // the platform behind Social.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        // Amazon builds have no Play Games, so the panel is hidden and the login, achievement,
        // score and leaderboard calls return early.
        if (ControlScript.Instance.amazonVersion)
        {
            _loginText.enabled = false;
            _avatar.enabled = false;
            _Sprite.enabled = false;
            gameObject.SetActive(false);
            return;
        }
        StartGooglePlay();
        if (!Social.localUser.authenticated)
        {
            _loginText.text = "Login to Google Play to access cloud storage, achievements and Leaderboards.";
        }
        else
        {
            _loginText.text = "Logged in as " + Social.localUser.userName;
            _avatar.mainTexture = Social.localUser.image;
        }
    }

    public void LoginGooglePlay()
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }


        if (!Social.localUser.authenticated)
        {
            try
            {
                // The result arrives later in LoginCallback; if Authenticate throws, the label
                // shows an error instead.
                Social.localUser.Authenticate((bool success) => LoginCallback(success));
                _loginText.text = "Logging In";
            }
            catch (System.Exception)
            {
                _loginText.text = "Error logging into GooglePlay.\nPlease try again later";
            }
        }
        else
        {
            _loginText.text = "Logged in as " + Social.localUser.userName;
            _avatar.mainTexture = Social.localUser.image;
            // When already signed in, the label is refreshed and the Google panel opens instead of
            // a new sign-in.
            MainUIControler.Instance.OpenGoogle();
        }
    }

    private void LoginCallback(bool success)
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }
        // On failure nothing changes, so the label keeps reading Logging In.
        if (success)
        {
            _loginText.text = "Logged in as " + Social.localUser.userName;
            _avatar.mainTexture = Social.localUser.image;
            SaveGameHandler.instance.SetPlayerName(Social.localUser.userName);
            PlayerLevel.Instance.RefreshMenu();
        }
    }

    public static void GiveAchievement(string ID)
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }
        if (Social.localUser.authenticated)
        {
            // Progress 100 marks the achievement fully unlocked; the null callback ignores the
            // outcome.
            Social.ReportProgress(ID, 100, null);
        }
    }

    public static void UploadScore(string ID, int score)
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, ID, null);
        }
    }

    public void ShowLeaderboard(string ID)
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(ID);
        }
    }

    public static void OpenLeaderBoard(string leaderboardID)
    {
        // Unlike ShowLeaderboard, this checks neither the Amazon flag nor sign-in.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    public static void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
        // The sign-out happens regardless; the label and avatar are reset only when a manager is
        // found among the loaded objects.
        GooglePlayManager manager = GameObject.FindObjectOfType<GooglePlayManager>();
        if (manager != null)
        {
            manager._loginText.text = "Login to Google Play to access cloud storage, achievements and Leaderboards.";
            manager._avatar.mainTexture = null;
        }
    }

    public void GetHighScores(string leaderboardID, int rows = 15, LeaderboardTimeSpan timeSpan = LeaderboardTimeSpan.AllTime)
    {
        if (ControlScript.Instance.amazonVersion)
        {
            return;
        }
    }
}
