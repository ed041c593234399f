/*
 * Sends one analytics event per finished round with the mode, the map and vehicle, and the local
 * player's place.
 */
using UnityEngine;
using MoreGamers;

// Reports each finished round to analytics.
public class AnalyticsTracker : MonoBehaviour
{
    public static AnalyticsTracker Instance;

    void Awake()
    {
        Instance = this;
    }

    public void GameModeEnded()
    {
        AchievementTriggerManager round = AchievementTriggerManager.Instance;
        // Place is one plus each strictly higher score, so ties share it: scores 10, 10, 5 put
        // both tens first.
        int position = 1;
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
            if (player.GetScore() > PhotonNetwork.player.GetScore())
                position++;
        Analytics.gua.sendEventHit("Game Mode Ended", round.CurrentMode.ToString(), round.CurrentMap + " - " + round.CurrentVehicle, position);
    }
}
