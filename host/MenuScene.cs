// Scene 0 (the objects that live for the whole game: managers, modes, menus, camera) and scene 1
// (the menu backdrop), as placeholders with the references the scripts expect.
using System;
using SDD.Events;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Adds a UILabel called name under parent and sets its text, which is empty unless given. The
    /// label is returned so that callers can pass it on with Set.
    /// </summary>
    static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Does the same for a UIWidget, which stays active unless active is false. The widget's whole
    /// object is switched, so its children are hidden with it.
    /// </summary>
    static UIWidget Widget(string name, Transform parent, bool active = true)
    {
        UIWidget widget = Add<UIWidget>(name, parent);
        widget.gameObject.SetActive(active);
        return widget;
    }

    /// <summary>
    /// Creates a plain object under parent that is already switched off. It is used for popups,
    /// icons and controller objects that must start hidden.
    /// </summary>
    static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    // A button: sprite, 2D collider and its caption label.
    static UIButton Button(string name, Transform parent, string caption)
    {
        // The caption is a child named "Label", and BuildNotifications finds it by that name, so
        // renaming it breaks that lookup. The UIButton is added last, after its sprite, collider
        // and label exist.
        GameObject go = Obj(name, parent);
        Add<UISprite>(go);
        Add<BoxCollider2D>(go);
        Label("Label", go.transform, caption);
        return Add<UIButton>(go);
    }

    /// <summary>
    /// Returns one transform per name in the order given, and callers rely on that order, for
    /// example BottomRight before TopLeft.
    /// </summary>
    static Transform[] Points(Transform parent, params string[] names)
    {
        return Array.ConvertAll(names, name => Obj(name, parent).transform);
    }

    /// <summary>
    /// Returns one empty label per name, in the given order.
    /// </summary>
    static UILabel[] Labels(Transform parent, params string[] names)
    {
        return Array.ConvertAll(names, name => Label(name, parent));
    }

    /// <summary>
    /// Builds scene 0 in this order: the ControlScript object with its managers, then the Managers
    /// object with matchmaking and the modes, then the whole UI through BuildMenus, and last the
    /// main camera.
    /// </summary>
    static void BuildPersistent()
    {
        // The game's controllers; ControlScript wakes first, as it loads the save the others read.
        GameObject game = Obj("ControlScript");
        ControlScript control = Add<ControlScript>(game);
        control.Build = buildType.normalFree;
        // The car data is read from CarData.json into the CarData component taken from this same
        // object.
        Fill(game.GetComponent<CarData>(), Json("CarData.json"));
        Add<CustomPropertiesHelper>(game);
        Add<FogAdmob>(game);
        Add<ResultsManager>(game);
        PhotonConnection connection = Add<PhotonConnection>(game);
        Add<CurrencyManager>(game);
        PlayerLevel level = Add<PlayerLevel>(game);
        Add<OnlineVehicleManager>(game);
        Add<PurchaseManager>(game);
        Add<AchievementTriggerManager>(game);
        Add<AchievementPopupManager>(game);
        Add<AnalyticsTracker>(game);
        Add<SinglePlayerManager>(game);
        Add<RemoteCars>(game);
        // Both lists come from Prefabs.Vehicles, so they share the car order: one offline and one
        // online prefab per car.
        control.SoloVehicles = Prefabs.Vehicles(false);
        control.multiPlayerVehicles = Prefabs.Vehicles(true);
        TargetArrow arrow = Add<TargetArrow>("TargetArrow", game.transform);
        // The arrow mesh starts hidden under the TargetArrow object.
        arrow.arrow = Hidden("Arrow", arrow.transform);
        Add<MeshRenderer>(arrow.arrow).sharedMaterial = Mat("Arrow");

        // Matchmaking, its scene view (id 1), the game modes, the map list and the in-room controller.
        GameObject managers = Obj("Managers");
        RandomMatchmaker match = Add<RandomMatchmaker>(managers);
        // The map scenes' clock uses view id 2, so these two fixed ids stay distinct.
        Add<PhotonView>(managers).viewID = 1;
        Set(Add<Managers>(managers), "match", match);
        GameObject modes = Obj("ModeManagers", managers.transform);
        // Each Mode call adds its mode to the one ModeManagers object and returns it typed, so
        // match gets a reference to each mode. The trailing strings are that mode's Best stat
        // keys: two for most modes and three for infection.
        match.coinMode = Mode<CoinMode>(modes, ModeType.StarMode, "Stars", 180, "Stars", "Pick up the coins that drop every few seconds: gold 3, silver 2, bronze 1.", "CoinWins", "CoinBest");
        match.flagMode = Mode<FlagMode>(modes, ModeType.FlagMode, "Flag", 180, "Points", "Grab the flag and keep it: every second you carry it scores.", "FlagWins", "FlagBest");
        match.infectionMode = Mode<InfectionMode>(modes, ModeType.InfectionMode, "Infection", 150, "Tags", "One player starts as the zombie: tag everyone before time runs out, or survive.", "InfectionZombieWins", "InfectionSurvivorWins", "InfectionZombieTags");
        match.enduranceRaceMode = Mode<EnduranceRaceMode>(modes, ModeType.EnduranceRaceMode, "Endurance Race", 240, "Checkpoints", "Drive through the checkpoints in order, lap after lap: each one scores.", "EnduranceWins", "enduranceScore");
        match.shootingMode = Mode<ShootingMode>(modes, ModeType.DeathmatchMode, "Deathmatch", 180, "Hits", "Shoot the other cars or leave mines behind you: every hit scores.", "DeathmatchWins", "DeathmatchBest");
        // The deathmatch flag is set after Mode returns, on top of the shared setup.
        match.shootingMode.DeathMAtchMode = true;
        match.raceBattleMode = Mode<RaceBattleMode>(modes, ModeType.RaceBattleMode, "Race Battle", 240, "Points", "Race through the checkpoints; pickups hand you a shot or a mine.", "RaceBattleWins", "RaceBattleBest");
        match.stuntMode = Mode<StuntMode>(modes, ModeType.StuntMode, "Stunt", 180, "Points", "Get air: the longer you fly the more it scores, if you land it.", "StuntWins", "StuntBest");
        match.kingOfTheHillMode = Mode<KingOfTheHillMode>(modes, ModeType.KingOfHill, "King of the Hill", 180, "Seconds", "Hold the zone: every second inside scores, and the zone moves.", "KingWins", "KingBest");
        match.raceMode = Mode<RaceMode>(modes, ModeType.RaceMode, "Race", 240, "Seconds", "First past the last checkpoint wins; the others have 20 seconds left.", "RaceWins", "RaceBest");
        Mode<BaseMode>(modes, ModeType.FreeRoam, "Free Roam", 0, "Points", "Drive around until other players join.", "FreeRoamWins", "FreeRoamBest");
        // Coin mode is the mode selected at start.
        match.gameMode = match.coinMode;
        match.mapList = Add<MapHolder>("MapHolder", managers.transform);
        // The object is hidden before PhotonController is added, so the controller's object starts
        // switched off.
        match.PhotonControl = Hidden("PhotonControl", managers.transform);
        Add<PhotonController>(match.PhotonControl);

        // BuildMenus makes the whole UI and returns its lobby, which is handed to the connection.
        // The PlayerLevel goes in so that the notification popup can be set on it.
        Set(connection, "Lobby", BuildMenus(level));

        // The camera is tagged MainCamera, and the map props' CoinDropCamera finds it by that tag.
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        Add<Camera>(cam);
        Add<AudioSource>(cam);
        Add<AudioListener>(cam);
        Add<CameraScript>(cam);
        Add<AddInstance>(cam);
        control.mainCam = cam.transform;
    }

    /// <summary>
    /// Fills the shared BaseMode fields of one mode and returns it as T. The tip text is used
    /// twice: for Race, ModeTip reads "Tip: First past…", while ModeDiscription reads "Mode
    /// Description:", a line break, then the same text. The best keys keep the order given.
    /// </summary>
    static T Mode<T>(GameObject modes, ModeType type, string name, int timeLimit, string scoreType, string tip, params string[] best) where T : BaseMode
    {
        T mode = Add<T>(modes);
        mode.ThisMode = type;
        mode.ModeName = name;
        mode.TimeLimit = timeLimit;
        mode.ScoreType = scoreType;
        mode.ModeTip = "Tip: " + tip;
        mode.ModeDiscription = "Mode Description:\n" + tip;
        Set(mode, "Best", best);
        return mode;
    }

    /// <summary>
    /// Builds UIRoot with its MainUIControler, then each menu section, handing each section to the
    /// controller by field name with Set. The lobby is returned because BuildPersistent passes it
    /// on to the connection.
    /// </summary>
    static LobbyControler BuildMenus(PlayerLevel level)
    {
        Transform ui = Obj("UIRoot").transform;
        Add<UIPanel>(ui.gameObject);
        MainUIControler main = Add<MainUIControler>(ui.gameObject);
        // There are three button colours, in this order: green, white, yellow.
        Set(main, "buttonColours", new[] { Color.green, Color.white, Color.yellow });

        UIWidget side = Widget("SideBar", ui);
        Button("Garage", side.transform, "Garage");
        Button("Shop", side.transform, "Shop");
        Button("Options", side.transform, "Options");
        Button("Achievements", side.transform, "Achievements");
        Set(main, "SideBar", side);
        UIWidget wallet = Widget("LevelAndCreddits", ui);
        Set(main, "LevelAndCreddits", wallet);
        // Labels returns arrays, so each of these fields gets a one-element array.
        Set(main, "CredditLabels", Labels(wallet.transform, "Coins"));
        Set(main, "PlayerNameAndLevelLables", Labels(wallet.transform, "NameAndLevel"));
        Set(main, "XpSliders", Add<UISlider>("XP", wallet.transform));
        GameObject more = Obj("GetMoreButtons", ui);
        // The label gets a CoinButtonBinding whose source is the GetMoreCoinsText on its parent,
        // GetMoreButtons. Every frame the binding copies buttonText onto the label.
        Add<CoinButtonBinding>(Label("Label", more.transform).gameObject).source = Add<GetMoreCoinsText>(more);
        Set(main, "GetMoreButtons", more);

        LobbyControler lobby = BuildLobby(ui);
        Set(main, "Lobby", lobby);
        Set(main, "Single", Add<SinglePlayerUI>("SinglePlayer", ui));
        Set(main, "Garage", BuildGarage(ui));
        ShopControler shop = Add<ShopControler>("Shop", ui);
        // The item ids also name the price labels, so PriceLabels lines up index for index with
        // Items: label 0 is hoverboardfree and label 4 is UnlockedPremiumVersion.
        string[] items = { "hoverboardfree", "stuntbikefree", "tankfree", "mtfree", "UnlockedPremiumVersion" };
        Set(shop, "Items", items);
        Set(shop, "PriceLabels", Labels(shop.transform, items));
        Set(main, "Shop", shop);
        Set(main, "Options", Add<OptionsMenu>("Options", ui));
        AchievementMenu achievements = Add<AchievementMenu>("Achievements", ui);
        Set(achievements, "List", Label("List", achievements.transform));
        Set(main, "Achievement", achievements);
        // The same NotificationPannel goes to the main controller here and to the first-time menu
        // below.
        NotificationPannel notes = BuildNotifications(ui, level);
        Set(main, "Notifications", notes);
        Set(main, "GameUI", BuildGameUI(ui));
        ResultsScreen results = Add<ResultsScreen>("Results", ui);
        Set(results, "ScoreButton", Button("ScoreButton", results.transform, "Scores").gameObject);
        // Each of the six results fields gets a label of the same name.
        foreach (string field in new[] { "Title", "Body", "TimerLabel", "PosLable", "PlayersLable", "ScoreLable" })
            Set(results, field, Label(field, results.transform));
        Set(main, "Results", results);
        Set(main, "googlePlayMenu", Add<GooglePlayMenu>("GooglePlayMenu", ui));

        FirstTimeMenu first = Add<FirstTimeMenu>("FirstTimeMenu", ui);
        // The first-time panel starts hidden, with the name field preset to Guest and two buttons
        // under it.
        GameObject pannel = Hidden("Pannel", first.transform);
        Set(first, "pannel", pannel);
        UIInput playerName = Add<UIInput>("PlayerName", pannel.transform);
        playerName.value = "Guest";
        Set(first, "PlayerName", playerName);
        Button("Quick", pannel.transform, "Play Now");
        Button("Menu", pannel.transform, "Menu");
        Set(first, "Note", notes);

        // The 3D camera's viewport and the two corner points go to the controller, with
        // BottomRight first and TopLeft second.
        GameObject view = Obj("3DCamera", ui);
        Add<Camera>(view);
        UIViewport viewport = Add<UIViewport>(view);
        Set(main, "Viewport", viewport);
        Set(main, "Base3DCamVeiws", Points(ui, "BottomRight", "TopLeft"));
        Set(main, "IconSpawn", Obj("IconSpawn", ui).transform);
        return lobby;
    }

    static LobbyControler BuildLobby(Transform ui)
    {
        // Builds the lobby's two panels: the landing panel with its play buttons and connection
        // status, and the server panel with the mode list and room list.
        LobbyControler lobby = Add<LobbyControler>("Lobby", ui);
        Transform t = lobby.transform;
        Transform landing = Add<UIPanel>("LandingPanel", t).transform;
        Set(lobby, "LandingPanel", landing.GetComponent<UIPanel>());
        Set(lobby, "QuickPlayButton", Button("QuickPlay", landing, "Quick Play"));
        Set(lobby, "LobbyPlayButton", Button("LobbyPlay", landing, "Online Lobby"));
        // The single player entry is a widget with a label, not a UIButton.
        UIWidget custom = Widget("CustomPlay", landing);
        Label("Label", custom.transform, "Single Player");
        Set(lobby, "CustonPlay", custom);
        Set(lobby, "ButtonColour", Color.gray);
        Set(lobby, "LandingConectedButtons", Widget("ConectedButtons", landing));
        Set(lobby, "LandingConectedIcon", Widget("ConectedIcon", landing));
        // The failed icon carries the "Not Connected" label; a new attempt hides both.
        UIWidget failed = Widget("FailedIcon", landing, false);
        Set(lobby, "LandingFailedIcon", failed);
        // As a child of the failed icon, the connecting label is shown and hidden together with
        // it.
        Set(lobby, "LandingConectingLabel", Label("ConectingLabel", failed.transform));
        Set(lobby, "ConectionStatusLevels", Labels(landing, "ConectionStatus"));
        UIWidget moreGamers = Widget("MoreGamersLanding", landing);
        Set(lobby, "MoreGamersLanding", moreGamers);
        Set(lobby, "MoreGamersIcon", Obj("MoreGamersIcon", moreGamers.transform).transform);
        UIWidget premium = Widget("PremiumLanding", landing);
        Set(lobby, "PremiumLanding", premium);
        Set(lobby, "PremiumIcon", Obj("PremiumIcon", premium.transform).transform);
        // These icons are fetched by the names Prefabs.MainIcon builds from each vehicle, which
        // match the MainIcon names that Prefabs.Register gives the cars.
        Set(lobby, "MainIcon", Prefabs.MainIcon(Vehicles.RWDCar));
        Set(lobby, "HoverboardIcon", Prefabs.MainIcon(Vehicles.Hoverboard));
        Set(lobby, "StuntBikeIcon", Prefabs.MainIcon(Vehicles.Bike));
        Set(lobby, "TankBikeIcon", Prefabs.MainIcon(Vehicles.Tank));

        Transform server = Add<UIPanel>("ServerPanel", t).transform;
        Set(lobby, "ServerPanel", server.GetComponent<UIPanel>());
        // Both labels are named Version, one on each panel, and they go in as a pair.
        Set(lobby, "ServerLabels", new[] { Label("Version", landing), Label("Version", server) });
        Transform modes = Obj("ModeList", server).transform;
        Set(lobby, "ModeList", modes.gameObject);
        Set(lobby, "ModeGrid", Add<UIGrid>("ModeGrid", modes));
        string[] names = { "Random", "Coin", "Flag", "Infection", "Endurance", "Stunt", "Deathmatch", "King", "RaceBattle" };
        // counts holds eight labels for nine buttons. The test i < counts.Length gives a Players
        // label to Random through King (i 0 to 7) and none to RaceBattle at i 8. Each label starts
        // as --.
        UILabel[] counts = new UILabel[8];
        for (int i = 0; i < names.Length; i++)
        {
            UIButton mode = Button(names[i], modes, names[i]);
            if (i < counts.Length)
                counts[i] = Label("Players", mode.transform, "--");
        }
        Set(lobby, "PlayerCounts", counts);
        Set(lobby, "SelectIcon", Add<UISprite>("SelectIcon", modes));
        Set(lobby, "ModeIcon", Add<UISprite>("ModeIcon", modes));
        Set(lobby, "ModeName", Label("ModeName", modes));
        Set(lobby, "ModeDiscrption", Label("ModeDiscrption", modes));
        Set(lobby, "ModeStats", Label("ModeStats", modes));
        Set(lobby, "ListButton", Label("ListButton", modes, "Room List"));
        Transform rooms = Obj("LobbyList", server).transform;
        Set(lobby, "LobbyList", rooms.gameObject);
        // The room list is a scroll view holding a grid, and the grid object also serves as
        // RoomButtonParent.
        UIScrollView scroll = Add<UIScrollView>("View", rooms);
        Set(lobby, "View", scroll);
        UIGrid grid = Add<UIGrid>("RoomGrid", scroll.transform);
        grid.gameObject.SetActive(false); // closed until a room list opens
        Set(lobby, "RoomGrid", grid);
        Set(lobby, "RoomButtonParent", grid.gameObject);
        // Room entries use the ServerButton prefab, found by name.
        Set(lobby, "ServerButtonPrfab", Prefabs.Get<ServerButtonScript>("ServerButton"));
        // The Google Play sign-in button shown on the single player and options screens.
        UIWidget google = Widget("GooglePlay", t, false);
        Set(lobby, "GooglePlay", google);
        // The sign-in manager lives on the hidden GooglePlay widget and gets its login text,
        // avatar texture and sprite as children.
        GooglePlayManager play = Add<GooglePlayManager>(google.gameObject);
        play._loginText = Label("LoginText", google.transform);
        play._avatar = Add<UITexture>("Avatar", google.transform);
        play._Sprite = Add<UISprite>("Sprite", google.transform);
        return lobby;
    }

    static GarageControler BuildGarage(Transform ui)
    {
        // Builds the garage panel with its vehicle grid and camera points, then the customise menu
        // under it with patterns, paints, colour sliders and upgrades.
        GarageControler garage = Add<GarageControler>("Garage", ui);
        Transform panel = Add<UIPanel>("GaragePanel", garage.transform).transform;
        Set(garage, "GaragePanel", panel.GetComponent<UIPanel>());
        UIScrollView scroll = Add<UIScrollView>("View", panel);
        Set(garage, "View", scroll);
        Set(garage, "Grid", Add<UIGrid>("Grid", scroll.transform));
        // The camera points go in this order: bottom right, top left, then camera position.
        Set(garage, "Camerapos", Points(panel, "CamBottomRight", "CamTopLeft", "CamPos"));
        // Icons come from Prefabs.Icons, one per car in Cars order.
        Set(garage, "icons", Prefabs.Icons());
        Set(garage, "IconPrefab", Prefabs.Get<GarageIconScript>("GarageIcon"));
        // Every value of the Vehicles enum, in declaration order, sets the order in which the cars
        // appear.
        Set(garage, "OrderOfCars", (Vehicles[])Enum.GetValues(typeof(Vehicles)));

        CustomiseMenuControler custom = Add<CustomiseMenuControler>("Customise", garage.transform);
        Transform c = custom.transform;
        Set(garage, "CustomisePanel", custom);
        GameObject patterns = Obj("Patterns", c);
        Set(custom, "patternUI", patterns);
        UIScrollView patternView = Add<UIScrollView>("View", patterns.transform);
        Set(custom, "View", patternView);
        Set(custom, "Grid", Add<UIGrid>("Grid", patternView.transform));
        Set(custom, "PatternPrefab", Prefabs.Get<CustomPatternUI>("PatternIcon"));
        Set(custom, "BuyTextureButton", Button("BuyTexture", patterns.transform, "Buy"));
        // Each of these four fields gets a label of the same name in the patterns panel.
        foreach (string field in new[] { "buyButton", "buyPrice", "camoName", "TexturePrice" })
            Set(custom, field, Label(field, patterns.transform));
        Set(custom, "IconSpawn", Obj("IconSpawn", c).transform);
        Set(custom, "NoLable", Label("NoLable", c));
        Set(custom, "BoostLevel", Label("BoostLevel", c));
        Set(custom, "Camerapos", Points(c, "CamBottomRight", "CamTopLeft", "CamPos"));

        UIWidget paints = Widget("PaintArea", c);
        Set(custom, "PaintArea", paints);
        // There are three slots, one per PaintType value 0 to 2. Each slot is named after its
        // value and holds that type and a label.
        PaintScript[] slots = new PaintScript[3];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Add<PaintScript>(((PaintType)i).ToString(), paints.transform);
            Set(slots[i], "Type", (PaintType)i);
            Set(slots[i], "Label", Label("Label", slots[i].transform));
        }
        Set(custom, "Paints", slots);
        AdvancedPaint advanced = Add<AdvancedPaint>("Advanced", c);
        // One slider per colour channel, named after the field it fills.
        foreach (string field in new[] { "Red", "Green", "Blue" })
            Set(advanced, field, Add<UISlider>(field, advanced.transform));
        Set(custom, "Advanced", advanced);
        UIWidget upgrade = Widget("Upgrade", c);
        Set(custom, "Upgrade", upgrade);
        // One UpgradeButtons per stat name, each holding the name and a Level label. Upgrades
        // keeps the order of stats.
        string[] stats = { "acceleration", "brakes", "topSpeed", "handling" };
        UpgradeButtons[] upgrades = new UpgradeButtons[stats.Length];
        for (int i = 0; i < stats.Length; i++)
        {
            upgrades[i] = Add<UpgradeButtons>(stats[i], upgrade.transform);
            Set(upgrades[i], "Stat", stats[i]);
            Set(upgrades[i], "Level", Label("Level", upgrades[i].transform));
        }
        Set(custom, "Upgrades", upgrades);
        return garage;
    }

    static NotificationPannel BuildNotifications(Transform ui, PlayerLevel level)
    {
        // Builds the panel's single popup, hidden, and a hidden preview camera. The PlayerLevel
        // gets the same Notification.
        NotificationPannel notes = Add<NotificationPannel>("Notifications", ui);
        GameObject popup = Hidden("Notification", notes.transform);
        Notification note = Add<Notification>(popup);
        Transform p = popup.transform;
        Set(notes, "Note", note);
        GameObject preview = Hidden("PreviewCam", notes.transform);
        Add<Camera>(preview);
        Set(notes, "PreviewCam", preview);
        Set(level, "note", note);
        Set(note, "Background", Add<UISprite>("Background", p));
        foreach (string field in new[] { "Title", "Subtitle", "MainBody", "SubBody", "CostLable" })
            Set(note, field, Label(field, p));
        Set(note, "Prfablocation", Obj("Prfablocation", p).transform);
        // Button makes each button with an empty caption. Its child Label is then found by name
        // and stored under the button's field name plus Label, for example LeftButtonLabel.
        foreach (string button in new[] { "LeftButton", "RightButton", "FullButton" })
        {
            UIButton b = Button(button, p, "");
            Set(note, button, b);
            Set(note, button + "Label", b.transform.Find("Label").GetComponent<UILabel>());
        }
        Set(note, "CloseButton", Button("CloseButton", p, "X"));
        Set(note, "ButtonColour", Color.white);
        Set(note, "Pattern", Add<UITexture>("Pattern", p));
        // CoinModel is the name Prefabs.Register gives the coin model prefab.
        Set(note, "CoinObject", Resources.Load("CoinModel"));
        // The loading icon and the stars start hidden.
        Set(note, "LoadingIcon", Hidden("LoadingIcon", p));
        Set(note, "Stars", Hidden("Stars", p));
        return notes;
    }

    static InGameUI BuildGameUI(Transform ui)
    {
        // Builds the in-game HUD: speed and weapon labels on a UIControler on the same object, the
        // pause and score menus, the mode panel, a hidden game over panel and the status labels.
        InGameUI game = Add<InGameUI>("GameUI", ui);
        Transform g = game.transform;
        game.UIControl = Add<UIControler>(game.gameObject);
        Set(game.UIControl, "SpeedLable", Label("Speed", g));
        Set(game.UIControl, "WepponLable", Label("Weppon", g));
        GameObject pause = Obj("PauseMenu", g);
        Label("Label", pause.transform, "Paused");
        Button("Menu", pause.transform, "Menu");
        Set(game, "PauseMenu", pause);
        GameObject score = Obj("ScoreMenu", g);
        Button("Menu", score.transform, "Menu");
        Set(game, "ScoreMenu", score);
        foreach (string field in new[] { "ScoreMenuPos", "ScoreMenuPlayers", "ScoreMenuScore" })
            Set(game, field, Label(field, score.transform));
        GameObject mode = Obj("ModePanel", g);
        Set(game, "ModePanel", mode);
        Set(game, "TopScores", Label("TopScores", mode.transform));
        Set(game, "PlayerScore", Label("PlayerScore", mode.transform));
        GameObject over = Hidden("GameOver", g);
        Label("Label", over.transform, "Game Over");
        Set(game, "GameOver", over);
        // Each name becomes a label under GameUI, stored in the field of that name.
        foreach (string field in new[] { "ModeLabel", "TimeLabel", "MessageLabel", "JoinedLabel", "ScorePopUp", "FpsLabel", "AirLabel", "KickLabel" })
            Set(game, field, Label(field, g));
        return game;
    }

    // The menu backdrop: a floor and the turntable the menu vehicles spin on.
    static void BuildMenu()
    {
        // The floor is a 100 by 100 box, 1 thick, centred at the origin. The turntable sits 1 unit
        // up at its middle.
        GameObject menu = Obj("Menu");
        Add<BoxCollider>(menu).size = new Vector3(100, 1, 100);
        Add<GUIVehicleSpin>(Obj("Turntable", menu.transform, new Vector3(0, 1, 0)));
    }
}
