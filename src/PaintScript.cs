/*
 * One of the two Setup overloads decides whether a tap sells or equips. Basic paint is sold for
 * credits through a confirmation popup that calls back BuyBasic. Silver and gold go to the car's
 * store item on Google builds and to the pattern purchase screen elsewhere. Every case uses the
 * currently selected car.
 */
using UnityEngine;
using SDD.Events;

// A paint slot on the customise screen (basic, silver or gold); a tap buys it or, once owned,
// equips it through the owner.
public class PaintScript : MonoBehaviour
{
    [SerializeField]
    private PaintType Type;
    [SerializeField]
    private UILabel Label;

    private CustomiseMenuControler Owner;
    private bool Owned;

    public void Setup(string price, CustomiseMenuControler owner)
    {
        Owner = owner;
        Owned = false;
        Label.text = price;
    }

    public void Setup(CustomiseMenuControler owner, bool equipped)
    {
        Owner = owner;
        Owned = true;
        Label.text = equipped ? "EQUIPPED" : "OWNED";
    }

    void OnClick()
    {
        Car car = ControlScript.Instance.carData.GetCurrentCar();
        // Outside the premium version this is true and picks which of the car's store IDs is
        // offered.
        bool free = !ControlScript.Instance.premiumVersion;
        if (Type == PaintType.basic)
        {
            // An owned basic paint moves to the next colour on each tap.
            if (Owned)
                Owner.NextColour();
            else
                MainUIControler.Instance.OpenPaintPurchase(Type, BuyBasic, car);
        }
        else if (Owned)
        {
            if (Type == PaintType.gold)
                Owner.EquipGold();
            else
                Owner.EquipSilver();
        }
        else if (ControlScript.Instance.Build == buildType.GOOGLE)
            MainUIControler.Instance.OpenIapPaint(Unibiller.GetPurchasableItemById(Type == PaintType.gold ? car.GetGoldID(free) : car.GetChromeID(free)));
        else
            PurchaseManager.Instance.RequestPatternPurchese(ControlScript.Instance.carData.GetPatternbyName(Type.ToString()));
    }

    //Basic paint costs the 100 credits OpenPaintPurchase shows
    void BuyBasic()
    {
        // CanPay opens the not-enough-coins popup itself, so a short balance simply returns here.
        if (!PurchaseManager.Instance.CanPay(100, "BasicPaint"))
            return;
        Unibiller.DebitBalance("Credits", 100);
        SaveGameHandler.instance.GetCar().basicPaint = 1;
        SaveGameHandler.instance.SaveLocal(false);
        MainUIControler.Instance.OpenPurchaseSuccess("BasicPaint", "Pick any colour for your vehicle");
        MainUIControler.Instance.Refresh();
    }
}
