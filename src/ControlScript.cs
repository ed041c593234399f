/*
 * A singleton game controller. Awake keeps the first instance, destroys any later copy, and reads
 * the saved premium unlock. Start copies inspector settings (input names, spawn pose, camera, tire
 * marks, units) into static fields that other scripts read, sets store links and first-run
 * PlayerPrefs defaults, and preloads an interstitial for non-premium players. Each Update averages
 * FPS for the UI, refreshes the frame-time scalars, and resets the player vehicle when it falls
 * below fallLimit. The remaining methods are UI entry points for starting a game, choosing or
 * buying vehicles, settings toggles and returning to the menu. StartGame needs newVehicle spawned
 * and camScript found by Start.
 */
using UnityEngine;
using MoreGamers;
using System;
using Random = UnityEngine.Random;
using SDD.Events;

[RequireComponent(typeof(CarData))]
public class ControlScript : MonoBehaviour
{
    #region Persistent
    /// <summary>
    /// Overwritten in Awake with the required CarData component, so any serialized value is
    /// replaced. Read through carData.
    /// </summary>
    [SerializeField] private CarData _carData;

    #region Versions

    [Header("Versions")]
    public bool premiumVersion;
    /// <summary>
    /// MainVehicle maps this to the default vehicle type.
    /// </summary>
    public buildType Build;
    public bool amazonVersion;
    public bool alphaWebVersion;
    /// <summary>
    /// Set when the saved UnlockedPremiumVersion item is bought (checked in Awake and Start), and
    /// in Start whenever premiumVersion is set. Either flag suppresses interstitial ads.
    /// </summary>
    public bool unlockedPremiumVersion;

    #endregion

    #region Singleplayer

    //For easier debugging
    public GameObject DebugVehicle;
    /// <summary>
    /// When true and amazonVersion is false, Start sends two test tags through OneSignal.
    /// </summary>
    public bool TestNotifications;

    //physics scaling stuff. frameDelta = Time.deltaTime * 1000, delta = frameDelta * timeScale, fixedDelta = fixedDeltaTime * 100
    [HideInInspector] public static float delta;
    [HideInInspector] public static float frameDelta;
    [HideInInspector] public static float fixedDelta;

    #endregion

    #region Vehicle

    /// <summary>
    /// Single player vehicle prefab array
    /// set in unity editor
    /// </summary>
    public GameObject[] SoloVehicles;
    GameObject SoloVehicle;
    bool singlePlayerMode;
    /// <summary>
    /// Static, so the value given to SetSoloVehicle is shared by every instance and outlives scene
    /// reloads.
    /// </summary>
    private static int SoloVehicleNum = 0;

    /// <summary>
    /// The spawned player vehicle. Update watches its height, and StartGame requires it to carry a
    /// VehicleParent.
    /// </summary>
    public GameObject newVehicle;
    /// <summary>
    /// Cached VehicleParent of newVehicle. StartGame fills it, or Update does when it is still
    /// null. Control-release methods skip it while it is null.
    /// </summary>
    VehicleParent newVehicleScript;

    public Vector3 spawnPointSet = new Vector3(0, 7f, 0);
    public Vector3 spawnRotation = new Vector3(0, 0, 1);
    /// <summary>
    /// Filled from spawnPointSet and spawnRotation in Start, so other scripts can read the spawn
    /// pose without a reference to this component.
    /// </summary>
    [HideInInspector] public static Vector3 spawnPoint;
    [HideInInspector] public static Vector3 spawnRot;
    private bool automaticShift = true;
    /// <summary>
    /// When true, StartGame raises the vehicle's boost values to minimums that depend on boostType.
    /// </summary>
    [HideInInspector] public bool setBoostPower = true;

    /// <summary>
    /// World height below which Update treats the vehicle as fallen off the map.
    /// </summary>
    public float fallLimit = - 50;

    #endregion

    #region Control / HUD

    //cam Stuff
    public Transform mainCam;
    public static Transform cam;
    public static CameraScript camScript;

    public GameObject title;
    /// <summary>
    /// Handed to the vehicle in StartGame. Only values 2, 3 and 4 change boost settings there.
    /// </summary>
    private int boostType;
    public static bool screenshotOption = false;
    public static float screenshotTimer = 0.0f;
    public static float screenshotTimerMax = 4.0f;

    //Units
    public bool useMetricUnits;
    /// <summary>
    /// Copied from useMetricUnits in Start.
    /// </summary>
    public static bool metricUnits;

    //Tiremark Stuff
    public static Transform tireMark;
    public Transform tireMarkObject;
    public int tireMarkLengthSet = 100;
    public int tireMarkQualitySet = 10;
    public int tireMarkTimeSet = 10000;
    /// <summary>
    /// Static copies of the three tire-mark settings above, assigned in Start.
    /// </summary>
    public static int tireMarkLength, tireMarkQuality, tireMarkTime;

    //Axis and button names - defined in-script because Unity 4 will still not define default input names.
    public string accelAxis = "Accel";
    public string gasAxis = "Gas";
    public string brakeAxis = "Brake";
    public string steerAxis = "Horizontal";
    public string flipAxis = "Vertical";
    public string rollAxis = "Roll";
    public string boostButton = "Boost";
    public string ebrakeButton = "EBrake";
    public string upShiftButton = "UpShift";
    public string downShiftButton = "DownShift";
    public string camAxisX = "CameraX";
    public string camAxisY = "CameraY";
    public string changeCamModeButton = "Camera Mode";
    public string changeCamPosButton = "Camera Pos";
    public string lookBackButton = "Fire2";
    public string resetButton = "Reset";
    public string respawnButton = "Respawn";
    public string restartButton = "Restart";

    /// <summary>
    /// Static mirrors of the names above, filled at the top of Start so input code can read them
    /// without a reference. They are null until Start has run.
    /// </summary>
    public static string accelAxisStatic, gasAxisStatic, brakeAxisStatic, steerAxisStatic, flipAxisStatic, rollAxisStatic, boostButtonStatic, ebrakeButtonStatic, upShiftButtonStatic, downShiftButtonStatic, camAxisXStatic, camAxisYStatic, changeCamModeButtonStatic, changeCamPosButtonStatic, lookBackButtonStatic, resetButtonStatic, respawnButtonStatic, restartButtonStatic;

    #endregion

    #region Vehicle Select

    public int currentVehicle;
    public int maxVehicles = 10;
    /// <summary>
    /// Kept equal to currentVehicle by the buy, switch and multiplayer methods.
    /// </summary>
    public static int currentVehicleStatic = 0;

    public static Color vehicleColour = Color.white;
    public static Color vehicleColourSolo = Color.white;

    #endregion

    #region ads and shit

    [Header("ads and shit")]
    //More Games / IAS links
    public string adURL = "default";
    /// <summary>
    /// Start replaces both link defaults based on amazonVersion.
    /// </summary>
    public static string moreGamesLink = "http://www.examplegames.example/tag/unity";
    public static string premiumLink = "https://play.google.com/store/apps/details?id=com.examplegames.StuntSimulator";
    public bool adShown;
    public bool adLoaded;

    #endregion

    #region Misc

    public Material skyboxMaterial;
    public GameObject realSky;
    public bool settingsChanged;

    public float escapeTimer;

    public GameObject tankFireButton;
    public GameObject tankTutorial;

    /// <summary>
    /// Cleared by startMultiPlayer and SetPremiumVersion.
    /// </summary>
    public static bool challengeMode = false;

    #endregion

    #region Vehicle Select

    //Vehicle select camera and spawn
    public Transform camTargetVS;
    public Transform camLookAtVS;
    /// <summary>
    /// startMultiPlayer turns this and orbitCamVS off.
    /// </summary>
    public bool moveCamVS;
    public bool moveCamDefault;
    public bool moveCamGarage;
    public bool orbitCamVS;
    public int vehicleSelection;
    public Vector3 spawnPointVS = new Vector3(-65, 28, -228);
    public Vector3 spawnRotationVS = new Vector3(100, 0f, -145);

    //Cam Springmanager stuff
    Vector3 camPosDefault = new Vector3(30f, 10f, -20f);
    Quaternion camRotDefault = Quaternion.Euler(11.8f, 7f, 1f);

    Vector3 camPosGarage = new Vector3(253.5f, 1.78f, -37f);
    Quaternion camRotGarage = Quaternion.Euler(14f, 143, 1f);

    #endregion

    #region PUN

    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves, so other scripts, including
    /// CoinDropCamera, reach the controller through this field.
    /// </summary>
    public static ControlScript Instance;

    public GameObject PhotonObject;
    /// <summary>
    /// Set by startMultiPlayer and cleared by BacktoMenu. It changes fall handling in Update and
    /// shadow removal in StartGame.
    /// </summary>
    public bool multiPlayer = false;
    public int multiPlayerVehicle;
    public GameObject[] multiPlayerVehicles;
    public GameObject GarageObjects;
    public Color multiPlayerColour = Color.gray;
    public bool isStunt = false;

    #endregion

    #endregion

    #region IAP

    /// <summary>
    /// Start fills these from amazonVersion and premiumVersion. A free build with amazonVersion off
    /// sets both to "free". With amazonVersion on, a premium build sets only IAPVersion to "paid"
    /// and a free build sets only IAPVersionWithoutPlatform. Every other case leaves them empty.
    /// </summary>
    public string IAPVersion = string.Empty;
    public string IAPVersionWithoutPlatform = string.Empty;

    #endregion

    #region FPS

    public PhotonController pControlHack;

    public float updateInterval = 0.5F;
    public float fpsTemp;
    private float accum = 0f; // FPS accumulated over the interval
    private float frames = 0; // Frames drawn over the interval
    /// <summary>
    /// Starts at 0, so the first Update already reports a reading. After that, reports come about
    /// every updateInterval seconds.
    /// </summary>
    private float timeleft; // Left time for current interval

    #endregion

    #region Popup

    public float popupTimer = -1.0f;
    public float maxPopupTimer = 1.0f;

    #endregion

    #region Graphics

    /// <summary>
    /// Read from PlayerPrefs in Start, defaulting to 2. GraphicsToggle cycles it. At 0 in
    /// multiplayer, StartGame hides the vehicle shadow.
    /// </summary>
    public static int graphicsLevel = 0;
	
	#endregion

    void Awake()
    {
        // Instance is static, so a second ControlScript finds it set. It disables itself and
        // destroys its GameObject before touching any state.
        if (Instance)
        {
            enabled = false;
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }

        // RequireComponent guarantees that CarData exists on this object.
        _carData = GetComponent<CarData>();

        // Save data must be loaded before the premium item is read. Start repeats this check after
        // another LoadData.
        SaveGameHandler.instance.LoadData();
        Owned premiumUnlock = SaveGameHandler.instance.GetPremiumItem("UnlockedPremiumVersion");
        if (!premiumUnlock.Equals(null))
        {
            if (premiumUnlock.bought)
            {
                unlockedPremiumVersion = true;
            }
        }
    }
    public bool IsPremium
    {
        get
        {
            // True for a premium build or a purchased unlock. Start and BacktoMenu test the two
            // flags directly.
            return premiumVersion || unlockedPremiumVersion;
        }
    }

    public CarData carData
    {
        get { return _carData; }
    }

    public Vehicles MainVehicle()
    {
        // The Normal, RWD and normalFree builds, and any value not listed, all yield RWDCar.
        switch (Build)
        {
            case buildType.Normal:
                return Vehicles.RWDCar;
            case buildType.RWD:
                return Vehicles.RWDCar;
            case buildType.normalFree:
                return Vehicles.RWDCar;
			case buildType.HoverBord:
				return Vehicles.Hoverboard;
            case buildType.SuperBike:
                return Vehicles.Bike;
            case buildType.Tank:
                return Vehicles.Tank;
        }
        return Vehicles.RWDCar;
    }

	void Start ()
    {
        //allow shortcut buttons to be ID'd by variables
        accelAxisStatic = accelAxis;
        gasAxisStatic = gasAxis;
        brakeAxisStatic = brakeAxis;
        steerAxisStatic = steerAxis;
        flipAxisStatic = flipAxis;
        rollAxisStatic = rollAxis;
        boostButtonStatic = boostButton;
        ebrakeButtonStatic = ebrakeButton;
        upShiftButtonStatic = upShiftButton;
        downShiftButtonStatic = downShiftButton;
        camAxisXStatic = camAxisX;
        camAxisYStatic = camAxisY;
        changeCamModeButtonStatic = changeCamModeButton;
        changeCamPosButtonStatic = changeCamPosButton;
        lookBackButtonStatic = lookBackButton;
        resetButtonStatic = resetButton;
        respawnButtonStatic = respawnButton;
        restartButtonStatic = restartButton;

        // Reloads save data, then the boost level.
        SaveGameHandler.instance.LoadData();
        SaveGameHandler.instance.LoadBoostLevel();

        // enable moregames button
        if (!amazonVersion)
        {
            moreGamesLink = "https://play.google.com/store/apps/developer?id=ExampleGames";
            premiumLink = "https://play.google.com/store/apps/details?id=com.examplegames.StuntSimulator";

            if (TestNotifications)
            {
                OneSignal.SendTag("Testing2", "True");
                OneSignal.SendTag("UITest", "FU");
            }
            if (!premiumVersion)
            {
                IAPVersion = "free";
                IAPVersionWithoutPlatform = "free";
            }
        }
        else
        {
            moreGamesLink = "amzn://apps/android?s=ExampleGames";
            premiumLink = "amzn://apps/android?p=com.examplegames.StuntSimulator";
            // These builds store Notifications as Disabled before the first-run check below. That
            // check then finds the key, so they never send the Enabled tag.
            PlayerPrefs.SetString("Notifications", "Disabled");

            if(premiumVersion)
            {
                IAPVersion = "paid";
            }
            else
            {
                IAPVersionWithoutPlatform = "free";
            }
        }

        // First run only: defaults Notifications to Enabled and reports it to OneSignal.
        if (!PlayerPrefs.HasKey("Notifications"))
        {
            PlayerPrefs.SetString("Notifications", "Enabled");

            OneSignal.SendTag("Notifications", "Enabled");
        }

        // The shared static copies hold the settings of whichever instance ran Start.
        spawnPoint = spawnPointSet;
        spawnRot = spawnRotation;
        cam = mainCam;
        metricUnits = useMetricUnits;

        tireMark = tireMarkObject;

        tireMarkLength = tireMarkLengthSet;
        tireMarkQuality = tireMarkQualitySet;
        tireMarkTime = tireMarkTimeSet;

        // StartGame uses camScript, so mainCam must be assigned before a game starts.
        if (cam)
        {
            camScript = cam.GetComponent<CameraScript>();
        }

        Owned premiumUnlock = SaveGameHandler.instance.GetPremiumItem("UnlockedPremiumVersion");
        if (!premiumUnlock.Equals(null))
        {
            if (premiumUnlock.bought)
            {
                unlockedPremiumVersion = true;
            }
        }

        // Non-premium players get an interstitial preloaded. Otherwise the unlock is saved as
        // bought, so a premium build also records it.
        if (!premiumVersion && !unlockedPremiumVersion)
        {
            FogAdmob.Instance.LoadInterstitialAd(false);
        }
        else
        {
            SaveGameHandler.instance.EditPremiumItem("UnlockedPremiumVersion", true);
            unlockedPremiumVersion = true;
        }

        // First-run defaults: graphics level 2, popup counters 0, and an updates-popup marker.
        // graphicsLevel is read only after its default exists.
        if (!PlayerPrefs.HasKey("GraphicsLevel"))
        {
            PlayerPrefs.SetInt("GraphicsLevel", 2);
            
        }

        if (!PlayerPrefs.HasKey("PremiumPopup"))
        {
            PlayerPrefs.SetInt("PremiumPopup", 0);
        }

        if(!PlayerPrefs.HasKey("InitialLogin"))
        {
            PlayerPrefs.SetInt("InitialLogin", 0);
        }

        graphicsLevel = PlayerPrefs.GetInt("GraphicsLevel");

        //news popup stuff
        if(!PlayerPrefs.HasKey("UpdatesPopup"))
        {
            PlayerPrefs.SetString("UpdatesPopup","1.0");
        }
    }

    public void SetSoloVehicle(int soloNum)
    {
        SoloVehicleNum = soloNum;
    }

    void Update() {

		// FPS estimate: accum adds timeScale/deltaTime every frame, and the average goes to the UI
		// when timeleft runs out. For example, 30 frames at deltaTime 1/60 and timeScale 1 sum to
		// 1800, which averages to 60. A slowed timeScale lowers the reading.
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
		    
            MainUIControler.Instance.UpdateFps((int)(accum / frames));
            fpsTemp = (float)(accum / frames);
		    // Adding the interval, instead of resetting to it, carries any overshoot into the next
		    // interval.
		    timeleft += updateInterval;
			accum = 0.0F;
			frames = 0;
		}
		//end FPS

        //physics scaling stuff
        delta = (Time.deltaTime*1000)*Time.timeScale;
        frameDelta = Time.deltaTime*1000;
        
        //player suicide code
	    if (newVehicle != null)
	    {
            // The fall reset is skipped in Bowling mode.
            if (newVehicle.transform.position.y < fallLimit && SinglePlayerManager.Instance.currentGameMode != SoloGameMode.Bowling)
            {
                // Multiplayer reports the suicide to the matchmaker, stops the body, flags the
                // vehicle as crashing and returns. Single player hands the vehicle to
                // SinglePlayerSetup, then runs the same stop-and-crash steps below.
                if(multiPlayer)
                {
                    RandomMatchmaker.Instance.PlayerSuicide();
                    newVehicle.rigidbody.velocity = Vector3.zero;
                    newVehicle.rigidbody.angularVelocity = Vector3.zero;
                    if(newVehicleScript)
                    {
                        newVehicleScript.crashing = true;
                    }
                    else
                    {
                        newVehicleScript = newVehicle.GetComponent<VehicleParent>();
                        newVehicleScript.crashing = true;
                    }
                    return;
                }
                else
                {
                    SinglePlayerManager.Instance.mapController.SinglePlayerSetup(newVehicle);
                }

                newVehicle.rigidbody.velocity = Vector3.zero;
                newVehicle.rigidbody.angularVelocity = Vector3.zero;
                // Fetches VehicleParent here when StartGame has not cached it yet.
                if (newVehicleScript != null)
                {

                    newVehicleScript.crashing = true;
                }
                else
                {
                    newVehicleScript = newVehicle.GetComponent<VehicleParent>();
                    newVehicleScript.crashing = true;
                }
            }
	    }
	}

    void FixedUpdate()
    {
        //physics scalar
        fixedDelta = (Time.fixedDeltaTime*100);
    }

    private void Respawn()
    {
        // Loads the scene at build index 1.
        Application.LoadLevel(1);
    }

    public void BacktoMenu(bool ShowAd = true)
    {
        // Restores normal speed in case the game was paused or slowed.
        Time.timeScale = 1;
        // The ad is shown only when neither premium flag is set and ShowAd is true.
        if (!premiumVersion && !unlockedPremiumVersion && ShowAd)
        {
            FogAdmob.Instance.LoadInterstitialAd(false);

            PhotonController.Instance.ShowingAdvert = true;

            Debug.Log("<b>Show Interstitial</b>");
            FogAdmob.Instance.ShowInterstitialAd();
        }

        // Releases every held control on the vehicle before leaving.
        if (newVehicleScript != null)
        {
            newVehicleScript.GasPedalOff();
            newVehicleScript.BrakePedalOff();
            newVehicleScript.LeftOff();
            newVehicleScript.RightOff();
            newVehicleScript.BoostOff();
        }

        // LeftGame is called even after a single-player game. multiPlayer is cleared afterwards.
        RandomMatchmaker.Instance.LeftGame();
        multiPlayer = false;
    }

    #region Single Player

        public void StartSoloMode()
        {
            // Uses StartGame's defaults: single player, no debug.
            StartGame();
        }

    #endregion

    public void StartGame(bool singlePlayer = true, bool debug = false)
    {
        singlePlayerMode = singlePlayer;
        // newVehicle must already be spawned and carry a VehicleParent. Shift and boost settings
        // are copied onto it.
        newVehicleScript = newVehicle.GetComponent<VehicleParent>();
        newVehicleScript.autoShift = automaticShift;
        newVehicleScript.boostType = boostType;

        SaveGameHandler.instance.IncreaseCarUsage(carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetSaveName);

        // At the lowest graphics level in multiplayer, hides the vehicle's Shadow child under
        // PhotonToggle. That path must exist on the vehicle.
        if(graphicsLevel == 0 && multiPlayer)
        {
            newVehicle.transform.Find("PhotonToggle").Find("Shadow").gameObject.SetActive(false);
        }

        // Mathf.Max only raises values. For example, boostType 2 with burn rate 3 and power 1
        // gives 5 and 1. Any other boostType leaves both values untouched.
        if(setBoostPower)
        {
            if (boostType == 2)//super
            {
                newVehicleScript.boostBurnRate = Mathf.Max(5f, newVehicleScript.boostBurnRate);
                newVehicleScript.boostPower = Mathf.Max(.8f, newVehicleScript.boostPower);
            }
            if (boostType == 3)//bullet time
            {
                newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
            }
            if (boostType == 4)//burnout
            {
                newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
                newVehicleScript.boostPower = Mathf.Max(2f, newVehicleScript.boostPower);
            }

        }

        // Start is called by hand after the target is set, because Unity runs a component's Start
        // only once.
        camScript.enabled = true;
        camScript.target = newVehicle.transform;
        camScript.Start();
        AchievementTriggerManager.Instance.CurrentVehicle = newVehicleScript.getthisVehicle;
        AchievementTriggerManager.Instance.Paint = CustomPropertiesHelper.instance.paintType;
        AchievementTriggerManager.Instance.CurrentColour = CustomPropertiesHelper.instance.pattern;
        // The colour is reported as "Red" when x is above 0.86 and y and z are below 0.19. For
        // example, (0.9, 0.1, 0.1) qualifies and (0.9, 0.2, 0.1) does not.
        if (CustomPropertiesHelper.instance.colour.x > .86f && CustomPropertiesHelper.instance.colour.y < .19f && CustomPropertiesHelper.instance.colour.z < .19f)
        {
            AchievementTriggerManager.Instance.CurrentColour = "Red";
        }

    }

    public void ShowCurrentVehicle(GameObject target = null, bool gameRunning = false)
    {
        // Refreshes currentVehicle from the saved equipped ID and reports that car's vehicle type
        // to achievement tracking.
        currentVehicle = SaveGameHandler.instance.GetEquippedVehicle();

        Car equippedCar = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

        #region Achievements

            AchievementTriggerManager.Instance.CurrentVehicle = equippedCar.GetVehicleType;

        #endregion
    }

    public void SetOnlineVehicle(Car equippedCar)
    {
        // A null car is ignored. Otherwise its old ID is saved as equipped and shown.
        if (equippedCar == null)
            return;
        SaveGameHandler.instance.SetEquippedVehicle(equippedCar.GetOldID);
        ShowCurrentVehicle();
    }

    public void BuyVehicle(string name)
    {
        Debug.Log("vehicle name: " + name);
        // Buys and equips only when the balance covers the price from OnlineVehicleManager.
        // Otherwise nothing happens.
        if (CurrencyManager.Instance.CheckBalance() >= (decimal)OnlineVehicleManager.Instance.GetPrice(name))
        {
            OnlineVehicleManager.Instance.BuyVehicle(name);
            currentVehicle = Instance._carData.GetCarFromName(name).GetOldID;
            currentVehicleStatic = currentVehicle;
            SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
        }
    }

    public void SwitchVehicle(string name)
    {
        Debug.Log("switching vehicle: " + name);

        // The name must match a car in carData. The choice is saved as equipped, PhotonController
        // is told, and the save is written locally.
        Car equippedCar = Instance._carData.GetCarFromName(name);
        currentVehicle = equippedCar.GetOldID;

        #region  achievements

            AchievementTriggerManager.Instance.CurrentVehicle = equippedCar.GetVehicleType;

        #endregion


        currentVehicleStatic = currentVehicle;
        SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
        ShowCurrentVehicle(null,true);

        PhotonController.Instance.SwitchVehicle();
        SaveGameHandler.instance.SaveLocal(false);

    }

    public void VehicleBoughtSuccess(string vehicleUnlockedName = "null")
    {
        // The string "null" means no name was given, so the pending purchase name from
        // PurchaseManager is used.
        if (vehicleUnlockedName == "null")
        {
            vehicleUnlockedName = PurchaseManager.Instance.PurchaseName;
        }

        OnlineVehicleManager.Instance.UnlockVehicle(vehicleUnlockedName);
        currentVehicle = Instance._carData.GetCarFromName(vehicleUnlockedName).GetOldID;
        currentVehicleStatic = currentVehicle;
        SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
        ShowCurrentVehicle();
    }

    public string GetVehicleName()
    {
        string name = string.Empty;

        Car equippedCar = carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
        name = equippedCar.GetName;
        // Also updates currentVehicle as a side effect.
        currentVehicle = equippedCar.GetOldID;
        
        return name;
    }

    public string GetSPVehicleName(int number)
    {
        // Looks the car up by its position in carData rather than by ID.
        return carData.GetCarFromIterator(number).GetPrefabName(false);
    }

    public void VehicleSelectColour()
    {
        print("bollocks");
        // Moves the equipped vehicle to the next colour in carData's list and stores it through
        // OnlineVehicleManager.
        string curColourString = OnlineVehicleManager.Instance.GetColour(GetVehicleName());
        curColourString = carData.GetNextColourAsString(curColourString);
        print("get colour: " + curColourString + " " + GetVehicleName());

        OnlineVehicleManager.Instance.SetColour(GetVehicleName(), curColourString);
    }

    void MoreGamesMainMenu()
    {
        Application.OpenURL(moreGamesLink);
        MoreGamers.Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Main Menu");
    }

    void MoreGamesGameOver()
    {
        Application.OpenURL(moreGamesLink);
        MoreGamers.Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Game Over");
    }

    void IASMainMenu()
    {
        // A non-default adURL is opened and logged. Otherwise moreGamesLink opens without an
        // analytics event.
        if (adURL != "default")
        {
            Application.OpenURL(adURL);
            MoreGamers.Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Main Menu");
        }

        else
        {
            Application.OpenURL(moreGamesLink);
        }
    }

    void IASGameOver()
    {
        if (adURL != "default")
        {
            Application.OpenURL(adURL);
            MoreGamers.Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Game Over");
        }

        else
        {
            Application.OpenURL(moreGamesLink);
        }
    }

    public int GraphicsToggle()
    {
        // Cycles 0 to 2 and back, skipping 1. From 0, the increment gives 1, which jumps to 2.
        // From 2, it gives 3, which wraps to 0. A stored 1 becomes 2. The result is saved.
        graphicsLevel++;
        if (graphicsLevel == 1)
        {
            graphicsLevel = 2;
        }
        if (graphicsLevel == 3)
        {
            graphicsLevel = 0;
        }
        PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);
        return graphicsLevel;
    }

    public int SoundToggle()
    {
        // Flips the volume between 0 and 1, and saves and returns it truncated. From any other
        // value it becomes 1 minus that value: for example, 0.3 becomes 0.7, which is stored and
        // returned as 0.
        AudioListener.volume = 1 - AudioListener.volume;

        PlayerPrefs.SetInt("AudioLevel", (int)AudioListener.volume);

        return (int)AudioListener.volume;
    }

    public void NotificationsToggle()
    {
        // Any value other than Enabled, including a missing key, switches to Enabled.
        if(PlayerPrefs.GetString("Notifications")=="Enabled")
        {
           PlayerPrefs.SetString("Notifications", "Disabled"); 
            OneSignal.SendTag("Notifications","Disabled");
        }
        else
        {
            PlayerPrefs.SetString("Notifications", "Enabled");

            OneSignal.SendTag("Notifications", "Enabled");
        }
    }

    public void ParticlesToggle()
    {

        // An unset key counts as 1, so the first toggle turns particles off.
        bool particlesOn = Convert.ToBoolean(PlayerPrefs.GetInt("Particles", 1));
        Debug.Log("Partonon = " + particlesOn);
        if (particlesOn == true)
        {
            PlayerPrefs.SetInt("Particles", 0);
            Debug.Log("particle off");
        }
        else
        {
            PlayerPrefs.SetInt("Particles", 1);
            Debug.Log("particle on");
        }

    }

    public void QuitConfirm()
    {
        Application.Quit();
    }

    public void QuitCancel()
    {

    }

    public void CloseRestorePopup()
    {
    }

    void ScreenshotSaved()
    {
    }

    public void Fire()
    {
        // Expects an object named "ActualTurret" holding a EvtenoTurret in the scene, which is
        // only the case for the tank vehicle.
        GameObject turretObject = GameObject.Find("ActualTurret");
        EvtenoTurret turret = turretObject.GetComponent<EvtenoTurret>();

        turret.Fire();
    }

    public void startMultiPlayer()
    {
        // Takes the saved equipped vehicle for multiplayer and turns off challenge mode and
        // vehicle-select camera movement. BacktoMenu clears multiPlayer again.
        multiPlayer = true;
        multiPlayerVehicle = SaveGameHandler.instance.GetEquippedVehicle();
        currentVehicle = multiPlayerVehicle;
        currentVehicleStatic = multiPlayerVehicle;

        #region Challenge mode
        challengeMode = false;
        #endregion

        moveCamVS = false;

        orbitCamVS = false;
    }

    public void DisableMobileControls()
    {
        Debug.Log("Disabling controls");
        // Releases controls like BacktoMenu, without leaving the game. Does nothing until
        // StartGame or Update has cached the vehicle script.
        if (newVehicleScript != null)
        {
            newVehicleScript.GasPedalOff();
            newVehicleScript.BrakePedalOff();
            newVehicleScript.LeftOff();
            newVehicleScript.RightOff();
            newVehicleScript.BoostOff();
        }
    }

    public void SetPremiumVersion()
    {
        #region Challenge mode
        challengeMode = false;
        #endregion
    }

    public void CreateError()
    {
        GameObject testObject = new GameObject();
        testObject = null;
        testObject.transform.position = new Vector3(0,0,0);
    }
}
