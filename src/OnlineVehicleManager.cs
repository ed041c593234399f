using UnityEngine;

// Prices, ownership and colours of the cars, by car name.
public class OnlineVehicleManager : MonoBehaviour
{
    public static OnlineVehicleManager Instance;

    void Awake()
    {
        Instance = this;
    }

    // A car this build does not sell for coins has a price no balance covers.
    public int GetPrice(string name)
    {
        Car car = ControlScript.Instance.carData.GetCarFromName(name);
        TransactionType type = car.GetPurchaseType;
        return type == TransactionType.Coins || type == TransactionType.EitherCoinOrIAP ? car.GetPrice : int.MaxValue;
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
