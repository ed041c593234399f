/*
 * Fills the end-of-round screen in two ways. Solo rounds show a title and final text with the
 * score columns blanked. Multiplayer rounds keep the mode, so Refresh can redraw positions,
 * players and scores from it. UpdateTimer is fed the seconds left until the next round.
 */
using UnityEngine;

public class ResultsScreen : MenuPanel
{
    [SerializeField]
    private UILabel Title;
    [SerializeField]
    private UILabel Body;
    [SerializeField]
    private UILabel TimerLabel;
    [SerializeField]
    private GameObject ScoreButton;
    [SerializeField]
    private UILabel PosLable;
    [SerializeField]
    private UILabel PlayersLable;
    [SerializeField]
    private UILabel ScoreLable;

    private BaseMode Mode;

    public void FinishSoloMode(SoloGameMode soloGameMode, string ModeName, string finaltext, bool showScoreButton)
    {
        Title.text = ModeName;
        Body.text = finaltext;
        TimerLabel.text = string.Empty;
        // Clears columns a previous multiplayer round may have filled.
        PosLable.text = PlayersLable.text = ScoreLable.text = string.Empty;
        ScoreButton.SetActive(showScoreButton);
        gameObject.SetActive(true);
    }

    // In infection mode postiion carries the winning side (below 0: the zombies) and coins the flat
    // bonus, as ResultsManager passes them.
    public void OpenMultiPlayerResultsScreen(BaseMode gameMode, int postiion, int coins, int Bonus, PlayerState playerState)
    {
        Mode = gameMode;
        Title.text = gameMode.ModeName;
        string result = "Position: " + postiion;
        // Infection mode replaces the position line with the winning side and the player's state.
        if (gameMode.ThisMode == ModeType.InfectionMode)
            result = (postiion < 0 ? "Zombies Win!" : "Survivors Win!") + "\nYou: " + playerState;
        Body.text = result + "\nCoins: " + coins + "\nBonus: " + Bonus;
        ScoreButton.SetActive(false);
        Refresh();
        gameObject.SetActive(true);
    }

    public void Refresh()
    {
        Mode.OpenScore(PosLable, PlayersLable, ScoreLable);
    }

    public void UpdateTimer(float resultsTimer)
    {
        // Rounded up, so 2.1 seconds reads as 3 and the label shows 0 only when the timer reaches
        // 0.
        TimerLabel.text = "Next round in " + Mathf.CeilToInt(resultsTimer);
    }
}
