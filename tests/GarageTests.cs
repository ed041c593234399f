/*
 * Drives the garage and customise screens through scripted taps, then checks the save, the labels
 * and the published network properties after each step. Garage boots the game, deposits coins and
 * opens the garage, so a test that starts with it sees the grid already built. Icon reads one
 * label of a grid slot, Car reads a vehicle's saved CarInfo, and Published is the local Photon
 * player's custom property table. Coin counts in the asserts follow from the deposit minus each
 * price paid. One test reboots from the same save folder to check what a restart keeps.
 */
using ExitGames.Client.Photon;
using SDD.Events;
using UnityEngine;

public class GarageTests
{
    /// <summary>
    /// The grid's children are named by position, 000 upward, and each holds the Name, OwnedLabel
    /// and Price labels the tests read.
    /// </summary>
    static string Icon(string slot, string label) { return TestGame.Label("GaragePanel/View/Grid/" + slot + "/" + label); }
    static CarInfo Car(Vehicles v) { return SaveGameHandler.instance.GetCar(v); }
    static Hashtable Published { get { return PhotonNetwork.player.customProperties; } }

    static Player Garage(int coins, string folder = null)
    {
        Player player = TestGame.Boot(folder);
        // The coins are deposited after the boot, so they come on top of the booted save;
        // Garage(0, folder) reboots without adding any.
        CurrencyManager.Instance.Deposit(coins);
        // The one-second wait gives the garage time before its icons are read.
        player.Do("tap UIRoot GoToGarage", "wait 1");
        return player;
    }

    [Fact]
    public void GarageListsEveryCarWithItsLabelAndTheEquippedOneOpensCustomise()
    {
        Player player = Garage(0);

        Assert.Equal("Stunt Car", Icon("000", "Name"));
        Assert.Equal("Equipped", Icon("000", "OwnedLabel"));
        Assert.Equal("Buy", Icon("001", "OwnedLabel"));
        Assert.Equal("2500 Coins \n£1.49\n", Icon("001", "Price"));
        // Slot 004 is the Pumpkin Kart, which another test shows appears only once unlocked, so
        // here the slot is absent.
        Assert.Null(GameObject.Find("GaragePanel/View/Grid/004"));
        Assert.Equal("Obtain", Icon("005", "OwnedLabel"));
        Assert.Equal("Like Us On FaceBook To Get", Icon("005", "Price"));
        Assert.Equal("GET FREE", Icon("006", "OwnedLabel"));
        Assert.Equal("£1.99\n", Icon("007", "Price"));

        // Tapping the equipped car's icon opens customise rather than a buy or select popup.
        player.Do("tap 000 ButtonPresed", "wait 1");
        Assert.Equal(MenuState.Customise, MainUIControler.Instance.GetState());
        Assert.Equal("100cr", TestGame.Label("PaintArea/basic/Label"));
        Assert.Equal("300cr", TestGame.Label("PaintArea/silver/Label"));
        Assert.Equal("500cr", TestGame.Label("PaintArea/gold/Label"));
        TestGame.NoException();
    }

    [Fact]
    public void TheBuildsMainCarComesFirstAndThePumpkinKartOnlyOnceUnlocked()
    {
        Player player = TestGame.Boot();
        // Both the build and the unlock are set before GoToGarage, so the grid opened next
        // reflects them.
        ControlScript.Instance.Build = buildType.Tank;
        Car(Vehicles.PumpkinKart).unlocked = true;
        player.Do("tap UIRoot GoToGarage", "wait 1");

        // With a Tank build, the Tank takes slot 000 and the Stunt Car moves to 003, the slot the
        // Tank holds in the default build.
        Assert.Equal("Tank", Icon("000", "Name"));
        Assert.Equal("Stunt Car", Icon("003", "Name"));
        Assert.Equal("Pumpkin Kart", Icon("004", "Name"));
        Assert.Equal("Select", Icon("004", "OwnedLabel"));
        TestGame.NoException();
    }

    [Fact]
    public void ACoinCarIsBoughtAndEquippedAndAnOwnedCarIsEquippedAndPublished()
    {
        Player player = Garage(3000);
        // The left button of the buy popup confirms the purchase. 3000 - 2500 leaves 500 coins,
        // and the bought car is equipped as index 1.
        player.Do("tap 001 ButtonPresed", "tap Notification LeftButtonEvent", "wait 1");

        Assert.Equal("You now own Hoverboard", TestGame.Note("Subtitle"));
        Assert.Equal("Coins: 500", TestGame.Label("LevelAndCreddits/Coins"));
        Assert.True(Car(Vehicles.Hoverboard).unlocked);
        Assert.Equal("Equipped", Icon("001", "OwnedLabel"));
        Assert.Equal("Select", Icon("000", "OwnedLabel"));
        Assert.Equal(1, SaveGameHandler.instance.GetEquippedVehicle());

        // FullButtonEvent closes the purchase note, and ButtonPressedResutls on an owned car
        // equips it.
        player.Do("tap Notification FullButtonEvent", "tap 000 ButtonPressedResutls", "wait 1");
        Assert.Equal("Equipped", Icon("000", "OwnedLabel"));
        Assert.Equal("Select", Icon("001", "OwnedLabel"));
        Assert.Equal(0, ControlScript.currentVehicleStatic);
        // After the switch, the published table holds the pattern, the idle state and the level.
        Assert.Equal("White", Published["pattern"]);
        Assert.Equal((byte)PlayerState.Idle, Published["state"]);
        Assert.Equal(1, Published["playerLevel"]);
        // currentCar is checked after switching back to slot 001, so it follows the later equip.
        player.Do("tap 001 ButtonPressedResutls", "wait 1");
        Assert.Equal(1, Published["currentCar"]);
        TestGame.NoException();
    }

    [Fact]
    public void ShortCoinsOfferTheShopAndAnUnpaidStoreUnlocksNothingUntilItPays()
    {
        Player player = Garage(100);
        // The Tank costs 5000. With 100 coins, confirming leads to a note asking for 4900 more,
        // and that note's left button opens the shop.
        player.Do("tap 003 ButtonPresed", "tap Notification LeftButtonEvent");
        Assert.Equal("You need 4900 more credits to unlock the Tank", TestGame.Note("MainBody"));
        player.Do("tap Notification LeftButtonEvent");
        Assert.Equal(MenuState.Shop, MainUIControler.Instance.GetState());
        Assert.False(Car(Vehicles.Tank).unlocked);

        // Slot 005 is the promotional car; confirming it prints the more-games link.
        player.Do("tap UIRoot GoToGarage", "wait 1", "tap 005 ButtonPresed", "tap Notification LeftButtonEvent");
        Assert.True(TestGame.Printed(ControlScript.moreGamesLink));
        // Slot 007 is sold only through the store. Until StorePays is set, the purchase from the
        // right button fails and the car stays locked.
        player.Do("tap Notification Close", "tap 007 ButtonPresed", "tap Notification RightButtonEvent", "wait 1");
        Assert.Equal("Purchase of Monster Truck failed", TestGame.Note("Subtitle"));
        Assert.False(Car(Vehicles.MonsterTruck).unlocked);

        // Once the store pays, the car unlocks and is equipped. The 100 coins stay untouched
        // because its price is in money, not coins.
        Unibiller.StorePays = true;
        player.Do("tap Notification FullButtonEvent", "tap 007 ButtonPresed", "tap Notification RightButtonEvent", "wait 1");
        Assert.Equal("You now own Monster Truck", TestGame.Note("Subtitle"));
        Assert.True(Car(Vehicles.MonsterTruck).unlocked);
        Assert.Equal(7, SaveGameHandler.instance.GetEquippedVehicle());
        Assert.Equal("Coins: 100", TestGame.Label("LevelAndCreddits/Coins"));
        TestGame.NoException();
    }

    [Fact]
    public void PaintsAreBoughtThenGoldIsEquippedAndUnequipped()
    {
        Player player = Garage(700);
        // Basic paint costs 100. Buying it marks the paint owned and sets basicPaint to 1 on the
        // car in slot 000.
        player.Do("tap 000 ButtonPresed", "tap basic OnClick", "tap Notification LeftButtonEvent", "tap Notification FullButtonEvent");
        Assert.Equal("OWNED", TestGame.Label("PaintArea/basic/Label"));
        Assert.Equal(1, Car(Vehicles.RWDCar).basicPaint);

        // Gold is bought for 500 and a second tap equips it: 700 - 100 - 500 leaves 100 coins.
        player.Do("tap gold OnClick", "tap Notification LeftButtonEvent", "tap Notification FullButtonEvent", "tap gold OnClick");
        Assert.Equal("EQUIPPED", TestGame.Label("PaintArea/gold/Label"));
        Assert.Equal(PaintType.gold, Car(Vehicles.RWDCar).PaintType);
        Assert.Equal((byte)PaintType.gold, Published["paintType"]);
        Assert.Equal("Coins: 100", TestGame.Label("LevelAndCreddits/Coins"));

        // Tapping the equipped gold again unequips it, and the car falls back to basic.
        player.Do("tap gold OnClick");
        Assert.Equal("OWNED", TestGame.Label("PaintArea/gold/Label"));
        Assert.Equal(PaintType.basic, Car(Vehicles.RWDCar).PaintType);
        // Silver costs 300, so with 100 coins the note asks for 200 more.
        player.Do("tap silver OnClick", "tap Notification LeftButtonEvent");
        Assert.Equal("You need 200 more credits to unlock the Silver", TestGame.Note("MainBody"));
        TestGame.NoException();
    }

    [Fact]
    public void ColoursAreSavedAsCustomAndAFullRedIsReportedRed()
    {
        Player player = Garage(0);
        CarInfo car = Car(Vehicles.RWDCar);
        // NextColour saves the car's colour as Custom, while the name given to achievements is
        // Black.
        player.Do("tap 000 ButtonPresed", "tap Customise NextColour");
        Assert.Equal("Custom", car.currentColour);
        Assert.Equal("Black", AchievementTriggerManager.Instance.CurrentColour);

        // The typed red of 1 is stored only when UseColour is tapped with true; after false, the
        // car's red reads 0.1.
        player.Do("tap Customise toggleAdvance", "type Advanced/Red 1", "type Advanced/Green 0.05", "type Advanced/Blue 0", "tap Advanced UseColour false");
        Assert.Equal(0.1f, car.customColour.r);
        player.Do("tap Advanced UseColour true");
        Assert.Equal(1f, car.customColour.r);
        // A green of 0.05 still counts as Red, while 0.5 makes the colour Custom. The published
        // colour is a Vector3 of red, green and blue.
        Assert.Equal("Red", AchievementTriggerManager.Instance.CurrentColour);
        Assert.Equal(new Vector3(1, 0.05f, 0), Published["colour"]);
        player.Do("type Advanced/Green 0.5", "tap Advanced UseColour true");
        Assert.Equal("Custom", AchievementTriggerManager.Instance.CurrentColour);

        // ResetCar sets the car's red to 0.9.
        player.Do("tap Customise ResetCar");
        Assert.Equal(0.9f, car.customColour.r);
        TestGame.NoException();
    }

    [Fact]
    public void PatternsFromIndexTwoArePreviewedBoughtAndSet()
    {
        Player player = Garage(250);
        // The pattern list holds four CustomPatternUI icons, and the preview shows Desert Camo at
        // 200 CR.
        player.Do("tap 000 ButtonPresed", "tap Customise OpenPaterns", "wait 1");
        Assert.Equal(4, Object.FindObjectsOfType<CustomPatternUI>().Length);
        Assert.Equal("Desert Camo", TestGame.Label("Patterns/camoName"));
        Assert.Equal("200 CR", TestGame.Label("Patterns/buyPrice"));

        // Buying the first icon leaves 250 - 200 = 50 coins. Tapping it again and then BuyPattern
        // sets the owned pattern, which is saved and published as DesertCamo.
        player.Do("tap PatternIcon(Clone) OnClick", "tap Notification LeftButtonEvent", "tap Notification FullButtonEvent");
        Assert.Equal("Coins: 50", TestGame.Label("LevelAndCreddits/Coins"));
        Assert.Equal("OWNED", TestGame.Label("PatternIcon(Clone)/Price"));
        player.Do("tap PatternIcon(Clone) OnClick", "tap Customise BuyPattern");
        Assert.Equal("SET", TestGame.Label("Patterns/buyButton"));
        Assert.Equal("OWNED", TestGame.Label("Patterns/buyPrice"));
        Assert.Equal("DesertCamo", Car(Vehicles.RWDCar).currentColour);
        Assert.Equal("DesertCamo", Published["pattern"]);
        TestGame.NoException();
    }

    [Fact]
    public void ControlScriptBuysSwitchesAndRecoloursByName()
    {
        Player player = Garage(3000);
        // Bought by name, the Tank at 5000 is out of reach of 3000 coins. The StuntBike is bought
        // and equipped as index 2, and its save is under Vehicles.Bike.
        player.Do("tap ControlScript BuyVehicle Tank", "tap ControlScript BuyVehicle StuntBike");
        Assert.False(Car(Vehicles.Tank).unlocked);
        Assert.True(Car(Vehicles.Bike).unlocked);
        Assert.Equal(2, SaveGameHandler.instance.GetEquippedVehicle());
        // A promotional car is not sold for coins, though its price is 0.
        player.Do("tap ControlScript BuyVehicle TubeBuggy");
        Assert.False(Car(Vehicles.TubeBuggy).unlocked);
        Assert.Equal(2, SaveGameHandler.instance.GetEquippedVehicle());

        // SwitchVehicle selects the Stunt Car by name as index 0, and VehicleSelectColour then
        // sets its currentColour to Black.
        player.Do("tap ControlScript SwitchVehicle StuntCar", "tap ControlScript VehicleSelectColour");
        Assert.Equal(0, SaveGameHandler.instance.GetEquippedVehicle());
        Assert.Equal("Black", Car(Vehicles.RWDCar).currentColour);
        TestGame.NoException();
    }

    [Fact]
    public void TheSaveSurvivesARestartAndAFirstStartHasOnlyTheMainCar()
    {
        // The fresh folder is a first start, so only the main car is unlocked.
        string folder = TestGame.NewFolder();
        Player player = Garage(3000, folder);
        Assert.True(Car(Vehicles.RWDCar).unlocked);
        Assert.False(Car(Vehicles.Hoverboard).unlocked);
        // Names the player Racer, then buys the Hoverboard for 2500 of the 3000 coins, leaving the
        // 500 seen after the restart.
        player.Do("tap FirstTimeMenu Open true", "type PlayerName Racer", "tap FirstTimeMenu GotoMenu",
            "tap UIRoot GoToGarage", "wait 1", "tap 001 ButtonPresed", "tap Notification LeftButtonEvent");
        // 150 XP reaches level 2 with 50 left over, as the reboot shows LV2 and playerXP 50.
        PlayerLevel.Instance.GiveEXP(150);
        SaveGameHandler.instance.SetScore("StuntBest", 42, true);
        SaveGameHandler.instance.EditPremiumItem("hoverboardgoldfree", true);
        SaveGameHandler.instance.data.extraBoostLevel = 3;
        AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");

        // Reboots on the same folder with no deposit, so every value read below comes from the
        // save.
        player = Garage(0, folder);
        Assert.Equal("Racer [LV2]", TestGame.Label("LevelAndCreddits/NameAndLevel"));
        Assert.Equal("Coins: 500", TestGame.Label("LevelAndCreddits/Coins"));
        Assert.Equal("Equipped", Icon("001", "OwnedLabel"));
        Assert.Equal(50, SaveGameHandler.instance.data.playerXP);
        Assert.Equal(42, SaveGameHandler.instance.GetScore("StuntBest"));
        Assert.True(SaveGameHandler.instance.GetPremiumItem("hoverboardgoldfree").bought);
        Assert.True(SaveGameHandler.instance.data.CheckOwnAchievement("Just The Way I Like It").unlocked);
        player.Do("tap 001 ButtonPresed");
        // Boost level 3 shows as +75%.
        Assert.Equal("Boost: +75%", TestGame.Label("Customise/BoostLevel"));
        Assert.Equal("1/6", TestGame.Label("Upgrade/brakes/Level"));
        TestGame.NoException();
    }
}
