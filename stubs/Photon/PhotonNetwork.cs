// Stands in for PUN classic's PhotonNetwork and PhotonHandler: a client of the in-process game server (PhotonServer).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Disconnected }

public enum CloudRegionCode { eu, none }

public static class PhotonNetwork
{
    public static string gameVersion;
    public static bool automaticallySyncScene;
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static ClientState connectionStateDetailed { get; private set; }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; }
    static PhotonHandler handler;
    static List<Action> queue;
    static List<GameObject> networked;
    static int lastViewID;

    static PhotonNetwork()
    {
        Engine.OnReset += Reset;
        Reset();
    }

    static void Reset()
    {
        gameVersion = null;
        automaticallySyncScene = connected = insideLobby = false;
        connectionStateDetailed = ClientState.PeerCreated;
        room = null;
        player = new PhotonPlayer(true, "");
        handler = null;
        queue = new List<Action>();
        networked = new List<GameObject>();
        lastViewID = 1000;
    }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    public static bool inRoom { get { return room != null; } }

    // The server's clock in seconds; here every client shares the engine's.
    public static double time { get { return Time.time; } }

    public static bool isMasterClient { get { return player.isMasterClient; } }

    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }

    public static int countOfPlayers { get { return PhotonServer.rooms.Sum(r => r.PlayerCount) + (connected && room == null ? 1 : 0); } }

    public static RoomInfo[] GetRoomList()
    {
        return PhotonServer.rooms.ToArray();
    }

    // The server answers on the next frame, so a round trip takes one frame.
    public static int GetPing()
    {
        return (int)(Engine.FrameTime * 1000);
    }

    public static bool ConnectUsingSettings(string version)
    {
        if (connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected) return false;
        gameVersion = version;
        if (!handler)
        {
            GameObject go = new GameObject("PhotonMono");
            // It updates first, so what is asked during a frame is answered in the next.
            Engine.objects.Remove(go);
            Engine.objects.Insert(0, go);
            Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        Post(() =>
        {
            if (!PhotonServer.Reachable)
            {
                connectionStateDetailed = ClientState.Disconnected;
                Engine.Broadcast("OnFailedToConnectToPhoton");
                return;
            }
            connected = true;
            connectionStateDetailed = ClientState.ConnectedToMaster;
            Engine.Broadcast("OnConnectedToMaster");
            Post(JoinedLobby);
        });
        return true;
    }

    static void JoinedLobby()
    {
        insideLobby = true;
        connectionStateDetailed = ClientState.JoinedLobby;
        Engine.Broadcast("OnJoinedLobby");
    }

    // Leaving a room removes every networked object here, as PUN does.
    static void Leave()
    {
        if (room == null) return;
        room.Remove(player);
        room = null;
        player.ID = -1;
        DestroyNetworked();
    }

    public static void Disconnect()
    {
        Leave();
        connected = insideLobby = false;
        connectionStateDetailed = ClientState.Disconnected;
        queue.Clear();
        Post(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
    }

    // The others see us leave; we are back on the master server and in the lobby.
    public static bool LeaveRoom()
    {
        if (room == null) return false;
        Leave();
        connectionStateDetailed = ClientState.ConnectedToMaster;
        Post(() =>
        {
            Engine.Broadcast("OnLeftRoom");
            JoinedLobby();
        });
        return true;
    }

    // Not connected, PUN refuses the operation: no callback follows.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected) return false;
        connectionStateDetailed = ClientState.Joining;
        Post(() =>
        {
            if (PhotonServer.rooms.Exists(r => r.name == roomName))
            {
                Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
                return;
            }
            // A null name stays null here; PUN has the server generate a name.
            Room created = new Room { name = roomName, MaxPlayers = roomOptions.MaxPlayers };
            if (roomOptions.CustomRoomProperties != null)
                foreach (KeyValuePair<object, object> pair in roomOptions.CustomRoomProperties) created.CustomProperties[pair.Key] = pair.Value;
            PhotonServer.rooms.Add(created);
            Enter(created);
            Engine.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected) return false;
        connectionStateDetailed = ClientState.Joining;
        Post(() =>
        {
            Room found = PhotonServer.rooms.Find(r => r.name == roomName);
            if (found == null) Fail("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
            else if (found.PlayerCount >= found.MaxPlayers) Fail("OnPhotonJoinRoomFailed", 32765, "Game full");
            else Join(found);
        });
        return true;
    }

    // A room fits when it has space, the same maximum and every expected property.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected) return false;
        connectionStateDetailed = ClientState.Joining;
        Post(() =>
        {
            // Here 0 matches only rooms whose maximum is 0, and a null property table throws; PUN
            // takes 0 as any maximum and allows null.
            Room found = PhotonServer.rooms.Find(r => r.PlayerCount < r.MaxPlayers && r.MaxPlayers == expectedMaxPlayers
                && expectedCustomRoomProperties.All(pair => Equals(r.CustomProperties[pair.Key], pair.Value)));
            if (found == null) Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
            else Join(found);
        });
        return true;
    }

    static void Enter(Room joined)
    {
        joined.Enter(player);
        room = joined;
        insideLobby = false;
        connectionStateDetailed = ClientState.Joined;
    }

    static void Join(Room joined)
    {
        Enter(joined);
        Engine.Broadcast("OnJoinedRoom");
        // With automaticallySyncScene we follow the master's level (PUN's room property "curScn").
        object scene = joined.CustomProperties["curScn"];
        if (automaticallySyncScene && scene != null && (int)scene != Application.loadedLevel) Application.LoadLevel((int)scene);
    }

    static void Fail(string callback, int code, string message)
    {
        connectionStateDetailed = ClientState.JoinedLobby;
        Engine.Broadcast(callback, new object[] { (short)code, message });
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group is ignored, and unlike PUN, which returns null outside a room, this spawns
        // anyway.
        return Spawn(prefabName, position, rotation, player.ID);
    }

    // Only the master client may make room-owned objects; others get null.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        // Group and data are ignored here; PUN hands data to the spawned views.
        return isMasterClient ? Spawn(prefabName, position, rotation, 0) : null;
    }

    // The ids are set on the prefab, so the copy wakes with them.
    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId)
    {
        GameObject prefab = (GameObject)Resources.Load(prefabName);
        foreach (PhotonView view in prefab.GetComponentsInChildren<PhotonView>(true))
        {
            // Ids count up from 1001 whatever the owner, whereas PUN derives a view's id from its
            // owner's player number.
            view.viewID = ++lastViewID;
            view.ownerId = ownerId;
        }
        GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
        networked.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        // Any object is destroyed here, with no PUN check that the caller owns it or is master
        // client.
        networked.Remove(targetGo);
        Object.Destroy(targetGo);
    }

    public static void DestroyAll()
    {
        if (isMasterClient) DestroyNetworked();
    }

    static void DestroyNetworked()
    {
        foreach (GameObject go in networked)
            if (go) Object.Destroy(go);
        networked.Clear();
    }

    public static void LoadLevel(int levelNumber)
    {
        // The master writes curScn here even without automaticallySyncScene, which PUN requires
        // before writing it.
        if (isMasterClient) room.CustomProperties["curScn"] = levelNumber;
        Application.LoadLevel(levelNumber);
    }

    internal static void Post(Action answer)
    {
        queue.Add(answer);
    }

    internal static void Deliver()
    {
        List<Action> due = queue;
        queue = new List<Action>();
        foreach (Action answer in due) answer();
    }
}

public class PhotonHandler : MonoBehaviour
{
    public static CloudRegionCode BestRegionCodeInPreferences
    {
        // A fixed answer here; PUN reads the best region saved in player prefs.
        get { return PhotonNetwork.connected ? CloudRegionCode.eu : CloudRegionCode.none; }
    }

    void Update()
    {
        PhotonNetwork.Deliver();
    }
}
