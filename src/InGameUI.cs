/*
 * Sets the in-game HUD's labels and panels: solo modes write time and score directly, multiplayer
 * modes supply name, time and scores through BaseMode's getters, and messages, join notices and
 * score popups share one coroutine that blanks a label after a delay unless newer text replaced
 * it. The pause menu freezes the game through Time.timeScale.
 */
using System.Collections;
using UnityEngine;

// The in-game HUD: mode name, time, scores, messages and the pause and score menus.
public class InGameUI : MonoBehaviour
{
    public UIControler UIControl;

    [SerializeField]
    private GameObject PauseMenu;
    [SerializeField]
    private GameObject ScoreMenu;
    [SerializeField]
    private UILabel ScoreMenuPos;
    [SerializeField]
    private UILabel ScoreMenuPlayers;
    [SerializeField]
    private UILabel ScoreMenuScore;
    //Holds the top scores and the player's score
    [SerializeField]
    private GameObject ModePanel;
    [SerializeField]
    private UILabel ModeLabel;
    [SerializeField]
    private UILabel TimeLabel;
    [SerializeField]
    private UILabel TopScores;
    [SerializeField]
    private UILabel PlayerScore;
    [SerializeField]
    private GameObject GameOver;
    [SerializeField]
    private UILabel MessageLabel;
    [SerializeField]
    private UILabel JoinedLabel;
    [SerializeField]
    private UILabel ScorePopUp;
    [SerializeField]
    private UILabel FpsLabel;
    [SerializeField]
    private UILabel AirLabel;
    [SerializeField]
    private UILabel KickLabel;

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // Hiding both sub-menus first means the next Open starts with neither showing.
        PauseMenu.SetActive(false);
        ScoreMenu.SetActive(false);
        gameObject.SetActive(false);
    }

    //Escape opens the pause menu and closes it again; the game stands still while it shows
    public void OpenPauseMenu()
    {
        PauseMenu.SetActive(!PauseMenu.activeSelf);
        // A scale of 0 stops Time.deltaTime-driven updates and scaled waits, so HUD messages also
        // stay up while paused.
        Time.timeScale = PauseMenu.activeSelf ? 0 : 1;
    }

    public void OpenScoreMenu()
    {
        ScoreMenu.SetActive(!ScoreMenu.activeSelf);
        // The three labels are filled once on opening and are not refreshed while the menu stays
        // open.
        if (ScoreMenu.activeSelf)
            RandomMatchmaker.Instance.gameMode.OpenScore(ScoreMenuPos, ScoreMenuPlayers, ScoreMenuScore);
    }

    //The Menu button of the pause and score menus: out of the room and the map, back to the landing screen
    public void BackToMenu()
    {
        ControlScript.Instance.BacktoMenu();
        // Leaving happens only when in a room; the menu scene, level 1, and the landing screen
        // follow either way.
        if (PhotonNetwork.inRoom)
            PhotonNetwork.LeaveRoom();
        Application.LoadLevel(1);
        MainUIControler.Instance.GoToLanding();
    }

    public void SetUpSinglePlayerMode(SoloGameMode gameMode, string ModeName, float timeLimit, int HighScore)
    {
        ModeLabel.text = ModeName;
        // Rounding up keeps a partial second showing: 12.3 reads "Time Left: 13", and it only
        // reaches 0 once time does.
        TimeLabel.text = "Time Left: " + Mathf.CeilToInt(timeLimit);
        // -1 means the mode keeps no high score.
        TopScores.text = HighScore < 0 ? string.Empty : "Best: " + HighScore;
        PlayerScore.text = string.Empty;
        ModePanel.SetActive(true);
        GameOver.SetActive(false);
    }

    public void UpdateSoloModeUI(SoloGameMode soloGameMode, string ScoreType, float time, int Score)
    {
        TimeLabel.text = "Time Left: " + Mathf.CeilToInt(time);
        PlayerScore.text = Score + " : " + ScoreType;
    }

    public void TimeAwarded(float time)
    {
        SendUIMessage("+" + time + " seconds", 2);
    }

    //Free roam while waiting for players
    public void SetUpMulti()
    {
        ModeLabel.text = "Free Roam";
        TimeLabel.text = string.Empty;
        ModePanel.SetActive(false);
        GameOver.SetActive(false);
    }

    public void SetUpMultiGameMode(BaseMode gameMode, bool inCountDown, int countDown)
    {
        ModeLabel.text = gameMode.ModeName;
        // During the count down the mode panel hides and the label reads, e.g., "Starting in 3".
        TimeLabel.text = inCountDown ? "Starting in " + countDown : gameMode.GetTime();
        ModePanel.SetActive(!inCountDown);
        GameOver.SetActive(false);
    }

    public void StartMultiModeUI()
    {
        ModePanel.SetActive(true);
    }

    //time is the mode's timer, or the count down to the next mode while the mode is not active
    public void UpdateMultiModeUI(BaseMode gameMode, float time)
    {
        ModeLabel.text = gameMode.ModeName;
        // An inactive mode shows the count down rounded up, so 2.1 seconds read "Starting in 3".
        TimeLabel.text = gameMode.ModeActive ? gameMode.GetTime() : "Starting in " + Mathf.CeilToInt(time);
        TopScores.text = gameMode.GetTopScores();
        PlayerScore.text = gameMode.GetPlayerScore();
    }

    public void ShowGameOver()
    {
        GameOver.SetActive(true);
    }

    public void playScorePopUp(Transform positon, int score, Color col, float yadjust)
    {
        // The number gets a leading plus, e.g. 25 shows "+25" for one second.
        playScorePopUp(positon, "+" + score, col, yadjust);
    }

    public void playScorePopUp(Transform positon, string score, Color col, float yadjust)
    {
        ScorePopUp.color = col;
        // One shared label is moved to the target's world position raised by yadjust, so a new
        // popup replaces any still showing.
        ScorePopUp.transform.position = positon.position + new Vector3(0, yadjust, 0);
        StartCoroutine(ShowFor(ScorePopUp, score, 1));
    }

    public void SendUIMessage(string Message, float displaytime)
    {
        StartCoroutine(ShowFor(MessageLabel, Message, displaytime));
    }

    public void PlayPlayerJoined(string playerName, bool joined, int time)
    {
        StartCoroutine(ShowFor(JoinedLabel, playerName + (joined ? " joined" : " left"), time));
    }

    //A newer text on the same label is left alone
    IEnumerator ShowFor(UILabel label, string text, float seconds)
    {
        label.text = text;
        yield return new WaitForSeconds(seconds);
        // Example: message A for 2 s, then B after 1 s; at 2 s A's wait ends but the label holds
        // B, so only B's own wait clears it at 3 s. Showing the same text twice lets the first
        // wait clear it early.
        if (label.text == text)
            label.text = string.Empty;
    }

    public void UpdateFps(int fps)
    {
        FpsLabel.text = fps + " FPS";
    }

    public void UpdateAirTimer(float airTime, bool Crashed, int Combo, AirPhase CurrentPhase)
    {
        // Air time shows one decimal, e.g. 2.36 with a combo of 3 reads "Air: 2.4s x3".
        AirLabel.text = Crashed ? "Crashed!" : "Air: " + airTime.ToString("0.0") + "s x" + Combo;
    }

    public void UpdateInAirScore(float tempScore, float Multiplier, bool Crashed)
    {
        // A crash clears the label; otherwise the score is rounded to a whole number, e.g. 12.7 at
        // multiplier 2 reads "13 x2".
        AirLabel.text = Crashed ? string.Empty : Mathf.RoundToInt(tempScore) + " x" + Multiplier;
    }

    public void UpdateKickTimmer(int countdownTimer)
    {
        // Zero or a negative count clears the label.
        KickLabel.text = countdownTimer > 0 ? "Inactive: kicked in " + countdownTimer : string.Empty;
    }
}
