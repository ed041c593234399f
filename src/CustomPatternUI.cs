/*
 * One pattern's tile: Setup fills texture, name and price from the pattern, Refresh rereads
 * ownership from the save, and a tap previews it and, if unowned, asks to buy it.
 */
using System.Text.RegularExpressions;
using UnityEngine;

// One pattern in the customise grid; a tap previews it on the car and buys it when not owned.
public class CustomPatternUI : MonoBehaviour
{
    [SerializeField]
    private UITexture Texture;
    [SerializeField]
    private UILabel Name;
    [SerializeField]
    private UILabel Price;

    private PatternData Pattern;
    private CustomiseMenuControler Owner;
    private bool Owned;

    //"MonsterTruck" becomes "Monster Truck"
    public static string SplitAtCaptial(string text)
    {
        // Only a lowercase letter followed by a capital gets a space, so runs of capitals stay
        // joined: "RWDCar" is unchanged.
        return Regex.Replace(text, "(?<=[a-z])(?=[A-Z])", " ");
    }

    public void Setup(PatternData pattern, Vehicles vehicle, string carName, CustomiseMenuControler owner)
    {
        Pattern = pattern;
        Owner = owner;
        Texture.mainTexture = pattern.pattern.mainTexture;
        Name.text = SplitAtCaptial(pattern.name);
        Refresh(vehicle, carName);
    }

    public void Refresh(Vehicles vehicle, string carName)
    {
        Owned = SaveGameHandler.instance.OwnPremiumSkins(carName, Pattern.name);
        Price.text = Owned ? "OWNED" : Pattern.price + " CR";
    }

    void OnClick()
    {
        Owner.PreiviewPattern(Pattern);
        // The preview happens on every tap; owned patterns skip the purchase request.
        if (!Owned)
            PurchaseManager.Instance.RequestPatternPurchese(Pattern);
    }
}
