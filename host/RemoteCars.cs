// The other clients' side of the room: each remote player's own PhotonController instantiates its
// car when a map loads (or when it joins while one is loaded); here the car appears, owned by that
// player and named "Car-NAME", so `move Car-NAME X Y Z` drives it. As seen here it shows itself
// through its PhotonCollider (the hill, tags), while its frontcol, which senses for its own
// client only, is off.
using ExitGames.Client.Photon;
using UnityEngine;

public class RemoteCars : MonoBehaviour
{
    void OnLevelWasLoaded(int level)
    {
        if (PhotonNetwork.inRoom)
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
                if (!p.isLocal)
                    Spawn(p);
    }

    void OnPhotonPlayerConnected(PhotonPlayer p)
    {
        Spawn(p);
    }

    // A remote player the master picks as host zombie ("zombieID") becomes it, as its InfectionMode does.
    void OnPhotonPlayerPropertiesChanged(object[] playerAndProps)
    {
        object id = ((Hashtable)playerAndProps[1])["zombieID"];
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
            if (id != null && !p.isLocal && p.ID == (int)id)
                PhotonServer.SetProperty(p.name, "state", (byte)PlayerState.HostZombie);
    }

    static void Spawn(PhotonPlayer p)
    {
        MapController map = FindObjectOfType<MapController>();
        if (!map)
            return;
        Car car = ControlScript.Instance.carData.GetCarFromID((int)p.customProperties["currentCar"]);
        // Each on its own spot, clear of our spawn points and of the map's zones.
        GameObject go = PhotonServer.Instantiate(p.name, car.GetPrefabName(), new Vector3(4 * p.ID, 1, -20), Quaternion.identity);
        go.name = "Car-" + p.name;
        go.transform.Find("Body/frontcol").gameObject.SetActive(false);
        GameObject sensor = go.transform.Find("PhotonCollider").gameObject;
        sensor.SetActive(true);
        sensor.AddComponent<RemoteTag>();
    }
}

// What the remote client does when its car touches ours in an infection round: its zombie
// reports the hit to us; as a survivor it agrees with our report, takes the tag and pays us.
public class RemoteTag : MonoBehaviour
{
    static bool Zombie(PhotonPlayer p)
    {
        return ((PlayerState)(byte)p.customProperties["state"]).ToString().Contains("Zombie");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name != "PhotonCollider" || other.transform.parent.tag != "PlayerCar" || !RandomMatchmaker.Instance.infectionMode.ModeActive)
            return;
        PhotonView theirs = transform.parent.GetComponent<PhotonView>(), ours = other.transform.parent.GetComponent<PhotonView>();
        if (Zombie(theirs.owner) && !Zombie(PhotonNetwork.player))
            PhotonServer.Rpc(theirs.owner.name, theirs.viewID, "ReceiveZombieHitTest", new Hashtable { { "playerHit", ours.viewID }, { "playerHitBy", theirs.viewID }, { "hitTime", PhotonNetwork.time } });
        else if (!Zombie(theirs.owner) && Zombie(PhotonNetwork.player))
        {
            PhotonServer.SetProperty(theirs.owner.name, "state", (byte)PlayerState.Zombie);
            PhotonServer.Rpc(theirs.owner.name, ours.viewID, "GiveZombieScores", PhotonNetwork.player.ID);
        }
    }
}
