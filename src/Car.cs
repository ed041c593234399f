/*
 * Serializable record of one vehicle's inspector data, exposing its names, IDs, price and purchase
 * type through read-only accessors. Store IDs join the stored prefixes to the CurrencyManager
 * suffix. GetPurchaseType turns None or IAP into Coins on mobile builds.
 */
using System;
using UnityEngine;
using SDD.Events;

[Serializable]
public class Car
{
    [SerializeField]
    bool _Customizable   = true;
    [SerializeField]
    string      _name;
    [SerializeField]
    string      _uiName;
    [SerializeField]
    int         _oldID;
    [SerializeField]
    string      _buyVehicleID;
    [SerializeField]
    string      _buyPaintID;
    [SerializeField]
    ColourData  _defaultColour;
    [SerializeField]
    Vehicles    _vehicleType;
    public int  maxDrive       = 0;
    public int  ForceMaxSpeed  = 0;
    [SerializeField]
    int         _price;
    [SerializeField]
    TransactionType _purchaseType;
    [SerializeField]
    RocketData _rockedData;

    public string GetName { get { return _name; } }
    public bool isCustomizable { get { return _Customizable; } }
    public string GetSaveName { get { return _name.Replace(" ", ""); } }
    /// <summary>
    /// Prefixes "Photon" to the space-free name and adds "SP" for single player, so "Monster Truck"
    /// gives "PhotonMonsterTruck" or "PhotonMonsterTruckSP".
    /// </summary>
    public string GetPrefabName(bool multiplayer = true) 
    { 
        string tmpStr = "Photon" + GetSaveName;
        return multiplayer ? tmpStr : tmpStr + "SP"; 
    }
    public string GetUIName { get { return _uiName; } }
    public int GetOldID { get { return _oldID; } }
    public ColourData GetDefaultColour { get { return _defaultColour; } }
    public string GetBuyID(bool free = true)
    {
        return _buyVehicleID + CurrencyManager.getVestionAppend();
    }
    public string GetChromeID(bool free = true)
    {
        // The chrome and gold IDs share _buyPaintID and differ only in the "silver" or "gold"
        // part.
        return _buyPaintID + "silver" + CurrencyManager.getVestionAppend();
    }
    public string GetGoldID(bool free = true)
    {
        return _buyPaintID + "gold" + CurrencyManager.getVestionAppend();
    }
    public Vehicles GetVehicleType { get { return _vehicleType; } }
    public int GetPrice { get { return _price; } }
    public TransactionType GetPurchaseType 
    { 
        get
        {
            // Reads ControlScript.Instance on every call, so that instance must exist.
            if ((_purchaseType == TransactionType.None || _purchaseType == TransactionType.IAP) && ControlScript.Instance.Build == buildType.Mobile)
                return TransactionType.Coins;
            else
                return _purchaseType;
        } 
    }
    public RocketData GetRocketData { get { return _rockedData; } }
}
