/*
 * Controls one grid button that shows either a vehicle or a pattern, depending on which SetUp
 * overload filled it. Vehicle buttons take their state from SetValues: equipped, owned or for
 * sale, each with its own colour, label and price text. Pattern buttons take theirs from
 * SetTexture. The press handlers equip an owned vehicle, open customisation for the equipped one,
 * apply an owned pattern, or pass a purchase request to PurchaseManager.
 */
using UnityEngine;

public class GarageIconScript : MonoBehaviour {

    [SerializeField]
    private Transform VehicalPoint;
    [SerializeField]
    private UISprite ButtonBackground;
    [SerializeField]
    private UILabel OwnedLabel;
    [SerializeField]
    private UILabel Name;
    [SerializeField]
    private UILabel Price;
    [SerializeField]
    private GameObject Lock;

	/// <summary>
	/// Shared by all buttons and indexed as 0 buy, 1 select, 2 equipped; it must be filled before
	/// any SetValues or SetTexture call.
	/// </summary>
	public static Color[] buttonColours;

    [SerializeField]
    UITexture Texture;
    [SerializeField]
    UIDragScrollView Drag;

    private UIVehicleicon currentVehical;
    private bool owned;
    private bool equiped;

    private Car thisCar;

    private PatternData TextureData;

    /// <summary>
    /// Valid only after SetValues has stored thisCar, so pattern buttons cannot use it.
    /// </summary>
    public Vehicles CurrnetVehicleType {
        get {
            return thisCar.GetVehicleType;
        }
    }

    /// <summary>
    /// Also hands the button's drag handler the grid's scroll view, so dragging a button scrolls
    /// the list.
    /// </summary>
    public void SetUp(CarInfo info, Car priceInfo, UIVehicleicon icon,bool Equipped ,UIScrollView veiw) {
        Name.text = priceInfo.GetUIName;
        icon.SetParent(VehicalPoint,true);
        SetValues(info, priceInfo, Equipped);
        Drag.scrollView = veiw;
        currentVehical = icon;
    }

	public void SetUp(CarInfo info, Car priceInfo, UIVehicleicon icon, bool Equipped)
	{
		Name.text = priceInfo.GetUIName;
		icon.SetParent(VehicalPoint, true);
		SetValues(info, priceInfo, Equipped);
		currentVehical = icon;
	}

    /// <summary>
    /// Pattern buttons never set thisCar, so vehicle-only members must not be called on them.
    /// </summary>
    public void SetUp(PatternData data, bool PattenrOwned,UIVehicleicon icon) {
        TextureData = data;
        currentVehical = icon;
        SetTexture(PattenrOwned);
        ButtonBackground.gameObject.SetActive(true);
    }

    public void Refresh(CarInfo info, Car priceInfo,bool Equipped) {
        SetValues(info, priceInfo, Equipped);
		currentVehical.setCar();
    }

    public void TextureUnavilable() {
        Texture.mainTexture = null;
        Name.text = "Not Available for this vehicle";
        ButtonBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing after TextureUnavilable has cleared the texture; otherwise rechecks ownership
    /// on the current car.
    /// </summary>
    public void RefreshTexture() {
		if (Texture.mainTexture != null)
		{
			bool PattenrOwned = SaveGameHandler.instance.GetCar().CheckOwnPaint(TextureData.name);
			SetTexture(PattenrOwned);
		}
    }

	public void Refresh()
	{

		CarInfo info = SaveGameHandler.instance.GetCar(thisCar.GetVehicleType);
		bool Equipped = thisCar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();
		SetValues(info, thisCar, Equipped);
	}

    private void SetTexture(bool PattenrOwned) {
        Name.text = CustomPatternUI.SplitAtCaptial(TextureData.name);
		if (Texture)
		{
			Texture.mainTexture = TextureData.pattern.mainTexture;
		}
        owned = PattenrOwned;
        if (owned) {
            Price.text = string.Empty;
            ButtonBackground.color = buttonColours[1];
            OwnedLabel.text = "Select";
        }
        else {
            Price.text = TextureData.price+" cr";
            ButtonBackground.color = buttonColours[0];
            OwnedLabel.text = "Buy";
        }    
       
    }
    
    /// <summary>
    /// Label priority is equipped, then unlocked, then buy. Price text is built only for locked
    /// vehicles and stays empty otherwise. An exception from any price lookup, including the store
    /// lookups, turns the text into Not Available.
    /// </summary>
    private void SetValues(CarInfo info, Car priceInfo, bool Equipped) {
        Lock.SetActive(!info.unlocked);
        equiped = Equipped;
        owned = info.unlocked;
        thisCar = priceInfo;
		if (equiped)
		{
			ButtonBackground.color = buttonColours[2];
			OwnedLabel.text = "Equipped";
		}
		else if (info.unlocked)
		{
			ButtonBackground.color = buttonColours[1];
			OwnedLabel.text = "Select";
		}
		else
		{
			ButtonBackground.color = buttonColours[0];
			OwnedLabel.text = "Buy";
		}


        string tempPrice = string.Empty;

        if (!owned) {
			try
			{
				switch (priceInfo.GetPurchaseType)
				{
					case TransactionType.None:
						// HandeleNones may also override the background colour and label set
						// above.
						tempPrice = HandeleNones(priceInfo);
						break;
					case TransactionType.Coins:
						tempPrice = priceInfo.GetPrice + " Coins \n";
						break;
					case TransactionType.IAP:
						tempPrice = Unibiller.GetPurchasableItemById(priceInfo.GetBuyID(!ControlScript.Instance.premiumVersion)).localizedPriceString + "\n";
						break;
					case TransactionType.EitherCoinOrIAP:
						tempPrice = priceInfo.GetPrice + " Coins \n" + Unibiller.GetPurchasableItemById(priceInfo.GetBuyID(!ControlScript.Instance.premiumVersion)).localizedPriceString + "\n";
						break;
					default:
						tempPrice = "Not Available";
						break;
				}
			}
			catch (System.Exception)
			{
				tempPrice = "Not Available";
			}
        }

        Price.text = tempPrice;
    }

    /// <summary>
    /// Two vehicle types get their own colour, label and message; every other type keeps the buy
    /// styling and shows Not Available.
    /// </summary>
    string HandeleNones(Car info) {
        switch (info.GetVehicleType) {
			case Vehicles.TubeBuggy:
				ButtonBackground.color = Color.red;
				OwnedLabel.text = "GET FREE";
				return "Get Via YouTube Premotion";
            case Vehicles.FaceBookThumb:
                ButtonBackground.color = Color.blue;
                OwnedLabel.text = "Obtain";
                return "Like Us On FaceBook To Get";
            default:
				
				return "Not Available";
        }
        
    }

    #region  Buttons

    /// <summary>
    /// An equipped vehicle does nothing. An owned one becomes equipped in both the instance and
    /// static current-vehicle fields and in the save, then redraws as equipped and regenerates the
    /// properties hashtable. An unowned one requests a purchase with false.
    /// </summary>
    public void ButtonPressedResutls() {
        if (!equiped) {
            if (owned) {
                ControlScript.Instance.currentVehicle = thisCar.GetOldID;
                ControlScript.currentVehicleStatic = thisCar.GetOldID;
                SaveGameHandler.instance.SetEquippedVehicle(thisCar.GetOldID);
                SaveGameHandler.instance.SaveLocal(false);
                Refresh(SaveGameHandler.instance.GetCar(thisCar.GetSaveName),thisCar,true);
                MainUIControler.Instance.Refresh();
                CustomPropertiesHelper.instance.GenerateHashtable();
            }
            else {
                PurchaseManager.Instance.RequestVehiclePurchase(thisCar, currentVehical,false);
            }
        }
    }
    /// <summary>
    /// An owned pattern becomes the current car's colour name and is previewed if a vehicle exists;
    /// otherwise a purchase is requested and the UI is refreshed.
    /// </summary>
    public void ButtonPressedResutlsTexture() {
        if (owned) {
            SaveGameHandler.instance.GetCar().currentColour = TextureData.name;
			if (currentVehical)
			{
				currentVehical.Preview(TextureData);
			}
			MainUIControler.Instance.Refresh();
            CustomPropertiesHelper.instance.GenerateHashtable();
        }
        else {
            PurchaseManager.Instance.RequestPatternPurchese(TextureData);
            MainUIControler.Instance.Refresh();
        }
    }

    public void Clear() {
        OwnedLabel.text = string.Empty;
        Name.text = string.Empty;
        Price.text = string.Empty;
        if (currentVehical)
        {
			Destroy(currentVehical.gameObject);
        }
    }

    /// <summary>
    /// Unlike ButtonPressedResutls, an equipped vehicle opens customisation, equipping does not
    /// regenerate the properties hashtable, and purchases are requested with true.
    /// </summary>
    public void ButtonPresed() {
        if (equiped) {
            MainUIControler.Instance.GoToCustomise();
        }
        else if (owned) {
                ControlScript.Instance.currentVehicle = thisCar.GetOldID;
                ControlScript.currentVehicleStatic = thisCar.GetOldID;
                SaveGameHandler.instance.SetEquippedVehicle(thisCar.GetOldID);
                SaveGameHandler.instance.SaveLocal(false);
                Refresh(SaveGameHandler.instance.GetCar(thisCar.GetSaveName), thisCar, true);
                MainUIControler.Instance.Refresh();     
        }
        else {
            //Buy
            PurchaseManager.Instance.RequestVehiclePurchase(thisCar, currentVehical, true);
        }
    }


    #endregion
}
