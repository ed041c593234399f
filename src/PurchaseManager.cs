using UnityEngine;

// Buys cars and patterns with coins, and cars and chrome or gold paint through the store.
public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager Instance;

    // The store item a purchase is running for.
    public string PurchaseName;

    void Awake()
    {
        Instance = this;
        Unibiller.onPurchaseComplete += Purchased;
        Unibiller.onPurchaseFailed += Failed;
        Unibiller.onTransactionsRestored += Restored;
    }

    public void RequestVehiclePurchase(Car car, UIVehicleicon icon, bool iapAllowed)
    {
        MainUIControler.Instance.OpenBuyVehicle(car, icon, BuyVehicleWithCoins, iapAllowed);
    }

    public void RequestPatternPurchese(PatternData pattern)
    {
        MainUIControler.Instance.OpenBuyPattern(pattern, BuyPatternWithCoins);
    }

    public void PurchaseWithIAP(PurchasableItem item)
    {
        PurchaseName = item.name;
        Unibiller.initiatePurchase(item);
    }

    // Promotional cars (no price type) offer "Learn More" here instead of a sale.
    void BuyVehicleWithCoins(Car car)
    {
        if (car.GetPurchaseType == TransactionType.None)
            Application.OpenURL(ControlScript.moreGamesLink);
        else if (CanPay(car.GetPrice, car.GetName))
        {
            ControlScript.Instance.BuyVehicle(car.GetName);
            Bought(car.GetName);
        }
    }

    void BuyPatternWithCoins(PatternData pattern)
    {
        if (CanPay(pattern.price, pattern.name))
        {
            Unibiller.DebitBalance("Credits", pattern.price);
            SaveGameHandler.instance.GetCar().AddPaint(pattern.name);
            Bought(pattern.name);
        }
    }

    public bool CanPay(int price, string name)
    {
        int missing = price - (int)CurrencyManager.Instance.CheckBalance();
        if (missing > 0)
            MainUIControler.Instance.OpenPurchaseErrorCoin(missing, name);
        return missing <= 0;
    }

    void Bought(string name)
    {
        SaveGameHandler.instance.SaveLocal(false);
        MainUIControler.Instance.OpenPurchaseSuccess(name, "Thanks for your purchase!");
        MainUIControler.Instance.Refresh();
    }

    // A paid store item is the premium unlock (no adverts), a car or a car's chrome or gold paint.
    void Purchased(PurchasableItem item)
    {
        if (item.Id == "UnlockedPremiumVersion")
        {
            SaveGameHandler.instance.EditPremiumItem(item.Id, true);
            ControlScript.Instance.unlockedPremiumVersion = true;
            Bought(item.name);
            return;
        }
        CarData cars = ControlScript.Instance.carData;
        for (int i = 0; i < cars.NumberOfCars; i++)
        {
            Car car = cars.GetCarFromIterator(i);
            if (item.Id == car.GetBuyID())
                ControlScript.Instance.VehicleBoughtSuccess(car.GetName);
            else if (item.Id == car.GetChromeID())
                SaveGameHandler.instance.GetCar(car.GetSaveName).AddPaint("Silver");
            else if (item.Id == car.GetGoldID())
                SaveGameHandler.instance.GetCar(car.GetSaveName).AddPaint("Gold");
            else
                continue;
            Bought(item.name);
            return;
        }
    }

    void Failed(Unibill.PurchaseFailedEvent failed)
    {
        MainUIControler.Instance.OpenIAPFailed(failed);
    }

    // The store's answer to MainUIControler.RestoreTransactions; restored items arrive as purchases.
    void Restored(bool success)
    {
        MainUIControler.Instance.OpenRestoredPurchase(success, "Your purchases have been restored.");
    }
}
