// Stand-in only (no PUN class): the in-process game server's other clients, driven by the host and tests.
using System.Collections.Generic;
using System.Reflection;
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
        room.CustomProperties["curScn"] = 5; // its master plays the ClassicMap scene
        for (int i = 1; i <= players; i++) room.Enter(Client("Remote" + i));
        rooms.Add(room);
        return room;
    }

    // A client of this game joins with what CustomPropertiesHelper.GenerateHashtable publishes.
    static PhotonPlayer Client(string playerName)
    {
        PhotonPlayer p = new PhotonPlayer(false, playerName);
        p.customProperties["state"] = (byte)5; // PlayerState.Idle
        p.customProperties["pattern"] = "White";
        p.customProperties["playerLevel"] = 1;
        p.customProperties["colour"] = Vector3.zero;
        p.customProperties["paintType"] = (byte)0; // PaintType.basic
        p.customProperties["currentCar"] = 0;
        p.customProperties["zombieID"] = 0;
        return p;
    }

    // A remote player joins the room we are in.
    public static PhotonPlayer Join(string playerName)
    {
        PhotonPlayer joined = PhotonNetwork.room.Enter(Client(playerName));
        PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerConnected", joined));
        return joined;
    }

    public static void Leave(string playerName)
    {
        PhotonPlayer left = Find(playerName);
        PhotonNetwork.room.Remove(left);
        // PUN removes a leaver's networked objects.
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>())
            if (view.ownerId == left.ID) PhotonNetwork.Destroy(view.gameObject);
        PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerDisconnected", left));
    }

    // That player's client instantiates an object of its own (its car when a map loads); it appears here.
    public static GameObject Instantiate(string playerName, string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Spawn(prefabName, position, rotation, Find(playerName).ID);
    }

    public static void SetProperty(string playerName, string key, object value)
    {
        Find(playerName).SetCustomProperties(new Hashtable { { key, value } });
    }

    // The master (another client) loads a level: with automaticallySyncScene we load it too.
    public static void LoadLevel(int level)
    {
        if (PhotonNetwork.automaticallySyncScene) Application.LoadLevel(level);
    }

    // That player's RPC on the view reaches us on the next frame.
    public static void Rpc(string playerName, int viewID, string method, params object[] args)
    {
        PhotonNetwork.Post(() => PhotonView.Find(viewID).Run(method, args));
    }

    // The owner of a view sends its observed state: OnPhotonSerializeView reads it on the next frame.
    public static void Serialize(int viewID, params object[] data)
    {
        PhotonStream stream = new PhotonStream();
        foreach (object o in data) stream.SendNext(o);
        PhotonNetwork.Post(() =>
        {
            foreach (MonoBehaviour b in PhotonView.Find(viewID).GetComponents<MonoBehaviour>())
                b.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, new object[] { stream, new PhotonMessageInfo() });
        });
    }

    static PhotonPlayer Find(string playerName)
    {
        return PhotonNetwork.room.players.Find(p => p.name == playerName);
    }
}
