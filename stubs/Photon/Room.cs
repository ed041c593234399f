// Stands in for PUN classic's RoomInfo, Room, RoomOptions and TypedLobby: rooms as the in-process server keeps them.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo
{
    public string name;
    public int MaxPlayers;
    public Hashtable CustomProperties = new Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    internal int lastID;

    public int PlayerCount { get { return players.Count; } }

    internal PhotonPlayer Enter(PhotonPlayer player)
    {
        player.ID = ++lastID;
        players.Add(player);
        if (master == null) master = player;
        return player;
    }

    // The lowest ID left takes over from a master who leaves; an empty room closes.
    internal void Remove(PhotonPlayer player)
    {
        players.Remove(player);
        if (players.Count == 0) PhotonServer.rooms.Remove((Room)this);
        else if (master == player) master = players[0];
    }
}

public class Room : RoomInfo
{
    public Hashtable customProperties { get { return CustomProperties; } }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
