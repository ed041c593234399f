/*
 * Keeps this player's networked profile in serialized fields and mirrors it into one Photon
 * Hashtable. Each property setter writes its field, stores the same value in the table under a
 * fixed key, then pushes the whole table to the local Photon player's custom properties. The push
 * only happens while connected. GenerateHashtable fills everything from saved game data and
 * rebuilds the table in one pass. Enum values travel as bytes.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;

public class CustomPropertiesHelper : MonoBehaviour {
    public static CustomPropertiesHelper instance;
    
    [SerializeField]
    private int _playerLevel;
    [SerializeField]
    private string _pattern;
    [SerializeField]
    private Vector3 _colour;
    [SerializeField]
    private PaintType _paintType;
    [SerializeField]
    private int _currentCar;
    [SerializeField]
    private PlayerState _state = PlayerState.None;
    [SerializeField]
    private int nextZombieID;

    /// <summary>
    /// Holds the last value written for each key; because the whole table is sent on every push,
    /// values set while offline still go out with the next connected push.
    /// </summary>
    ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable();
    
    public int playerLevel
    {
        get
        {
            return _playerLevel;
        }
        set
        {
            _playerLevel = value;
            playerProperties["playerLevel"] = value;
            SaveToHashtable();
        }
    }

    public string pattern
    {
        get
        {
            return _pattern;
        }
        set
        {
            _pattern = value;
            playerProperties["pattern"] = value;
            SaveToHashtable();
        }
    }

    public Vector3 colour
    {
        get
        {
            return _colour;
        }
        set
        {
            _colour = value;
            playerProperties["colour"] = value;
            SaveToHashtable();
        }
    }

    public PaintType paintType
    {
        get
        {
            return _paintType;
        }
        set
        {
            _paintType = value;
            // The enum is stored as a byte, so this property carries a byte, not a PaintType.
            playerProperties["paintType"] = (byte)value;
            SaveToHashtable();
        }
    }

    public int currentCar
    {
        get
        {
            return _currentCar;
        }
        set
        {
            _currentCar = value;
            playerProperties["currentCar"] = value;
            SaveToHashtable();
        }
    }

    public PlayerState state
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            playerProperties["state"] = (byte)value;
            SaveToHashtable();
        }
    }

    public int NextZombieID
    {
        get
        {
            return nextZombieID;
        }
        set
        {
            nextZombieID = value;
            playerProperties["zombieID"] = value;
            SaveToHashtable();
        }
    }

    void Awake()
    {
        // The first instance becomes the shared one and survives scene loads; any later copy
        // removes its whole GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void GenerateHashtable()
    {
        // Each setter below also pushes the table, so these assignments can send up to six updates
        // before the final one. The customColour alpha is dropped when it becomes a Vector3.
        state = PlayerState.None;
        pattern = SaveGameHandler.instance.GetCar().CurrentColour;
        playerLevel = SaveGameHandler.instance.GetPlayerLevel();
        paintType = SaveGameHandler.instance.GetCar().PaintType;
        currentCar = SaveGameHandler.instance.GetEquippedVehicle();
        colour = new Vector3(SaveGameHandler.instance.GetCar().customColour.r, SaveGameHandler.instance.GetCar().customColour.g, SaveGameHandler.instance.GetCar().customColour.b);

        // Clearing first lets Add run without throwing on keys the setters above already stored.
        // The state sent is Idle, while the state field itself stays None.
        playerProperties.Clear();
        playerProperties.Add("state", (byte)PlayerState.Idle);
        playerProperties.Add("pattern", pattern);
        playerProperties.Add("playerLevel", playerLevel);
        playerProperties.Add("colour", colour);
        playerProperties.Add("paintType", (byte)paintType);
        // zombieID goes out as 0 here; currentCar is the equipped vehicle read above.
        playerProperties.Add("currentCar", currentCar);
        playerProperties.Add("zombieID", 0);

        SaveToHashtable();
    }

    public void ResetTempValues()
    {
        // Only the table changes here. The state field keeps its value, and nothing is sent until
        // the next SaveToHashtable call, for example from any setter.
        playerProperties["state"] = (byte)PlayerState.Idle;
    }

    public void SaveToHashtable()
    {
        // When not connected this does nothing, and the table keeps its contents for a later push.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.player.SetCustomProperties(playerProperties);
        }
    }
}
