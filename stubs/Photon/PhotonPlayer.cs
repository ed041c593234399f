// Stands in for PUN classic's PhotonPlayer and ScoreExtensions: players with custom properties kept by the in-process server.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name;
    public readonly bool isLocal;
    public readonly Hashtable customProperties = new Hashtable();

    internal PhotonPlayer(bool isLocal, string name)
    {
        ID = -1;
        this.isLocal = isLocal;
        this.name = name;
    }

    public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.master == this; } }

    // Values keep their boxed type, null removes the key; everyone in the room hears of the change.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Hashtable changed = new Hashtable();
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            changed[pair.Key] = pair.Value;
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
        }
        if (PhotonNetwork.inRoom) PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { this, changed }));
    }
}

public static class ScoreExtensions
{
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        player.SetCustomProperties(new Hashtable { { "score", newScore } });
    }

    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        player.SetScore(player.GetScore() + scoreToAddToCurrent);
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object score = player.customProperties["score"];
        return score == null ? 0 : (int)score;
    }
}
