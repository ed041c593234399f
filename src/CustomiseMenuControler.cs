/*
 * Runs the vehicle customisation screen, which shows one of three sub-panels at a time: paints
 * (basic, silver, gold and an advanced colour picker), patterns, or upgrades. Each Open method
 * first closes the other panels, and the paint and pattern panels only fill in when the preview
 * vehicle currentCar is marked Custom; otherwise NoLable shows a not-available message. Choices
 * are previewed on currentCar and, when applied, written to the equipped car's saved CarInfo,
 * saved with SaveLocal and followed by MainUIControler.Instance.Refresh. currentCar is set by the
 * caller before OpenCustom, and CloseCustom destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SDD.Events;


public class CustomiseMenuControler : MonoBehaviour {
    /// <summary>
    /// Editer
    /// </summary>
    #region Editer
    [SerializeField]
        List<CustomPatternUI> PatternsIcons;
    [SerializeField]
        CustomPatternUI PatternPrefab;
    [SerializeField]
        UIGrid Grid;
    [SerializeField]
        Transform IconSpawn;
    [SerializeField]
        UIScrollView View;

    /// <summary>
    /// Shows the not-available message; each Open method that succeeds clears it.
    /// </summary>
    [SerializeField]
        UILabel NoLable;

    [SerializeField]
        UIButton BuyTextureButton;
    [SerializeField]
        UILabel TexturePrice;

    [SerializeField]
        UILabel BoostLevel;

    [SerializeField]
        private Transform[] Camerapos;


    /// <summary>
    /// Preview vehicle shared by every panel; GarageControler assigns it when it is missing, and
    /// CloseCustom destroys it, after which Unity's null comparison treats it as missing again.
    /// </summary>
    [HideInInspector]
        public UIVehicleicon currentCar;


    #region ColorPicker

    [SerializeField]
        private UIWidget PaintArea;
    [SerializeField]
        private AdvancedPaint Advanced;
    /// <summary>
    /// Indexed by the code below as 0 basic, 1 silver, 2 gold.
    /// </summary>
    [SerializeField]
        private PaintScript[] Paints;



    #endregion
    #region Upgrade

    [SerializeField]private UIWidget Upgrade;

    [SerializeField]private UpgradeButtons[] Upgrades;

    #endregion

    #region Pattern
    /// <summary>
    /// Pattern that the buy/set button and camo label describe; set by loadPatterns and
    /// PreiviewPattern, read by RefreshBuyButton and BuyPattern.
    /// </summary>
    [SerializeField]
    private PatternData _selectedPattern;
    [SerializeField]
    private UILabel buyButton;

    [SerializeField]
    private UILabel buyPrice;

    [SerializeField]
    private UILabel camoName;


    [SerializeField]
    private GameObject patternUI;

    #endregion

    #endregion

    #region Controller

    #region Open/Close

    /// <summary>
    /// Vehicles marked Custom open on the paint panel; others, or no preview vehicle at all, open
    /// on upgrades, the only panel that does not read currentCar.
    /// </summary>
    public void OpenCustom() {
        gameObject.SetActive(true);
        if (currentCar) {
            currentCar.SetParent(IconSpawn, true);

            if (currentCar.Custom) {
                OpenPaints();
            }
            else {
                OpenUpgrades();
            }
        }
        else {
            OpenUpgrades();
        }
    }

    /// <summary>
    /// With no pattern icons, whichever of paints or upgrades is visible is reopened to rebuild its
    /// buttons; with icons, each one is refreshed against the equipped car. currentCar must be set,
    /// since setCar is called on it unconditionally.
    /// </summary>
    public void Refresh() {
        if (PatternsIcons.Count == 0) {
            if (PaintArea.gameObject.activeSelf) {
                OpenPaints();
            }
            else if (Upgrade.gameObject.activeSelf) {
                OpenUpgrades();
            }
        }
        else {
            CarData Data = ControlScript.Instance.carData;
            Car tempcar = Data.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());          
            foreach (CustomPatternUI temp in PatternsIcons) {
                temp.Refresh(tempcar.GetVehicleType, tempcar.GetName);
            }
        }
        currentCar.setCar();
    }
    /// <summary>
    /// Destroys the preview vehicle before closing the panels, so a later OpenCustom needs a new
    /// currentCar.
    /// </summary>
    public void CloseCustom() {
        gameObject.SetActive(false);
        if (currentCar) {
            Destroy(currentCar.gameObject);
        }
        ClosePaterns();
        CloseUpgrades();
        ClosePaints();
    }

    /// <summary>
    /// Icons are built only when the list is empty, so reopening while icons exist reuses them;
    /// ClosePaterns empties the list, forcing a rebuild next time.
    /// </summary>
    public void OpenPaterns() {
        CloseUpgrades();
        ClosePaints();
        if (currentCar.Custom) {
            NoLable.text = string.Empty;
            if (PatternsIcons.Count == 0) {
                StartCoroutine(loadPatterns());
            }
            patternUI.SetActive(true);
        }
        else {
            OpenInvalid();
        }
    }
    /// <summary>
    /// Replacing the list, not just destroying its items, is what lets OpenPaterns and Refresh see
    /// the panel as unpopulated.
    /// </summary>
    private void ClosePaterns() {
        if (PatternsIcons.Count != 0) {
            for (int i = 0; i < PatternsIcons.Count; i++) {
                Destroy(PatternsIcons[i].gameObject);
            }
            PatternsIcons = new List<CustomPatternUI>();
        }
        patternUI.SetActive(false);

        View.ResetPosition();
    }


    /// <summary>
    /// Sets up the three paint buttons from the saved CarInfo of the car returned by GetCurrentCar.
    /// Unbought paints get a price label, bought ones a flag saying whether they are the applied
    /// paint type.
    /// </summary>
    public void OpenPaints() {
        CloseUpgrades();
        ClosePaterns();

        if (currentCar.Custom) {
            NoLable.text = string.Empty;

            CarData Data = ControlScript.Instance.carData;
            Car tempcar = Data.GetCurrentCar();
            Advanced.gameObject.SetActive(false);
            PaintArea.gameObject.SetActive(true);

            CarInfo temp = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);
            // A basicPaint of 0 shows the button with a fixed 100cr price; otherwise it is set up
            // as bought and never marked as applied.
            if (temp.basicPaint == 0) {
                Paints[0].Setup("100cr", this);
            }
            else {
                Paints[0].Setup(this, false);
            }

            // CheckPaintExists returns -1 when the car has no gold entry, in which case the gold
            // button is not set up at all.
            int find = temp.CheckPaintExists("Gold");
            if (find != -1) {
                if (temp.paintBought[find].bought) {
                    Paints[2].Setup(this, temp.PaintType == PaintType.gold);
                }
                else {
                    // Builds other than GOOGLE show the credit price from the pattern table;
                    // GOOGLE builds show the store's localized price for the car's gold product
                    // ID.
                    if (ControlScript.Instance.Build != buildType.GOOGLE) {
                        Paints[2].Setup(ControlScript.Instance.carData.GetPatternbyName("Gold").price +"cr", this);
                    }
                    else {
                        Paints[2].Setup(Unibiller.GetPurchasableItemById(tempcar.GetGoldID(!ControlScript.Instance.premiumVersion)).localizedPriceString, this);
                    }
                }
            }

            // Same steps as gold, for silver and button 1, using the chrome product ID.
            find = temp.CheckPaintExists("Silver");
            if (find != -1) {
                if (temp.paintBought[find].bought) {
                    Paints[1].Setup(this, temp.PaintType == PaintType.silver);
                }
                else {
                    if (ControlScript.Instance.Build != buildType.GOOGLE) {
                        Paints[1].Setup(ControlScript.Instance.carData.GetPatternbyName("Silver").price + "cr", this);
                    }
                    else {
                        Paints[1].Setup(Unibiller.GetPurchasableItemById(tempcar.GetChromeID(!ControlScript.Instance.premiumVersion)).localizedPriceString, this);
                    }
                }
            }
        }
        else {
            OpenInvalid();
        }

    }
    private void OpenInvalid() {
        NoLable.text = "Not avaliable for this vehicle";
    }
    /// <summary>
    /// Hides both the basic and advanced paint panels, then calls setCar on the preview vehicle if
    /// one exists.
    /// </summary>
    private void ClosePaints() {
        PaintArea.gameObject.SetActive(false);
        Advanced.gameObject.SetActive(false);
        if (currentCar) {
            currentCar.setCar();
        }
    }

    /// <summary>
    /// Works without currentCar and reads the equipped car's saved stats for every upgrade button.
    /// </summary>
    public void OpenUpgrades() {
        NoLable.text = string.Empty;

        ClosePaterns();
        ClosePaints();
        Upgrade.gameObject.SetActive(true);
        CarInfo info = SaveGameHandler.instance.GetCar();

        // The achievement trigger is hit each time this panel opens while all four stats equal 6.
        if (info.topSpeed == 6 && info.handling == 6 && info.brakes == 6 && info.acceleration == 6) {
            AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");
        }


        foreach (UpgradeButtons temp in Upgrades) {
            temp.SetUp(info);
        }

        // Levels 1 to 4 map to 25% steps, so level 3 shows +75%; any other value, including 0 or
        // anything above 4, shows +0%.
        switch (SaveGameHandler.instance.GetBoostLevel()) {
            case 4:
                BoostLevel.text = "Boost: +100%";
                break;
            case 3:
                BoostLevel.text = "Boost: +75%";
                break;
            case 2:
                BoostLevel.text = "Boost: +50%";
                break;
            case 1:
                BoostLevel.text = "Boost: +25%";
                break;
            default:
                BoostLevel.text = "Boost: +0%";
                break;
        }

    }
    private void CloseUpgrades() {
        Upgrade.gameObject.SetActive(false);
    }
    #endregion

    #region Patterns

    /// <summary>
    /// All work runs synchronously on the coroutine's first step; the final yield only ends it at
    /// end of frame. The loop starts at index 2, so the first two pattern entries never get icons.
    /// Patterns priced 0 get no icon but can still become the selection when their name matches the
    /// car's current colour, compared case-insensitively.
    /// </summary>
    public IEnumerator loadPatterns() {
        CarData Data = ControlScript.Instance.carData;
        Car tempcar = Data.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

        MainUIControler.Instance.SendAnaliticsScreenHit("Pattern Menu");
        _selectedPattern = new PatternData();
        for (int i = 2; i < Data.NumberOfPatterns; i++) {
            PatternData tempdata = Data.GetPatternbyInt(i);
            if (tempdata.price != 0) {
                CustomPatternUI temp = Instantiate(PatternPrefab) as CustomPatternUI;
                temp.Setup(Data.GetPatternbyInt(i), tempcar.GetVehicleType, tempcar.GetName, this);
                // Parenting keeps the world transform, so local scale is reset to 1 afterwards to
                // keep icons at prefab size inside the grid.
                temp.transform.parent = Grid.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
                PatternsIcons.Add(temp);
            }
            if (tempdata.name.ToLower() == SaveGameHandler.instance.GetCar().currentColour.ToLower()) {
                _selectedPattern = tempdata;
            }

        }
        // When no pattern matched the current colour, the entry at index 2 becomes the selection.
        if (_selectedPattern.name == string.Empty) {
            _selectedPattern = Data.GetPatternbyInt(2);
        }
        RefreshBuyButton();
        Grid.Reposition();
        View.ResetPosition();

        yield return new WaitForEndOfFrame();
    }

    public void ShowGold() {
        PreiviewPattern(ControlScript.Instance.carData.GetPatternbyName("Gold"));
    }

    public void ShowSilver() {
        PreiviewPattern(ControlScript.Instance.carData.GetPatternbyName("Silver"));
    }

    /// <summary>
    /// Ownership is checked per car name and pattern name: owned shows SET/OWNED, otherwise BUY
    /// with the price in credits.
    /// </summary>
    private void RefreshBuyButton() {
        if (SaveGameHandler.instance.OwnPremiumSkins(SaveGameHandler.instance.GetCar().name, _selectedPattern.name)) {
            buyButton.text = "SET";
            buyPrice.text = "OWNED";
        }
        else {
            buyButton.text = "BUY";
            buyPrice.text = _selectedPattern.price + " CR";
        }
        camoName.text = CustomPatternUI.SplitAtCaptial(_selectedPattern.name);
    }

    /// <summary>
    /// Changes only the selection, the button labels and the preview; nothing is saved here.
    /// </summary>
    public void PreiviewPattern(PatternData data) {

        _selectedPattern = data;
        RefreshBuyButton();
        currentCar.Preview(data);
    }

    /// <summary>
    /// An owned pattern is applied by name, saved, and pushed to the UI and to
    /// CustomPropertiesHelper's hashtable; an unowned one only raises a purchase request and
    /// changes no local state.
    /// </summary>
    public void BuyPattern() {
        if (SaveGameHandler.instance.OwnPremiumSkins(SaveGameHandler.instance.GetCar().name, _selectedPattern.name)) {
            SaveGameHandler.instance.GetCar().CurrentColour = _selectedPattern.name;
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
            CustomPropertiesHelper.instance.GenerateHashtable();
        }
        else {
            PurchaseManager.Instance.RequestPatternPurchese(_selectedPattern);
        }
    }

    #endregion

    #region ColourPicker

    /// <summary>
    /// Previews a random colour on the car's default colour data; each channel comes from
    /// Random.Range(0, 1) on floats, which includes both ends. Nothing is saved.
    /// </summary>
    public void RandomColour() {
        ColourData tempData = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetDefaultColour;
        tempData.colour = new Color(Random.Range(0.0f, 1), Random.Range(0.0f, 1), Random.Range(0.0f, 1));
        currentCar.Preview(tempData);
    }

    /// <summary>
    /// Advances the preview vehicle to its next basic colour without saving.
    /// </summary>
    public void PreiviewColour() {
        currentCar.NextBasic();
    }
    /// <summary>
    /// Advances the basic colour and saves it as a Custom colour with basic paint type; the
    /// achievement tracker receives the preset's own name rather than Custom.
    /// </summary>
    public void NextColour() {
        ColourData tempData = currentCar.NextBasic();
        CarInfo current = SaveGameHandler.instance.GetCar();
        current.CurrentColour = "Custom";

        current.SetColour(tempData.colour, true);
        current.PaintType = PaintType.basic;
        SaveGameHandler.instance.SaveLocal(false);

        AchievementTriggerManager.Instance.CurrentColour = tempData.name;

        MainUIControler.Instance.SendAnaliticsHit("Customise", "Paint", "Preset", -1);
        MainUIControler.Instance.Refresh();
    }
    /// <summary>
    /// Always previews; only apply = true writes the colour, basic paint type and Custom name to
    /// the save and reports it.
    /// </summary>
    public void UseColour(Color newColour, bool apply = false) {
        ColourData temp;
        temp = new ColourData();
        temp.name = "Custom";
        temp.colour = newColour;
        currentCar.Preview(temp);
        if (apply) {
            CarInfo current = SaveGameHandler.instance.GetCar();
            current.PaintType = PaintType.basic;
            current.SetColour(newColour, true);
            current.CurrentColour = "Custom";
            SaveGameHandler.instance.SetCar(current);
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
            AchievementTriggerManager.Instance.CurrentColour = "Custom";
            // Color channels run from 0 to 1: full red with green and blue under 20 of 255.
            if (newColour.r == 1 && newColour.g < 20 / 255f && newColour.b < 20 / 255f) {
                AchievementTriggerManager.Instance.CurrentColour = "Red";
            }
            MainUIControler.Instance.SendAnaliticsHit("Customise", "Paint", "Advanced", -1);
        }

    }
    /// <summary>
    /// Reads the advanced panel's state before changing anything: if it was hidden (active false),
    /// PaintArea is hidden and SetUp gets true; if it was shown, PaintArea is shown, SetUp gets
    /// false, and OpenPaints rebuilds the basic panel and hides Advanced.
    /// </summary>
    public void toggleAdvance() {
        bool active = Advanced.gameObject.activeSelf;
        PaintArea.gameObject.SetActive(active);
        Advanced.SetUp(SaveGameHandler.instance.GetCar().GetColour(), this, !active);
        if (active) {
            OpenPaints();
            currentCar.setCar();
        }
    }

    /// <summary>
    /// Toggles gold: applied gold reverts to basic, anything else becomes gold. Both branches reset
    /// customColour to white (1, 1, 1) and mirror the paint type into CustomPropertiesHelper before
    /// saving. Ownership is not checked here.
    /// </summary>
    public void EquipGold() {
        CarInfo info = SaveGameHandler.instance.GetCar();
        colour defaultColour;
        defaultColour = new colour();
        defaultColour.r = 1;
        defaultColour.g = 1;
        defaultColour.b = 1;
        if (info.PaintType == PaintType.gold) {
            info.PaintType = PaintType.basic;
            CustomPropertiesHelper.instance.paintType = PaintType.basic;
            info.customColour = defaultColour;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
        }        
        else {
            info.PaintType = PaintType.gold;
            info.customColour = defaultColour;
            CustomPropertiesHelper.instance.paintType = PaintType.gold;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
        }
    }

    /// <summary>
    /// Same toggle as EquipGold, for silver.
    /// </summary>
    public void EquipSilver() {
        CarInfo info = SaveGameHandler.instance.GetCar();
        colour defaultColour;
        defaultColour = new colour();
        defaultColour.r = 1;
        defaultColour.g = 1;
        defaultColour.b = 1;
        if (info.PaintType == PaintType.silver) {
            info.PaintType = PaintType.basic;
            CustomPropertiesHelper.instance.paintType = PaintType.basic;
            info.customColour = defaultColour;            
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
        }
        else {
            info.PaintType = PaintType.silver;
            info.customColour = defaultColour;
            CustomPropertiesHelper.instance.paintType = PaintType.silver;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal(false);
            MainUIControler.Instance.Refresh();
        }
    }

	/// <summary>
	/// Only customizable vehicles are reset: the default colour's name and value are restored with
	/// basic paint, saved, and previewed. Unlike the other colour setters, SetColour gets false
	/// here.
	/// </summary>
	public void ResetCar()
	{
		Car data = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
		if (data.isCustomizable)
		{
			ColourData temp = data.GetDefaultColour;
			CarInfo info = SaveGameHandler.instance.GetCar();
			info.CurrentColour = temp.name;
			info.SetColour(temp.colour, false);
			info.PaintType = PaintType.basic;
			SaveGameHandler.instance.SaveLocal(false);
			MainUIControler.Instance.Refresh();
			currentCar.Preview(temp);
		}
	}
    #endregion 
    #endregion
}
