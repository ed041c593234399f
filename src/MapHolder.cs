using UnityEngine;
using System.Collections;

/// <summary>
/// Picks and loads arena scenes; randmo is the position in the map rotation, -1 when the current
/// scene is not a rotation map.
/// </summary>
public class MapHolder : MonoBehaviour {

    public bool debug = false;
    public MapSelection DebugMap = MapSelection.ClassicMap;
    private AsyncOperation async;

    /// <summary>
    /// Rotation index 0..13 matching GetMapFromID, or -1 to pick a random start next time.
    /// </summary>
    private int randmo = -1;

    /// <summary>
    /// Random.Range with int bounds excludes the max, so picks run 0..10 and never start on the
    /// last three rotation maps.
    /// </summary>
    private static int maxLevel = 11;

    public void SwichMap()
    {
        SwichMap(GetRandomMap());
    }

    public void SwichMap(MapSelection NewMap)
    {
        // Loads only when the target differs from the current scene; choosing the same map does
        // nothing.
        int currentMap = GetMapID(NewMap);
        if (currentMap != Application.loadedLevel)
        {

            // Networked objects are cleared first so none carry over into the new scene.
            PhotonNetwork.DestroyAll();

            // Lets the other clients in the room follow the level load.
            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.LoadLevel(currentMap);

            AchievementTriggerManager.Instance.CurrentMap = NewMap;
        }
    }

    /// <summary>
    /// Enum to build index; scene indices must match the build settings order. Unknown values fall
    /// back to 5, the ClassicMap scene.
    /// </summary>
    public static int GetMapID(MapSelection NewMap)
    {
        int currentMap = 1;
        switch (NewMap)
        {
            case MapSelection.Pinball:
                currentMap = 2;
                break;
            case MapSelection.Bowling:
                currentMap = 3;
                break;
            case MapSelection.TankTrack:
                currentMap = 4;
                break;
            case MapSelection.ClassicMap:
                currentMap = 5;
                break;
            case MapSelection.BlockFort:
                currentMap = 6;
                break;     
            case MapSelection.ShoppingMall:
                currentMap = 7;
                break;           
            case MapSelection.Coliseum:
                currentMap = 8;
                break;
            case MapSelection.Airport:
                currentMap = 9;
                break;
            case MapSelection.RaceTrack:
                currentMap = 10;
                break;
            case MapSelection.GreenHillPark:
                currentMap = 11;
                break;
            case MapSelection.Port:
                currentMap = 12;
                break;
            case MapSelection.AircraftCarrier:
                currentMap = 13;
                break;
            case MapSelection.Town:
                currentMap = 14;
                break;
            case MapSelection.Farm:
                currentMap = 15;
                break;
            case MapSelection.IceCap:
                currentMap = 16;
                break;
            case MapSelection.UnderWater:
                currentMap = 17;
                break;
            case MapSelection.Office:
                currentMap = 18;
                break;
            case MapSelection.Golf:
                currentMap = 19;
                break;
            default:
                Debug.LogError("Asked for nonexsistant sceen");
                currentMap = 5;
                break;
        }
        return currentMap;
    }

    public static int GetRandom()
    {
        // Yields 1..10, so cases 0 and 11..14 are never reached; results range over scenes 6..15.
        int returndid = Random.Range(1, maxLevel);

        switch (returndid)
        {
        
            case 0:
                returndid = 5;
                break;
            case 1:
                returndid = 6;
                break;
            case 2:
                returndid = 7;
                break;
            case 3:
                returndid = 8;
                break;
            case 4:
                returndid = 9;
                break;
            case 5:
                returndid = 10;
                break;       
            case 6:
                returndid = 11;
                break;          
            case 7:
                returndid = 12;
                break;
            case 8:
                returndid = 13;
                break;
            case 9:
                returndid = 14;
                break;
            case 10:
                returndid = 15;
                break;
            case 11:
                returndid = 16;
                break;
            case 12:
                returndid = 17;
                break;
            case 13:
                returndid = 18;
                break;
            case 14:
                returndid = 19;
                break;

            default:
                Debug.LogError("Asked for nonexsistant sceen");
                returndid = 5;
                break;
        }
        return returndid;
    }

    public IEnumerator LoadLevel(int mapnumber)
    {
        async = Application.LoadLevelAdditiveAsync(mapnumber);
        yield return async;
        Debug.Log("Loading complete");
    }

    public bool isLevelLoading()
    {
        if (async == null)
            return false;
        if (async.isDone)
            return false;
        return true;
    }

    /// <summary>
    /// Converts scene index back to rotation position: scene 5 is 0, scene 19 is 14. Scenes 1..4
    /// clear the rotation.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        switch (level)
        {
            case 1:
                randmo = -1;
                break;
            case 2:
                randmo = -1;
                break;
            case 3:
                randmo = -1;
                break;
            case 4:
                randmo = -1;
                break;
            case 5:
                randmo = 0;
                break;
            case 6:
                randmo = 1;
                break;
            case 7:
                randmo = 2;
                break;
            case 8:
                randmo = 3;
                break;
            case 9:
                randmo = 4;
                break;
            case 10:
                randmo = 5;
                break;
            case 11:
                randmo = 6;
                break;
            case 12:
                randmo = 7;
                break;
            case 13:
                randmo = 8;
                break;
            case 14:
                randmo = 9;
                break;
            case 15:
                randmo = 10;
                break;
            case 16:
                randmo = 11;
                break;
            case 17:
                randmo = 12;
                break;
            case 18:
                randmo = 13;
                break;
            case 19:
                randmo = 14;
                break;
            default:
                Debug.LogError("Asked for nonexsistant sceen");
                randmo = -1;
                break;
        }
        PhotonPlayer pp = PhotonNetwork.player;
        // Score is reset for the local player each time a scene loads.
        pp.SetScore(0);
    }

    public MapSelection GetRandomMap()
    {
        if (debug)
            return DebugMap;
        
        // Continue the rotation if it is running; otherwise start at a random position.
        if (randmo >= 0)
            randmo++;
        else
            randmo = Random.Range(0, maxLevel);

        // An index past 13 wraps: ClassicMap is returned and randmo reset to 0. Golf at 14
        // therefore falls here too.
        return GetMapFromID(randmo, true);
    }

    public string getNextMapName()
    {
        // Looks ahead without altering randmo; from -1 it names the ClassicMap, though the next
        // pick would be random.
        switch (GetMapFromID(randmo + 1, false))
        {        
            case MapSelection.ClassicMap:
                return "Fog Arena";
            case MapSelection.BlockFort:
                return "Block Fort";
            case MapSelection.ShoppingMall:
                return "Shopping Mall";
            case MapSelection.Coliseum:
                return "Coliseum";
            case MapSelection.Airport:
                return "Airport";
            case MapSelection.RaceTrack:
                return "Race Track";
            case MapSelection.GreenHillPark:
                return "Park";
            case MapSelection.Port:
                return "Port";
            case MapSelection.AircraftCarrier:
                return "Aircraft Carrier";
            case MapSelection.Town:
                return "Town";
            case MapSelection.Farm:
                return "Farm";
            case MapSelection.IceCap:
                return "IceCap";
            case MapSelection.UnderWater:
                return "Ocean bed";
            case MapSelection.Office:
                return "Office";
            case MapSelection.Golf:
                return "Golf";
            default:
                return "Unknown";
        }
    }

    /// <summary>
    /// Only with change true does an out-of-range id restart the rotation at 0.
    /// </summary>
    MapSelection GetMapFromID(int id, bool change = false)
    {
        switch (id)
        {
            case 0:
                return MapSelection.ClassicMap;                
            case 1:
                return MapSelection.BlockFort;        
            case 2:
                return MapSelection.ShoppingMall;
            case 3:
                return MapSelection.Coliseum;              
            case 4:
                return MapSelection.Airport;            
            case 5:
                return MapSelection.RaceTrack;               
            case 6:
                return MapSelection.GreenHillPark;
            case 7:
                return MapSelection.Port;
            case 8:
                return MapSelection.AircraftCarrier;
            case 9:
                return MapSelection.Town;
            case 10:
                return MapSelection.Farm;
            case 11:
                return MapSelection.IceCap;
            case 12:
                return MapSelection.UnderWater;
            case 13:
                return MapSelection.Office;
            default:
                if (change)
                    randmo = 0;
                return MapSelection.ClassicMap;
        }
    }
}
