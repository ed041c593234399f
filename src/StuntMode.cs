/*
 * Scores a stunt round from the local vehicle's stunt score, easing a displayed score toward it
 * and pushing it to Photon in steps. BeginMode, or the first Update that finds a vehicle if none
 * existed yet, switches the vehicle to stunt mode and sets the control flag. Finished reverses
 * both and saves the final score. Each active Update also clears ScoreCashed every two seconds and
 * sends the in-air score and multiplier to the UI.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class StuntMode : BaseMode
{
    VehicleParent targetScript;

    float displayScore = 0;

    int photonScore;

    public float scoreTimer = 0;

    public override void BeginMode()
    {
        base.BeginMode();

        targetScript = ControlScript.Instance.newVehicle != null ? ControlScript.Instance.newVehicle.GetComponent<VehicleParent>() : null;

        displayScore = 0;
        photonScore = 0;

        if (targetScript == null)
        {
            return;
        }

        targetScript.setStuntMode(true);

        ControlScript.Instance.isStunt = true;
    }

    protected override void Update()
    {
        base.Update();

        if (!ModeActive)
            return;

        if (targetScript == null)
        {
            if(ControlScript.Instance.newVehicle != null)
            {
                targetScript = ControlScript.Instance.newVehicle.GetComponent<VehicleParent>();
                targetScript.setStuntMode(true);
                ControlScript.Instance.isStunt = true;
            }
            else
            {
                return;
            }
        }

        if (scoreTimer < 2)
            scoreTimer += Time.deltaTime;
        else
        {
            scoreTimer = 0;
            ScoreCashed = false;
        }

        if (targetScript.score != displayScore)
        {
            float diff = targetScript.score - displayScore;

            // The network score is pushed only when the score has grown by more than 100 since the
            // last push; from a pushed 250, the next push comes at 351 or more.
            if (((int)targetScript.score - photonScore) > 100)
            {
                photonScore = (int)targetScript.score;
                PhotonNetwork.player.SetScore(photonScore);
            }

            // Gaps under 1 snap, and so does any drop in score, since diff is then negative. Gaps
            // under 100 close at a flat 100 points per second. Larger gaps close at the gap's own
            // size per second, e.g. a 500 gap starts at 500/s and slows as it shrinks.
            if (diff < 1f)
            {
                displayScore = targetScript.score;
            }
            else if (diff < 100f)
            {
                diff = 100f;
                displayScore = Mathf.MoveTowards(displayScore, targetScript.score, diff * Time.deltaTime);
            }
            else
                displayScore = Mathf.MoveTowards(displayScore, targetScript.score, diff * Time.deltaTime);
        }

		MainUIControler.Instance.UpdateInAirScore(targetScript.tempScore, targetScript.tempScoreMultiplier, targetScript.tempScore == 0);

    }

    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);

        if (targetScript == null)
        {
            if (ControlScript.Instance.newVehicle != null)
            {
                targetScript = ControlScript.Instance.newVehicle.GetComponent<VehicleParent>();
            }
            return;
        }
    }

    public override void Finished(bool winsync = false)
    {
        base.Finished(winsync);

        // Pushing the exact score here means the saved value below includes points the 100-point
        // step rule had not yet sent.
        PhotonNetwork.player.SetScore((int)targetScript.score);

        ControlScript.Instance.isStunt = false;

        targetScript.setStuntMode(false);

		SaveGameHandler.instance.SetScore(Best[1], ScoreExtensions.GetScore(PhotonNetwork.player), true);
    }

    public override string GetPlayerScore()
    {
        return (int)displayScore + ": Points";
    }

    protected override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
    }
}
