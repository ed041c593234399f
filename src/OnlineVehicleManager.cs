using UnityEngine;

// Prices, ownership and colours of the cars, by car name.
public class OnlineVehicleManager : MonoBehaviour
{
    public static OnlineVehicleManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public int GetPrice(string name)
    {
        return ControlScript.Instance.carData.GetCarFromName(name).GetPrice;
    }

    public void BuyVehicle(string name)
    {
        if (Unibiller.DebitBalance("Credits", GetPrice(name)))
            UnlockVehicle(name);
    }

    public void UnlockVehicle(string name)
    {
        SaveGameHandler.instance.GetCar(name).unlocked = true;
        SaveGameHandler.instance.SaveLocal(false);
    }

    public string GetColour(string name)
    {
        return SaveGameHandler.instance.GetCar(name).currentColour;
    }

    public void SetColour(string name, string colour)
    {
        SaveGameHandler.instance.GetCar(name).CurrentColour = colour;
        SaveGameHandler.instance.SaveLocal(false);
    }
}
