/*
 * Inspector-filled catalogue of cars, colours and patterns, searched by name, ID, enum or index.
 * The ID, enum and index lookups fall back to the first car, while the name lookup returns null.
 * Colour and pattern lookups return sentinels when nothing matches (Color.clear, null, "White" or
 * a new PatternData), so callers must check the result. GetCurrentCar links the catalogue to the
 * save data by matching the equipped vehicle against each car's old ID, and GetMaterial tries a
 * colour lookup before a pattern lookup.
 */
using UnityEngine;

public class CarData : MonoBehaviour 
{
    [SerializeField]
    Car[]           _cars;
    [SerializeField]
    ColourData[]    _colours;
    [SerializeField]
    PatternData[]   _patterns;

    public string[] GetAllCarNames()
    {
        string[] temp = new string[_cars.Length];
        for (int i = 0; i < _cars.Length; i++)
            temp[i] = _cars[i].GetName;
        return temp;
    }
    /// <summary>
    /// Store identifiers are save names in lower case, with two names remapped; for example
    /// "Monster Truck" gives "monstertruck" and then "mt".
    /// </summary>
    public string[] GetAllCarIAPNames()
    {
        string[] temp = new string[_cars.Length];
        for (int i = 0; i < _cars.Length; i++)
        {
            string tmpID = _cars[i].GetSaveName.Replace(" ", "").ToLower();
            if (tmpID == "monstertruck")
                tmpID = "mt";
            if (tmpID == "pumpkinkart")
                tmpID = "halloween15";
            temp[i] = tmpID;
        }
        return temp;
    }
    public string[] GetAllPatterns()
    {
        string[] temp = new string[_patterns.Length];
        for (int i = 0; i < _patterns.Length; i++)
            temp[i] = _patterns[i].name;
        return temp;
    }
    /// <summary>
    /// Matches ignoring case and spaces, so "monster truck" finds "Monster Truck"; returns null
    /// when no car matches.
    /// </summary>
    public Car GetCarFromName(string carName)
    {
        foreach (Car car in _cars)
        {
            if (car.GetName.ToLower().Replace(" ", "") == carName.ToLower().Replace(" ", ""))
                return car;
        }
        return null;
    }
    /// <summary>
    /// Falls back to the first car when the equipped ID matches none, so _cars must not be empty.
    /// </summary>
    public Car GetCurrentCar()
    {
        int currentID = SaveGameHandler.instance.GetEquippedVehicle();
        foreach (Car car in _cars)
        {
            if (car.GetOldID == currentID)
                return car;
        }
        return _cars[0];
    }
    public Car GetCarFromID(int carID)
    {
        foreach (Car car in _cars)
        {
            if (car.GetOldID == carID)
                return car;
        }
        return _cars[0];
    }
    /// <summary>
    /// Only indexes at or past the end fall back to the first car.
    /// </summary>
    public Car GetCarFromIterator(int iterator)
    {
        if (iterator < _cars.Length)
            return _cars[iterator];
        else
            return _cars[0];
    }
    public Car GetCarFromEnum(Vehicles request)
    {
        foreach (Car car in _cars)
        {
            if (car.GetVehicleType == request)
                return car;
        }
        return _cars[0];
    }
    /// <summary>
    /// Case-insensitive match; Color.clear means there is no such colour, and GetMaterial tests for
    /// that value.
    /// </summary>
    public Color GetColour(string colourName)
    {
        foreach (ColourData data in _colours)
            if (data.name.ToLower() == colourName.ToLower())
                return data.colour;
        return Color.clear;
    }
    /// <summary>
    /// A known colour recolours the material in place. Otherwise the reference is replaced by the
    /// pattern of that name, or by null when there is none.
    /// </summary>
    public void GetMaterial(ref Material Current,string ColourName)
    {
        Color temp = GetColour(ColourName);
        if (temp == Color.clear)
            Current = GetPattern(ColourName);
        else
        {
            Current.color = temp;
        }
    }
    /// <summary>
    /// Needs exact colour equality, alpha included; an unmatched colour reads as "White".
    /// </summary>
    public string GetColourAsString(Color color)
    {
        foreach (ColourData data in _colours)
        {
            if(data.colour == color)
                return data.name;
        }
        return "White";
    }
    /// <summary>
    /// Matches on RGB only and ignores alpha. The last entry wraps to the first, and an unknown
    /// colour also yields the first, so at least one colour must exist.
    /// </summary>
    public Color GetNextColour(Color colour)
    {
        for (int i = 0; i < _colours.Length; i++)
        {
            if (_colours[i].colour.r == colour.r && _colours[i].colour.g == colour.g && _colours[i].colour.b == colour.b)
            {
                if (_colours.Length > (i + 1))
                    return _colours[i + 1].colour;
                else
                    return _colours[0].colour;
            }
        }
        return _colours[0].colour;
    }
    /// <summary>
    /// Case-sensitive name match that wraps like GetNextColour, but an unknown name yields "White".
    /// </summary>
    public string GetNextColourAsString(string colour)
    {
        for (int i = 0; i < _colours.Length; i++)
        {
            if (_colours[i].name == colour)
            {
                if (_colours.Length > (i + 1))
                    return _colours[i + 1].name;
                else
                    return _colours[0].name;
            }
        }
        return "White";
    }
    public Material GetPattern(string patternName)
    {
        foreach (PatternData data in _patterns)
            if (data.name.ToLower() == patternName.ToLower())
                return data.pattern;
        return null;
    }
    /// <summary>
    /// patternID must be a valid index into _patterns.
    /// </summary>
    public PatternData GetPatternbyInt(int patternID)
    {
        return _patterns[patternID];
    }
    /// <summary>
    /// The integer Random.Range excludes its maximum, so this picks an index from 2 to Length - 2
    /// and leaves out the first two patterns and the last; with 6 patterns it picks 2 to 4.
    /// </summary>
    public PatternData GetRandomPatternResults()
    {
        return _patterns[UnityEngine.Random.Range(2, _patterns.Length - 1)];
    }
    public PatternData GetRandomPattern()
    {
        return _patterns[UnityEngine.Random.Range(0, _patterns.Length)];
    }
    /// <summary>
    /// Returns a new PatternData rather than null when no name matches.
    /// </summary>
    public PatternData GetPatternbyName(string patternName)
    {
        foreach (PatternData data in _patterns)
            if (data.name.ToLower() == patternName.ToLower())
                return data;
        return new PatternData();
    }
    public int NumberOfCars
    {
        get { return _cars.Length; }
    }
    public int NumberOfPatterns
    {
        get { return _patterns.Length; }
    }
}
