/*
 * Drives one reusable NGUI popup panel: each public Open or Show method fills it with titles, body
 * text, a background colour, a set of visible buttons and sometimes a spawned 3D object, then
 * activates it. Those methods also store what a press should act on in private fields:
 * coin-purchase callbacks, a purchasable item, the vehicle or pattern on offer, two rating-screen
 * flags and the full-width button's action. LeftButtonEvent, RightButtonEvent and FullButtonEvent
 * read that state in a fixed order to pick an action. Clear wipes most of it and destroys the
 * spawned object, and Close also hides the panel and notifies MainUIControler.
 */
using System;
using UnityEngine;
using SDD.Events;

public class Notification : MonoBehaviour
{
    //Background SPrite drag the sprite in here
    [SerializeField]
    private UISprite Background;
    [SerializeField]
    private UILabel Title;
    [SerializeField]
    private UILabel Subtitle;
    [SerializeField]
    private UILabel MainBody;
    [SerializeField]
    private UILabel SubBody;
    [SerializeField]
    private UILabel CostLable;
    //Drag the object inwhitch you want a car to be spawned in here
    [SerializeField]
    private Transform Prfablocation;

    [SerializeField]
    private UIButton LeftButton;
    [SerializeField]
    private UILabel LeftButtonLabel;
    [SerializeField]
    private UIButton RightButton;
    [SerializeField]
    private UILabel RightButtonLabel;
    [SerializeField]
    private UIButton FullButton;
    [SerializeField]
    private UILabel FullButtonLabel;
    [SerializeField]
    private UIButton CloseButton;

    [SerializeField]
    private Color ButtonColour;
    [SerializeField]
    private UITexture Pattern;
    [SerializeField]
    private GameObject CoinObject;
    [SerializeField]
    private GameObject LoadingIcon;
    [SerializeField]
    private GameObject Stars;



    /// <summary>
    /// Action for the full-width button, run by FullButtonEvent. Clear does not reset it, so it
    /// keeps the last handler assigned until another Open method replaces it.
    /// </summary>
    private Action FullButtonPressEvent;
    /// <summary>
    /// When non-null, LeftButtonEvent passes VehicletoBuy to this callback before it checks any
    /// other left-button case.
    /// </summary>
    private Action<Car> BuyCarWithCoinsEvent;
    private Action<PatternData> BuyPatternEvent;
    /// <summary>
    /// Holds both the paint purchase callback and the confirm callback from OpenConformation. Both
    /// run from the same LeftButtonEvent branch.
    /// </summary>
    private Action BuyPaintEvent;
    /// <summary>
    /// Assigned nowhere in the code shown here. Right-button IAP purchases go through BuyItem
    /// instead.
    /// </summary>
    private Action<PurchasableItem> BuyIapEvent;
    /// <summary>
    /// The two screen flags pick the rating flow in both button handlers. OpenEnjoyingScreen sets
    /// EnjoyAppScreen, and a left press there moves to OpenRateUsScreen, which sets RateAppScreen.
    /// </summary>
    private bool EnjoyAppScreen;
    private bool RateAppScreen;
    private bool isAmazon;
    private bool isPremium;
    /// <summary>
    /// When non-null, RightButtonEvent sends this item to PurchaseManager.PurchaseWithIAP ahead of
    /// any other right-button case.
    /// </summary>
    private PurchasableItem BuyItem;
    private Car VehicletoBuy;
    private PatternData PaterntoBuy;

    /// <summary>
    /// The single 3D object spawned under Prfablocation, either a vehicle icon copy or a coin.
    /// Clear destroys it, so each Close removes it.
    /// </summary>
    private GameObject Display3d;

    /// <summary>
    /// Shows a yes/no prompt. The callback is stored in BuyPaintEvent, so "Ok" runs it through
    /// LeftButtonEvent's third check. With no item set, "Cancel" falls through RightButtonEvent to
    /// Close unless a rating flag is still set.
    /// </summary>
    public void OpenConformation(string msg, Action callback)
    {
        // Clears the other callbacks first, because LeftButtonEvent runs the first non-null one
        // and a leftover vehicle or pattern callback would take priority.
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        BuyItem = null;
        Background.color = Color.green;
        // Puts the left button back to the normal colour, since LeftButtonEvent treats Color.blue
        // as the "buy coins" error screen.
        LeftButton.defaultColor = ButtonColour;

        Title.text = "Are you sure";
        Subtitle.text = string.Empty;
        
        MainBody.text = msg;
        
        SubBody.text = string.Empty;
        LeftButtonLabel.text = "Ok";
        RightButtonLabel.text = "Cancel";
        
        BuyPaintEvent = callback;
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);
        FullButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }


    /// <summary>
    /// Builds the vehicle purchase screen from the car's purchase type, narrowed by IapAllowed. For
    /// example, a car priced 500 with type EitherCoinOrIAP and IapAllowed true shows
    /// "500\nCredits", a "BUY" button that calls BuyWithCoinsEvent with the car, and "Buy with
    /// cash", which buys BuyItem through IAP.
    /// </summary>
    public void OpenBuyVehicle(Car Vehicle, UIVehicleicon IcontoPass, Action<Car> BuyWithCoinsEvent, bool IapAllowed = true)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        BuyItem = null;
        Background.color = Color.green;
        LeftButton.defaultColor = ButtonColour;

        Title.text = "Buy " + CustomPatternUI.SplitAtCaptial(Vehicle.GetName);
        Subtitle.text = string.Empty;
        MainBody.text = string.Empty;
        TransactionType CarType = Vehicle.GetPurchaseType;

        // When IAP is not allowed, an IAP-only car becomes None and is handled by the final else
        // branch. An either-type car becomes Coins instead.
        if (CarType == TransactionType.IAP)
        {
            if (IapAllowed)
            {
                // The premium flag picks which store ID to look up: GetBuyID(false) for premium
                // builds and GetBuyID(true) otherwise.
                if (ControlScript.Instance.premiumVersion)
                {
                    BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(false));
                }
                else
                {
                    BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(true));
                }
            }
            else
            {
                CarType = TransactionType.None;
            }
        }

        if (CarType == TransactionType.EitherCoinOrIAP)
        {
            if (IapAllowed)
            {
                if (ControlScript.Instance.premiumVersion)
                {
                    BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(false));
                }
                else
                {
                    BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(true));
                }
            }
            else
            {
                CarType = TransactionType.Coins;
            }
        }

        // Stored so that LeftButtonEvent can hand this car to BuyCarWithCoinsEvent.
        VehicletoBuy = Vehicle;
        if (CarType == TransactionType.EitherCoinOrIAP)
        {
            SubBody.alignment = NGUIText.Alignment.Left;
            SubBody.text = Vehicle.GetPrice + "\nCredits";
            LeftButtonLabel.text = "BUY";
            // CostLable shows the store price next to the cash option. Only this branch fills it,
            // and Clear empties it.
            CostLable.text = BuyItem.localizedPriceString;
            BuyCarWithCoinsEvent = BuyWithCoinsEvent;

            RightButtonLabel.text = "Buy with cash";
            LeftButton.gameObject.SetActive(true);
            RightButton.gameObject.SetActive(true);
            FullButton.gameObject.SetActive(false);
        }
        else if (CarType == TransactionType.Coins)
        {
            SubBody.alignment = NGUIText.Alignment.Left;
            SubBody.text = Vehicle.GetPrice + "\n Credits";
            LeftButtonLabel.text = "BUY";
            BuyCarWithCoinsEvent = BuyWithCoinsEvent;
            LeftButton.gameObject.SetActive(true);
            RightButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(false);
        }
        else if (CarType == TransactionType.IAP)
        {
            // IAP-only hides the left button, so the only purchase route is the right button with
            // BuyItem set above.
            SubBody.alignment = NGUIText.Alignment.Center;
            SubBody.text = BuyItem.localizedPriceString;
            RightButtonLabel.text = "Buy with cash";
            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(true);
            FullButton.gameObject.SetActive(false);
        }
        else
        {
            SubBody.alignment = NGUIText.Alignment.Center;
            // With no coin or IAP route, PumpkinKart offers only a full-width Close. The other
            // types keep a left button wired to the same coin callback, which the caller can use
            // for its own unlock action.
            if (Vehicle.GetVehicleType == Vehicles.PumpkinKart)
            {
                SubBody.text = "NOT AVAILABLE";
                LeftButton.gameObject.SetActive(false);
                RightButton.gameObject.SetActive(false);
                FullButton.gameObject.SetActive(true);
                FullButtonPressEvent = Close;
                FullButtonLabel.text = "Close";
            }
            else
            {
                if (Vehicle.GetVehicleType == Vehicles.FaceBookThumb)
                {
                    SubBody.text = "Like Us On FaceBook Get";
                    LeftButtonLabel.text = "Learn More";
                }
                else if (Vehicle.GetVehicleType == Vehicles.TubeBuggy)
                {
                    SubBody.text = "Make A Video to get";
                    LeftButtonLabel.text = "Learn More";
                }
                BuyCarWithCoinsEvent = BuyWithCoinsEvent;
                LeftButton.gameObject.SetActive(true);
                RightButton.gameObject.SetActive(false);
                FullButton.gameObject.SetActive(false);
            }

        }


        // Copies the passed icon instead of moving it, so the caller's icon stays in place. The
        // copy becomes Display3d, and Clear destroys it.
        UIVehicleicon Icon = Instantiate(IcontoPass) as UIVehicleicon;
        Display3d = (Icon).gameObject;
        // Passes this panel's layer to the copy through SetLayer.
        Icon.SetLayer(this.gameObject.layer);
        // Setting transform.parent keeps the world position, so the next two lines reset local
        // position and scale to fit the copy to Prfablocation.
        Display3d.transform.parent = Prfablocation;
        Display3d.transform.localPosition = Vector3.zero;
        Display3d.transform.localScale = new Vector3(1, 1, 1);
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }


    /// <summary>
    /// Shows a coin purchase for a decal pattern. Its texture goes into the Pattern preview, and
    /// Clear nulls it again. The subtitle names the player's current car from ControlScript.
    /// </summary>
    public void OpenBuyPattern(PatternData Data, Action<PatternData> BuyWithCoinsEvent)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        BuyItem = null;
        PaterntoBuy = Data;
        Background.color = Color.green;
        LeftButton.defaultColor = ButtonColour;
        Pattern.mainTexture = Data.pattern.mainTexture;

        Title.text = "Buy Decal";
        Subtitle.text = "Unlock " + CustomPatternUI.SplitAtCaptial(Data.name) + " for the " + ControlScript.Instance.carData.GetCurrentCar().GetUIName;
        MainBody.text = string.Empty;
        
        SubBody.alignment = NGUIText.Alignment.Left;
        SubBody.text = Data.price + "\n Credits";
        LeftButtonLabel.text = "BUY";
        // Stored so that LeftButtonEvent passes PaterntoBuy to it. The car and paint callbacks
        // were cleared above, so this branch is the one reached.
        BuyPatternEvent = BuyWithCoinsEvent;
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the not-enough-credits error. For example, difrence 200 gives "You need 200 more
    /// credits to unlock the " followed by the split name. The blue left button colour is what
    /// sends a later left press to the shop.
    /// </summary>
    public void OpenPurchaseErrorCoin(int difrence, string PurchaseName)
    {
        string message = "You need "+ difrence + " more credits to unlock the " + CustomPatternUI.SplitAtCaptial(PurchaseName);
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);
        CloseButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);



        // This colour survives the Clear inside OpenPurchaseError, because Clear does not reset
        // defaultColor. It stays until an Open method sets ButtonColour again.
        LeftButton.defaultColor = Color.blue;
        RightButtonLabel.text = "CLOSE";
        LeftButtonLabel.text = "BUY\nCOINS";

        // doButtons comes from PhotonNetwork.inRoom. Inside a room, the buy-coins and close
        // buttons give way to a single full-width Close. Outside one, both buttons stay visible.
        OpenPurchaseError(message, "Purchase Failed", "Not enough credits", PhotonNetwork.inRoom);
    }
    /// <summary>
    /// Shared red error layout. Clear runs first, so any pending purchase callbacks and items are
    /// dropped before the error is shown.
    /// </summary>
    private void OpenPurchaseError(string errormsg, string ErroName, string ErrorSubtitle, bool doButtons = true)
    {
        Clear();
        Background.color = Color.red;
        Title.text = ErroName;
        Subtitle.text = ErrorSubtitle;
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
        MainBody.text = errormsg;
        if (doButtons)
        {
            RightButtonLabel.text = string.Empty;
            LeftButtonLabel.text = "BuyMoreCoins";
            FullButtonLabel.text = "Close";
            VehicletoBuy = null;
            BuyItem = null;
            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(true);
            FullButtonPressEvent = Close;
        }
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }


    /// <summary>
    /// Does not call Clear, so the callbacks and BuyItem from the purchase screen stay set. The
    /// left and right buttons are hidden here, so those fields cannot fire from this screen.
    /// </summary>
    public void OpenPurchaseSuccess(string PurchaseName, string MainText)
    {
        Title.text = "Congratulations";
        Subtitle.text = "You now own " + CustomPatternUI.SplitAtCaptial(PurchaseName);
        MainBody.text = MainText;
        Background.color = Color.green;
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
    }


    /// <summary>
    /// The price text is fixed at "100 Credits" whatever PaintType is passed. The actual purchase
    /// is left to the BuyPaint callback, run from the left button.
    /// </summary>
    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        Background.color = Color.green;
        LeftButton.defaultColor = ButtonColour;

        Title.text = "Buy " + currentcar.GetUIName + " Basic Paint ";
        Subtitle.text = string.Empty;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = "100 Credits";
        LeftButtonLabel.text = "BUY";
        BuyPaintEvent = BuyPaint;
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }


    public void OpenIapPaint(PurchasableItem item)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        // Unlike most Open methods, this sets BuyItem directly, so the only visible action button,
        // "Buy with cash", buys this item.
        BuyItem = item;
        Background.color = Color.green;
        LeftButton.defaultColor = ButtonColour;

        Title.text = "Buy "+ item.name;
        Subtitle.text = string.Empty;
        MainBody.text = item.localizedDescription;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = BuyItem.localizedPriceString;
        RightButtonLabel.text = "Buy with cash";
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(true);
        FullButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void OpenIAPFailed(Unibill.PurchaseFailedEvent itemBoughtevent)
    {
        // A user cancellation shows nothing and leaves the panel as it was. Every other failure
        // reason gets the red error layout with the store's message.
        if(itemBoughtevent.Reason != Unibill.PurchaseFailureReason.UserCancelled)
        {
            Title.text = "In-app purchase Failed";
            Subtitle.text = "Purchase of " + itemBoughtevent.PurchasedItem.name + " failed";
            MainBody.text = itemBoughtevent.Message;
            Background.color = Color.red;
            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(true);
            FullButtonPressEvent = Close;

            FullButtonLabel.text = "Close";
            CloseButton.gameObject.SetActive(true);
            gameObject.SetActive(true);
            SubBody.text = string.Empty;
            CostLable.text = string.Empty;
        }
    }

    /// <summary>
    /// The restored flag chooses between a green list of restored purchases and a fixed red failure
    /// message. Both use the same single Close button.
    /// </summary>
    public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        if (restored)
        {
            Title.text = "Transactions Restored";
            MainBody.text = restoredlist;
            Background.color = Color.green;
        }
        else
        {
            Title.text = "Transactions Restored Failed";
            MainBody.text = "Failed to Restore In-App Purchases";
            Background.color = Color.red;
        }
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
    }


    /// <summary>
    /// With isCoin true, a coin object is spawned under Prfablocation and amount is shown under the
    /// message.
    /// </summary>
    public void ShowPushNote(string Message, bool isCoin = false, string amount ="")
    {
        Clear();
        Title.text = "Notification";
        MainBody.text = Message;
        if (isCoin)
        {
            DisplyCoin();
            SubBody.text = amount;
        }
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }


    /// <summary>
    /// A days value of 0 is treated as the last reward. For example, amount 50, days 3 and
    /// nextAmount 75 give " Day 3 Reward: 50 cr" and " Come back tomorrow for 75 credits!".
    /// </summary>
    public void OpenDailyLogin(int amount, int days, int nextAmount)
    {
        Clear();
        Title.text = "Daily Login Bonus";
        if (days == 0)
        {
            MainBody.text = "Final Day  Reward: " + amount + " cr";
            SubBody.text = "Final bonus awarded!";
        }
        else
        {
            SubBody.text = " Come back tomorrow for " + nextAmount + " credits!";
            MainBody.text = " Day " + days + " Reward: " + amount + " cr";
        }
        DisplyCoin();
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Clear resets both rating flags, so RateAppScreen is set afterwards. That flag makes Rate and
    /// Remind Me Later take the rating branches in the button handlers.
    /// </summary>
    public void OpenRateUsScreen()
    {
        Clear();
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        RateAppScreen = true;
        EnjoyAppScreen = false;

        Title.text = "Rate Us";
        MainBody.text = "Mind rating us on the app store?";
        SubBody.text = string.Empty;
        // Clear hides Stars, so they show only on this screen until the next Clear.
        Stars.SetActive(true);
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);
        FullButton.gameObject.SetActive(false);

        LeftButtonLabel.text = "Rate";
        RightButtonLabel.text = "Remind Me Later";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Stores the premium and Amazon flags before Clear, because Clear leaves them alone. The
    /// premium flag then picks the store page if the player goes on to rate.
    /// </summary>
    public void OpenEnjoyingScreen(bool Premium, bool Amazon)
    {
        isPremium = Premium;
        isAmazon = Amazon;
        Clear();
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        RateAppScreen = false;
        EnjoyAppScreen = true;
        LeftButton.defaultColor = ButtonColour;

        Title.text = "LEVEL UP!";
        MainBody.text = "Enjoying yourself?";
        SubBody.text = string.Empty;
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);
        FullButton.gameObject.SetActive(false);

        LeftButtonLabel.text = "Yes";
        RightButtonLabel.text = "No";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }





    /// <summary>
    /// The same amount is used both for the reward shown now and for the one promised in an hour.
    /// </summary>
    public void OpenHourLogin(int amount)
    {
        Clear();
        Title.text = "Hourly Login Bonus";
        SubBody.text = " Come back in an hour for another " + amount + " credits!";
        MainBody.text = " Reward: " + amount + " cr";
        DisplyCoin();
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    public void OpenError(string ErrorTitle, string MsgBody)
    {
        Clear();
        Title.text = ErrorTitle;
        SubBody.text = MsgBody;
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonPressEvent = Close;

        FullButtonLabel.text = "Close";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides every button, including CloseButton, so none of this panel's handlers can dismiss the
    /// screen. Another call has to replace or close it.
    /// </summary>
    public void OpenLoadingMessage(string title, string msgBody)
    {
        Clear();
        Title.text = title;
        SubBody.text = msgBody;
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);
        FullButtonLabel.text = string.Empty;
        CloseButton.gameObject.SetActive(false);
        gameObject.SetActive(true);
        LoadingIcon.SetActive(true);
        Stars.SetActive(false);
    }

    /// <summary>
    /// Does not call Clear, so any body text or 3D object from an earlier screen stays. The
    /// full-width "back" button runs BackToMainMenu, and FullButtonEvent then closes again.
    /// </summary>
    public void OpenReconnecting(string MsgBody)
    {
        Title.text = "Trying to reconnect!";
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        SubBody.text = MsgBody;
        FullButtonPressEvent = BackToMainMenu;
        FullButtonLabel.text = "back";
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        LoadingIcon.SetActive(true);
    }

    /// <summary>
    /// Spawns a fresh coin as Display3d. After parenting, local position and scale are reset so the
    /// coin sits at Prfablocation's origin.
    /// </summary>
    private void DisplyCoin()
    {
        Display3d = (GameObject)Instantiate(CoinObject);
        Display3d.transform.parent = Prfablocation;
        Display3d.transform.localPosition = Vector3.zero;
        Display3d.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Checks run in priority order: car callback, pattern callback, paint or confirm callback,
    /// blue "buy coins" colour, Enjoying screen, Rate screen, then plain close. Open methods
    /// therefore null the callbacks they don't use, or an old callback would run first.
    /// </summary>
    public void LeftButtonEvent()
    {
        if (BuyCarWithCoinsEvent != null)
        {
            BuyCarWithCoinsEvent(VehicletoBuy);
        }
        else if (BuyPatternEvent != null)
        {
            BuyPatternEvent(PaterntoBuy);
        }
        else if (BuyPaintEvent != null)
        {
            BuyPaintEvent();
        }
        else if (LeftButton.defaultColor == Color.blue)
        {
            // Close runs before the shop opens, so the popup is hidden and CloseNote is sent
            // before the navigation.
            Close();
            MainUIControler.Instance.GoToShop();
        }
        else if (EnjoyAppScreen)
        {
            OpenRateUsScreen();
        }
        else if (RateAppScreen)
        {            
            // Stores 3 under "RateUsReminder", which the log line describes as never asking again.
            // The "No" answer on the Enjoying screen stores the same value.
            PlayerPrefs.SetInt("RateUsReminder", 3);
            DB.Log(DB.Dave, "A Reminder Has Been Set to Never ask the user to rate the game.");
            Close();
            if (isPremium)
            {
                Application.OpenURL("market://details?id=com.example.StuntSimulator");
            }
            else
            {
                // Non-premium players get a store page chosen by ControlScript's build type. Any
                // unlisted build falls back to the same page as normalFree.
                switch(ControlScript.Instance.Build)
                {
                    case buildType.normalFree:
                        Application.OpenURL("market://details?id=com.example.StuntCarDrivingSimulator");                        
                        break;
                    case buildType.SuperBike:
                        Application.OpenURL("market://details?id=com.example.StuntBikeSimulator");                        
                        break;
                    case buildType.HoverBord:
                        Application.OpenURL("market://details?id=com.example.HoverboardRacing");                        
                        break;
                    case buildType.Tank:
                        Application.OpenURL("market://details?id=com.example.TankRacing");                        
                        break;
                    default:
                        Application.OpenURL("market://details?id=com.example.StuntCarDrivingSimulator");
                        break;
                }                                
            }
            RateAppScreen = false;
        }

        else
        {
            Close();

        }
    }



    /// <summary>
    /// Order of checks: pending IAP item, then Enjoying "No", then Rate "Remind Me Later",
    /// otherwise close. An IAP purchase leaves the panel open.
    /// </summary>
    public void RightButtonEvent()
    {
        if(BuyItem != null)
        {
            PurchaseManager.Instance.PurchaseWithIAP(BuyItem);
        }
        else if (EnjoyAppScreen)
        {
            PlayerPrefs.SetInt("RateUsReminder", 3);
            DB.Log(DB.Dave, "A Reminder Has Been Set to Never ask the user to rate the game.");
            Close();
        }
        else if (RateAppScreen)
        {            
            // Stores 2, which the log line describes as asking again later. This is the only path
            // here that stores that value.
            PlayerPrefs.SetInt("RateUsReminder", 2);
            DB.Log(DB.Dave, "A Reminder Has Been Set to ask the player to rate the game later.");
            Close();
        }
        else
        {
            Close();
        }
    }


    /// <summary>
    /// Runs the stored action, then Close. When the action is Close or BackToMainMenu, the panel
    /// closes twice.
    /// </summary>
    public void FullButtonEvent()
    {
        FullButtonPressEvent();
        Close();
    }
    /// <summary>
    /// Turns off reconnect and goes to the landing screen. BackToSinglePlayer below does the same
    /// but goes to single player.
    /// </summary>
    public void BackToMainMenu()
    {
        MainUIControler.Instance.DisableReconnect();
        MainUIControler.Instance.GoToLanding();
        Close();
    }
    public void BackToSinglePlayer()
    {
        MainUIControler.Instance.DisableReconnect();
        MainUIControler.Instance.GoToSinglePlayer();
        Close();
    }

    /// <summary>
    /// Resets the labels and runs Clear, which drops callbacks and destroys Display3d. It then
    /// hides the panel and tells MainUIControler through CloseNote.
    /// </summary>
    public void Close()
    {
        Title.alignment = NGUIText.Alignment.Center;
        Title.text = string.Empty;
        Subtitle.alignment = NGUIText.Alignment.Center;
        Subtitle.text = string.Empty;
        MainBody.alignment = NGUIText.Alignment.Center;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = string.Empty;
        Clear();
        gameObject.SetActive(false);
        MainUIControler.Instance.CloseNote();
    }
    /// <summary>
    /// Clear resets text, callbacks, both rating flags and the 3D display but leaves the panel
    /// visible. It leaves isPremium and isAmazon as they are, and callers that need a rating flag
    /// set it after calling Clear.
    /// </summary>
    private void Clear()
    {
        Title.alignment = NGUIText.Alignment.Center;
        Title.text = string.Empty;
        Subtitle.alignment = NGUIText.Alignment.Center;
        Subtitle.text = string.Empty;
        MainBody.alignment = NGUIText.Alignment.Center;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
        BuyItem = null;
        VehicletoBuy = null;
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        RateAppScreen = false;
        EnjoyAppScreen = false;
        LoadingIcon.SetActive(false);
        Stars.SetActive(false);
        // Display3d is set only by OpenBuyVehicle and DisplyCoin, so most screens have nothing to
        // destroy here.
        if (Display3d != null)
        {
            Destroy(Display3d);

        }
        // Removes the pattern preview that OpenBuyPattern set, so a later popup doesn't show the
        // old decal.
        Pattern.mainTexture = null;
    }

}
