/*
 * Chooses the next arena and loads it, translating between MapSelection values, build scene
 * indices and positions in a fixed map rotation. Rotation position i corresponds to scene i + 5.
 * OnLevelWasLoaded sets rotationIndex from the loaded scene, and GetRandomMap steps it forward, or
 * rolls a random start when the scene is outside the rotation. SwichMap then has Photon clear
 * networked objects and load the chosen scene for the room. LoadLevel and isLevelLoading cover
 * additive loading.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Picks and loads arena scenes; rotationIndex is the position in the map rotation, -1 when the current
/// scene is not a rotation map.
/// </summary>
public class MapHolder : MonoBehaviour {

    /// <summary>
    /// When set, GetRandomMap always returns DebugMap and leaves the rotation alone.
    /// </summary>
    public bool debug = false;
    public MapSelection DebugMap = MapSelection.ClassicMap;
    /// <summary>
    /// The last additive load started by LoadLevel; null until then.
    /// </summary>
    private AsyncOperation async;

    private int rotationIndex = -1;

    /// <summary>
    /// Exclusive upper bound for both random rolls, so GetRandomMap starts at index 0 to 10 and
    /// GetRandom rolls 1 to 10.
    /// </summary>
    private static int maxLevel = 11;

    public void SwichMap()
    {
        // GetRandomMap advances rotationIndex before the scene changes; the later OnLevelWasLoaded
        // sets it again from the scene actually loaded.
        SwichMap(GetRandomMap());
    }

    public void SwichMap(MapSelection NewMap)
    {
        int sceneIndex = GetMapID(NewMap);
        // Asking for the scene already loaded does nothing, and CurrentMap is left unchanged.
        if (sceneIndex != Application.loadedLevel)
        {

            // Networked objects are removed before the load. automaticallySyncScene makes the
            // other clients in the room follow the master client's scene.
            PhotonNetwork.DestroyAll();

            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.LoadLevel(sceneIndex);

            AchievementTriggerManager.Instance.CurrentMap = NewMap;
        }
    }

    public static int GetMapID(MapSelection NewMap)
    {
        // Starts at 1, but every case overwrites it, and unknown values fall back to ClassicMap's
        // scene 5. Example: Golf gives 19.
        int sceneIndex = 1;
        switch (NewMap)
        {
            case MapSelection.Pinball:
                sceneIndex = 2;
                break;
            case MapSelection.Bowling:
                sceneIndex = 3;
                break;
            case MapSelection.TankTrack:
                sceneIndex = 4;
                break;
            case MapSelection.ClassicMap:
                sceneIndex = 5;
                break;
            case MapSelection.BlockFort:
                sceneIndex = 6;
                break;     
            case MapSelection.ShoppingMall:
                sceneIndex = 7;
                break;           
            case MapSelection.Coliseum:
                sceneIndex = 8;
                break;
            case MapSelection.Airport:
                sceneIndex = 9;
                break;
            case MapSelection.RaceTrack:
                sceneIndex = 10;
                break;
            case MapSelection.GreenHillPark:
                sceneIndex = 11;
                break;
            case MapSelection.Port:
                sceneIndex = 12;
                break;
            case MapSelection.AircraftCarrier:
                sceneIndex = 13;
                break;
            case MapSelection.Town:
                sceneIndex = 14;
                break;
            case MapSelection.Farm:
                sceneIndex = 15;
                break;
            case MapSelection.IceCap:
                sceneIndex = 16;
                break;
            case MapSelection.UnderWater:
                sceneIndex = 17;
                break;
            case MapSelection.Office:
                sceneIndex = 18;
                break;
            case MapSelection.Golf:
                sceneIndex = 19;
                break;
            default:
                Debug.LogError("Asked for nonexsistant sceen");
                sceneIndex = 5;
                break;
        }
        return sceneIndex;
    }

    public static int GetRandom()
    {
        // Random.Range with ints excludes the upper bound, so with maxLevel 11 the roll is 1 to
        // 10, giving scene 6 (BlockFort) to 15 (Farm).
        int sceneIndex = Random.Range(1, maxLevel);

        switch (sceneIndex)
        {
        
            case 0:
                sceneIndex = 5;
                break;
            case 1:
                sceneIndex = 6;
                break;
            case 2:
                sceneIndex = 7;
                break;
            case 3:
                sceneIndex = 8;
                break;
            case 4:
                sceneIndex = 9;
                break;
            case 5:
                sceneIndex = 10;
                break;       
            case 6:
                sceneIndex = 11;
                break;          
            case 7:
                sceneIndex = 12;
                break;
            case 8:
                sceneIndex = 13;
                break;
            case 9:
                sceneIndex = 14;
                break;
            case 10:
                sceneIndex = 15;
                break;
            case 11:
                sceneIndex = 16;
                break;
            case 12:
                sceneIndex = 17;
                break;
            case 13:
                sceneIndex = 18;
                break;
            case 14:
                sceneIndex = 19;
                break;

            default:
                Debug.LogError("Asked for nonexsistant sceen");
                sceneIndex = 5;
                break;
        }
        return sceneIndex;
    }

    public IEnumerator LoadLevel(int mapnumber)
    {
        // Additive loading adds the scene's objects to the current ones rather than replacing
        // them; the operation is kept for isLevelLoading.
        async = Application.LoadLevelAdditiveAsync(mapnumber);
        yield return async;
        Debug.Log("Loading complete");
    }

    public bool isLevelLoading()
    {
        // Returns false both before any load has started and after the last one has finished.
        if (async == null)
            return false;
        if (async.isDone)
            return false;
        return true;
    }

    void OnLevelWasLoaded(int level)
    {
        // Scenes 1 to 4 lie outside the rotation and get -1. Scenes 5 to 19 map to index scene -
        // 5; for example, Airport's scene 9 gives 4, which GetMapFromID turns back into Airport.
        switch (level)
        {
            case 1:
                rotationIndex = -1;
                break;
            case 2:
                rotationIndex = -1;
                break;
            case 3:
                rotationIndex = -1;
                break;
            case 4:
                rotationIndex = -1;
                break;
            case 5:
                rotationIndex = 0;
                break;
            case 6:
                rotationIndex = 1;
                break;
            case 7:
                rotationIndex = 2;
                break;
            case 8:
                rotationIndex = 3;
                break;
            case 9:
                rotationIndex = 4;
                break;
            case 10:
                rotationIndex = 5;
                break;
            case 11:
                rotationIndex = 6;
                break;
            case 12:
                rotationIndex = 7;
                break;
            case 13:
                rotationIndex = 8;
                break;
            case 14:
                rotationIndex = 9;
                break;
            case 15:
                rotationIndex = 10;
                break;
            case 16:
                rotationIndex = 11;
                break;
            case 17:
                rotationIndex = 12;
                break;
            case 18:
                rotationIndex = 13;
                break;
            case 19:
                rotationIndex = 14;
                break;
            default:
                Debug.LogError("Asked for nonexsistant sceen");
                rotationIndex = -1;
                break;
        }
        // Every scene load resets the local player's Photon score to 0.
        PhotonNetwork.player.SetScore(0);
    }

    public MapSelection GetRandomMap()
    {
        if (debug)
            return DebugMap;
        
        // Example: after Farm, index 10 becomes 11 and IceCap is next. Outside the rotation, the
        // roll gives 0 to 10 because the upper bound is excluded.
        if (rotationIndex >= 0)
            rotationIndex++;
        else
            rotationIndex = Random.Range(0, maxLevel);

        // An index past 13 wraps: ClassicMap is returned and rotationIndex reset to 0. Golf at 14
        // therefore falls here too.
        return GetMapFromID(rotationIndex, true);
    }

    public string getNextMapName()
    {
        // Looks ahead without altering rotationIndex; from -1 it names the ClassicMap, though the next
        // pick would be random.
        switch (GetMapFromID(rotationIndex + 1, false))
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
    /// The inverse of the index mapping in OnLevelWasLoaded for 0 to 13. The change flag lets the
    /// caller also pull rotationIndex back to 0, keeping it in step with the ClassicMap returned.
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
                    rotationIndex = 0;
                return MapSelection.ClassicMap;
        }
    }
}
