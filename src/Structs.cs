/*
 * Holds the serializable save data: per-car state with paints and stats, the save root with cars,
 * premium items, achievements and scores, and the small value types used inside them. Cars,
 * achievements and premium items live in arrays keyed by name, compared without regard to case.
 * Each AddNewItem overwrites the entry whose name matches, or grows its array by one and appends.
 * CarInfo's colour and paint-type properties also push their value to the shared
 * CustomPropertiesHelper instance, so setting them through the properties keeps that helper in
 * step.
 */
using UnityEngine;
using System;


[Serializable]
public class CarInfo : IComparable<CarInfo>
{
	public string name; 
	public int basicPaint;
	public Owned[] paintBought;
	public string currentColour = "White";
    /// <summary>
    /// OptionalField lets older serialized saves that lack this field still deserialize.
    /// </summary>
    [System.Runtime.Serialization.OptionalField(VersionAdded=2)]
    public PaintType paintType;
    [System.Runtime.Serialization.OptionalField(VersionAdded=2)]
    public colour customColour = new colour ();
	public bool unlocked;
	public int used;
	public int acceleration = 1;
	public int brakes = 1;
	public int topSpeed = 1;
	public int handling = 1;

    public string CurrentColour
    {
        get { return currentColour; }
        // Only writes through this property update the helper's pattern; assigning currentColour
        // directly does not.
        set { currentColour = value; CustomPropertiesHelper.instance.pattern = value; }
    }

    public PaintType PaintType
    {
        get { return paintType; }
        set 
        { 
            paintType = value; 
            CustomPropertiesHelper.instance.paintType = paintType;
        }
    }
	
	/// <summary>
	/// Sorting ascending puts the least-used cars first.
	/// </summary>
	public int CompareTo( CarInfo other)
	{
		return used.CompareTo (other.used);
	}
	
	/// <summary>
	/// Only red, green and blue are copied, so alpha is dropped. isOwned sets basicPaint to 1,
	/// which GetColour needs in order to return this colour rather than white.
	/// </summary>
	public void SetColour( Color colour, bool isOwned = true)
	{
		Debug.Log(colour);
		customColour.r = colour.r;
		customColour.g = colour.g;
		customColour.b = colour.b;

		if(isOwned)
			basicPaint = 1;

		CurrentColour = "Custom";

		CustomPropertiesHelper.instance.colour = new Vector3 (customColour.r, customColour.g, customColour.b);

		Debug.Log (customColour.r);
	}
	
	public Color GetColour()
	{
		if (basicPaint == 1) {
			return new Color (customColour.r, customColour.g, customColour.b);
		}
		
		return Color.white;
	}

	/// <summary>
	/// Owned is a struct, so entries are written through the array index so the change sticks. On
	/// an empty array, CheckPaintExists has already created an unbought entry at index 0, which
	/// this call then fills.
	/// </summary>
	public void AddPaint(string key, bool bought = true)
	{
		int value = CheckPaintExists(key);
		
		if( value < 0)
		{
			Array.Resize(ref paintBought, paintBought.Length + 1);
			value = paintBought.Length - 1;
		}
		
		paintBought[value].name = key;
		paintBought[value].bought = bought;
	}
	
	public bool CheckOwnPaint( string key)
	{
		int value = CheckPaintExists (key);
		
		if (value < 0) 
		{
			return false;
		}
		return paintBought [value].bought;
	}
	
	/// <summary>
	/// On a null or empty array this first replaces it with one unbought entry for name and returns
	/// 0. Otherwise it returns the first case-insensitive match, or -1.
	/// </summary>
	public int CheckPaintExists(string name)
	{
		int exists = -1;
		if(paintBought == null || paintBought.Length == 0)
		{
			Owned entry;
			entry = new Owned();
			entry.bought = false;
			entry.name = name;
			paintBought = new Owned[]{entry};
			exists = 0;
		}
		else
		{
			for( int i = 0; i < paintBought.Length; i ++)
			{
				if(paintBought[i].name.ToLower() == name.ToLower())
				{
					return i;
				}
			}
		}
		return exists;
	}
}

[Serializable]
public class SaveGame
{
	[SerializeField]
	public int playerXP;

	[SerializeField]
	public int playerLevel;

	[SerializeField]
	public decimal _localCredits;
	[SerializeField]
	public decimal Credits
	{
		get
		{
			// The getter reads the balance live from the billing library's Credits currency, not
			// from _localCredits.
			return Unibiller.GetCurrencyBalance ("Credits");
		}
	}
	
	[SerializeField]
	public string _playerName;
	
	[SerializeField]
	public int _equippedCar;
	
	[SerializeField]
	public string _lastLoginDate;
	
	[SerializeField]
	public int _loginCombo;
	
	[SerializeField]
	public string lastSaveDate;

    [System.Runtime.Serialization.OptionalField(VersionAdded=2)]
    public string lastSaveVersion;

    [System.Runtime.Serialization.OptionalField(VersionAdded=3)]
    public int loginCredits;

	[SerializeField]
	public int extraBoostLevel;

	
	[SerializeField]
	public CarInfo[] _carData = new CarInfo[0];
	
	
	[SerializeField]
	public Owned[] _premiumContent = new Owned[0];
	
	[SerializeField]
	public Achievements[] _achievementsData = new Achievements[0];

	[SerializeField]
	public Scores _scoreData = new Scores();

	public void AddNewItem( Achievements achievement)
	{
		int value = CheckAchievementExists(achievement.name);		
		
		if( value < 0)
		{
			Array.Resize(ref _achievementsData, _achievementsData.Length + 1);
			value = _achievementsData.Length - 1;
		}
		
		_achievementsData [value] = achievement;
		
	}
	
	public void AddNewItem( CarInfo car)
	{
		int	value = CheckCarExists (car.name);

		if (value < 0) 
		{
			Array.Resize(ref _carData, _carData.Length + 1);
			value = _carData.Length - 1;
		}
		
		_carData [value] = car;
	}
	
	public void AddNewItem( Owned item)
	{
		int value = CheckPremiumItemExists(item.name);
		
		if( value < 0)
		{
			Array.Resize(ref _premiumContent, _premiumContent.Length + 1);					
			value = _premiumContent.Length - 1;
		}
		
		_premiumContent [value] = item;
		
	}
	
	/// <summary>
	/// Returns the last matching index, while CheckCarExists returns the first.
	/// </summary>
	public int CheckAchievementExists( string name)
	{
		int exists = -1;
		for(int i = 0; i < _achievementsData.Length; i ++)
		{
			if(_achievementsData[i].name.ToLower() == name.ToLower())
			{
				exists = i;
			}
		}
		return exists;
	}
	
	/// <summary>
	/// When no name matches, this returns a default struct: null name, locked, zero progress.
	/// </summary>
	public Achievements CheckOwnAchievement( string name)
	{
		int value = -1;
		for (int i = 0; i < _achievementsData.Length; i ++)
		{
			if(_achievementsData[i].name.ToLower() == name.ToLower())
			{
				value = i;
			}
		}
		
		if( value == -1)
		{
			return new Achievements();
		}
		return _achievementsData[value];
	}

	
	public int CheckCarExists(string name)
	{
		int exists = -1;
		for(int i = 0; i < _carData.Length; i ++)
		{
			// Spaces are ignored as well, so "Big Truck" matches "bigtruck".
			if(_carData[i].name.Replace(" ", string.Empty).ToLower() == name.Replace(" ", string.Empty).ToLower())
			{
				return i;
			}
		}
		return exists;
	}
	
	public int CheckPremiumItemExists(string name)
	{
		int exists = -1;
		for(int i = 0; i < _premiumContent.Length; i ++)
		{
			if(_premiumContent[i].name.ToLower() == name.ToLower())
			{
				exists = i;
			}
		}
		return exists;
	}
	
	/// <summary>
	/// Only the first match is changed, in place; an unknown name changes nothing.
	/// </summary>
	public void EditAchievement( string name, bool unlocked, int progress)
	{
		for(int i = 0; i < _achievementsData.Length; i ++)
		{
			if (_achievementsData [i].name.ToLower () == name.ToLower ()) 
			{
				_achievementsData[i].unlocked = unlocked;
				_achievementsData[i].progress = progress;
				return;
			}
		}
	}
	
	public void EditPremium( string name, bool bought)
	{
		for(int i = 0; i < _premiumContent.Length; i ++)
		{
			if(_premiumContent[i].name.ToLower() == name.ToLower())
			{
				_premiumContent[i].bought = bought;
				return;
			}
		}
	}
	
	public void IncreaseCarUsage( string carName)
	{
		for(int i = 0; i < _carData.Length; i ++)
		{
			// Spaces count in this comparison, and every matching car is incremented.
			if(_carData[i].name.ToLower() == carName.ToLower())
			{
				_carData[i].used++;
			}
		}
	}
	
}

[Serializable]
public struct Owned
{
	public string name;
	public bool bought;
}

[Serializable]
public struct scoreData
{
	public string key;
	public int value;
}

[Serializable]
public struct colour
{
	public float r, g, b;
}

[Serializable]
public struct Achievements
{
	public string name;
	public bool unlocked;
	public int progress;
}

[Serializable]
public struct ColourData
{
	public string name;
	public Color colour;
}

[Serializable]
public class PatternData
{
	public string name = "";
	public Material pattern;
	public int price;
}

[Serializable]
public class RocketData
{
}

[Serializable]
public class RotationObject
{
	public Transform objectToRotate;
	public float rotationSpeed;
}

// An achievement unlocked in play, as its popup shows it.
[Serializable]
public class Achievement
{
	public string name;
}

public interface IVehicleModeInfo
{
	void ModeSetup();
}
