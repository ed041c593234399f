// Stand-in only (no PUN class): the in-process game server's other clients, driven by the host and tests.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonServer
{
    // false: connecting fails with OnFailedToConnectToPhoton.
    public static bool Reachable = true;
    internal static List<Room> rooms = new List<Room>();

    static PhotonServer()
    {
        Engine.OnReset += () => { Reachable = true; rooms.Clear(); };
    }

    // Another client's room: visible in the lobby, "mode" as int, the first of its players is master.
    public static Room AddRoom(string name, int mode, int players, int maxPlayers)
    {
        Room room = new Room { name = name, MaxPlayers = maxPlayers };
        room.CustomProperties["mode"] = mode;
        for (int i = 1; i <= players; i++) room.Enter(new PhotonPlayer(false, "Remote" + i));
        rooms.Add(room);
        return room;
    }

    // A remote player joins the room we are in.
    public static PhotonPlayer Join(string playerName)
    {
        PhotonPlayer joined = PhotonNetwork.room.Enter(new PhotonPlayer(false, playerName));
        PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerConnected", joined));
        return joined;
    }

    public static void Leave(string playerName)
    {
        PhotonPlayer left = Find(playerName);
        PhotonNetwork.room.Remove(left);
        PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerDisconnected", left));
    }

    public static void SetProperty(string playerName, string key, object value)
    {
        Find(playerName).SetCustomProperties(new Hashtable { { key, value } });
    }

    // That player's RPC on the view reaches us on the next frame.
    public static void Rpc(string playerName, int viewID, string method, params object[] args)
    {
        PhotonPlayer sender = Find(playerName);
        PhotonNetwork.Post(() => PhotonView.Find(viewID).Run(method, args, sender));
    }

    static PhotonPlayer Find(string playerName)
    {
        return PhotonNetwork.room.players.Find(p => p.name == playerName);
    }
}
