/*
 * Tests for map props on a quick-play King of the Hill map, and for solo play. OnMap boots,
 * optionally from a given save folder, starts quick play and waits until the map's
 * PhotonProperties object exists. Drive stops our car and teleports it to an x and z. The default
 * z of 168 puts the car's front on a prop's trigger, and Drive(p, 0, 0) parks it in the middle to
 * leave the trigger. Each check reads a component found by name through Get. The per-frame test
 * boots a second time from the same folder after saving a PlayerPrefs change.
 */
using UnityEngine;

public class PropsTests
{
    const string Car = "PhotonStuntCar(Clone)";

    // Quick play makes our own room, so a map loads with our car and the props.
    static Player OnMap(string folder = null)
    {
        Player p = TestGame.Boot(folder);
        // The mode is switched to KingOfHill before QuickPlay is tapped, so the room is made in
        // that mode.
        p.Do("tap Managers ChangeServerMode KingOfHill", "tap Lobby QuickPlay");
        // Steps one frame at a time until the server properties object appears, which marks the
        // map as loaded.
        while (GameObject.Find("PhotonProperties") == null)
            p.Frames(1);
        return p;
    }

    static T Get<T>(string name) where T : Component
    {
        // Player.Find locates the object by name, so the name must match the scene exactly.
        return Player.Find(name).GetComponent<T>();
    }

    // Drives in with the front collider on the prop, or parks the car in the middle; stopped first.
    static void Drive(Player p, float x, float z = 168)
    {
        // Velocity is cleared before the teleport, so speed checks afterwards measure only what
        // the prop adds.
        Get<Rigidbody>(Car).velocity = Vector3.zero;
        p.Do($"move {Car} {x} 0 {z}");
    }

    [Fact]
    public void ServerClockDrivesTheTimedPropsAndTakesALowerPingTime()
    {
        Player p = OnMap();
        // Two clock syncs are sent. After the 2 s wait the time reads about 352, so the clock kept
        // 350 as its base rather than 5.
        p.Do("sync 2 350", "sync 2 5", "wait 2");

        float t = Get<ServerProperties>("PhotonProperties").time;
        Assert.InRange(t, 352f, 352.2f);
        // Blockade x follows sin(t)·10, compared to two decimals.
        Assert.Equal(Mathf.Sin(t) * 10, Get<Transform>("Blockade").localPosition.x, 2);
        // The windmill turns t·10 degrees about x. It is compared by its up vector, so different
        // Euler forms of the same rotation still match.
        Vector3 up = Get<Transform>("Windmill").rotation * Vector3.up, want = Quaternion.Euler(t * 10, 0, 0) * Vector3.up;
        Assert.True((up - want).magnitude < 0.01f, up + " " + want);
        // The yaw is t·20 wrapped to 360; at t = 352 that is 7040 % 360 = 200.
        Assert.Equal(t * 20 % 360, Get<Transform>("SyncRotation").eulerAngles.y, 0);
        // The wall replays the 250 s above 100 frame by frame, as its Update steps: out to +167
        // and most of the way back.
        Assert.InRange(Get<Transform>("BoxingWall").localPosition.x, -150f, -140f);
        TestGame.NoException();
    }

    [Fact]
    public void FrontTriggersBoostTeleportOpenDoorsAndMoveTheCamera()
    {
        Player p = OnMap();
        p.Do("wait 1");
        Rigidbody car = Get<Rigidbody>(Car);
        // The booster's sound stays off until the car touches it.
        Assert.False(Get<AudioSource>("Booster").enabled);
        Drive(p, -190);
        // The booster sets the velocity along z to -25, replacing the zero speed left by Drive.
        Assert.Equal(-25f, car.velocity.z, 1);
        p.Do("show");
        // show prints the HUD, and the speed label is checked in that print.
        Assert.True(TestGame.Printed("GameUI/Speed: 56 MPH"));

        Drive(p, -110);
        // The teleporter sets the car to a fixed position and launches it at 50 along z and 15
        // upward.
        Assert.Equal(new Vector3(0, 1, -150), car.position);
        Assert.Equal(50f, car.velocity.z, 1);
        Assert.Equal(15f, car.velocity.y, 0);

        Transform bouncer = Get<Transform>("GolfBouncer");
        // Driving in at z 170 presses the bouncer. Parking away shows it stays pushed to 0.075
        // with particles, then returns to 0 half a second later.
        Drive(p, -130, 170);
        Drive(p, 0, 0);
        Assert.Equal(0.075f, bouncer.localPosition.z);
        Assert.True(bouncer.GetComponentInChildren<ParticleSystem>().isPlaying);
        p.Do("wait 0.5");
        Assert.Equal(0f, bouncer.localPosition.z);
        Assert.False(bouncer.GetComponentInChildren<ParticleSystem>().isPlaying);

        GarageDoor garage = Get<GarageDoor>("GarageDoor");
        Drive(p, 230);
        p.Do("wait 3");
        // After 3 s the door has slid out to about 4 and the opening flag has cleared.
        Assert.InRange(garage.door.transform.localPosition.x, 3.98f, 4.1f);
        Assert.False(garage.opening);
        Drive(p, 0, 0);
        p.Do("wait 3");
        // Leaving closes the door to about 1.5 and disables the component. Driving in again still
        // reopens it.
        Assert.InRange(garage.door.transform.localPosition.x, 1.4f, 1.54f);
        Assert.False(garage.enabled);
        Drive(p, 230);
        p.Do("wait 3");
        Assert.InRange(garage.door.transform.localPosition.x, 3.98f, 4.1f);
        Drive(p, 0, 0);

        Transform cam = Get<Transform>("Main Camera");
        Drive(p, 250);
        // The camera trigger disables CameraScript and fixes the camera's position and a field of
        // view of 80. Parking away gives control back.
        Assert.False(cam.GetComponent<CameraScript>().enabled);
        Assert.Equal(new Vector3(250, 20, 150), cam.position);
        Assert.Equal(80f, cam.GetComponent<Camera>().fieldOfView);
        Drive(p, 0, 0);
        Assert.True(cam.GetComponent<CameraScript>().enabled);

        TerrainData ground = Get<Terrain>("Terrain").terrainData;
        PhysicMaterial grass = ground.physicMaterial;
        Drive(p, 190);
        Assert.Null(ground.physicMaterial);
        Drive(p, 0, 0);
        // The grass trigger clears the terrain's physic material, and leaving puts back the same
        // instance, not a copy.
        Assert.Same(grass, ground.physicMaterial);
        TestGame.NoException();
    }

    [Fact]
    public void TouchedPropsReactAndTheTurntableCarriesTheCar()
    {
        Player p = OnMap();
        p.Do("wait 1");
        Transform grass = Get<Transform>("Grass");
        Drive(p, -70);
        // Touched grass is squashed to 0.5. After the car leaves it stays at 0.2 with its collider
        // off, so it reacts only once.
        Assert.Equal(0.5f, grass.localScale.y);
        Drive(p, 0, 0);
        Assert.Equal(0.2f, grass.localScale.y);
        Assert.False(grass.GetComponent<BoxCollider>().enabled);

        Drive(p, -30);
        // The pitchfork swaps its Up child for Down while touched, and back once the car leaves.
        Assert.NotNull(GameObject.Find("Pitchfork/Down"));
        Assert.Null(GameObject.Find("Pitchfork/Up"));
        Drive(p, 0, 0);
        Assert.NotNull(GameObject.Find("Pitchfork/Up"));

        ParticleSystem water = Get<ParticleSystem>("Watercan");
        Assert.False(water.enableEmission);
        Drive(p, 90);
        Assert.True(water.enableEmission);
        // The watering can sprays for less than 2.1 s after a touch.
        p.Do("wait 2.1");
        Assert.False(water.enableEmission);

        Drive(p, -150);
        // Touching the sand castle hides it and starts the dust.
        Assert.False(Get<MeshRenderer>("SandCastle").enabled);
        Assert.True(Get<ParticleSystem>("Dust").enableEmission);

        Rigidbody shark = Get<Rigidbody>("Shark");
        Drive(p, 50);
        // The shark becomes a physics body on touch and moves closer to the car within half a
        // second. It turns kinematic again when the car leaves.
        Assert.False(shark.isKinematic);
        float gap = Vector3.Distance(shark.position, Get<Transform>(Car).position);
        p.Do("wait 0.5");
        Assert.True(Vector3.Distance(shark.position, Get<Transform>(Car).position) < gap);
        Drive(p, 0, 0);
        Assert.True(shark.isKinematic);

        Drive(p, 130);
        Transform car = Get<Transform>(Car);
        // The turntable parents the car to itself, and its rotation then turns the car.
        Assert.Equal("Turntable", car.parent.name);
        p.Do("wait 3");
        Assert.NotEqual(0f, car.eulerAngles.y);
        Assert.False(SaveGameHandler.instance.data.CheckOwnAchievement("Shaken Not Stirred").unlocked);
        // The achievement is still locked after 3 s and unlocked after 46 s on the turntable.
        p.Do("wait 43");
        Assert.True(SaveGameHandler.instance.data.CheckOwnAchievement("Shaken Not Stirred").unlocked);
        Drive(p, 0, 0);
        // Parking away clears the parent.
        Assert.Null(car.parent);
        TestGame.NoException();
    }

    [Fact]
    public void PerFramePropsTurnAndBrakeGrips()
    {
        // A fresh save folder is used so the second boot at the end reads the graphics level saved
        // here.
        string folder = TestGame.NewFolder();
        Player p = OnMap(folder);
        p.Do("wait 1");
        Transform ship = Get<Transform>("Ship"), light = Get<Transform>("RotatingLight");
        float shipY = ship.eulerAngles.y;
        p.Do("wait 1", "show");
        // The ship turns 20 degrees a second, wrapped to 360, so 350 becomes 10.
        Assert.Equal((shipY + 20) % 360, ship.eulerAngles.y, 0);
        Assert.NotEqual(0f, light.eulerAngles.z);
        Assert.Equal(5f, Get<MeshRenderer>("Surface").material.GetFloat("_YTile"));
        Assert.True(TestGame.Printed("GUI: INFO: Moving the Character with keyboard arrows."));

        // Rear wheels grip while the e-brake (Space) is held, and let go after.
        PhysicMaterial rear = Player.Find(Car + "/Wheel3/Capsule").GetComponent<WheelEnhance>().mat;
        PhysicMaterial front = Player.Find(Car + "/Wheel0/Capsule").GetComponent<WheelEnhance>().mat;
        p.Do("key space");
        // While space is held, only the rear wheels gain friction; 0.1 s later the rear is back to
        // 0.
        Assert.True(rear.dynamicFriction > 0);
        Assert.Equal(0f, front.dynamicFriction);
        p.Do("wait 0.1");
        Assert.Equal(0f, rear.dynamicFriction);

        p.Do($"tap ResultsCam SetTarget {Car}");
        // The results camera uses a full size of 20 for the car and 25 for the monster truck.
        Assert.Equal(20f, Get<UIViewport>("ResultsCam").fullSize);
        p.Do("join Bob", "wait 1");
        ResultsCam results = Get<ResultsCam>("ResultsCam");
        UIViewport view = results.GetComponent<UIViewport>();
        // Bob's truck is created on his side, so the results camera follows a remote vehicle.
        Transform truck = PhotonServer.Instantiate("Bob", "PhotonMonsterTruck", new Vector3(20, 0, 20), Quaternion.identity).transform;
        p.Do("tap ResultsCam SetTarget PhotonMonsterTruck(Clone)");
        Assert.Equal(25f, view.fullSize);
        // The camera sits 2 up and 10 behind the target.
        Assert.Equal(truck.position + new Vector3(0, 2, -10), results.transform.position);

        // The menu's turntable turns; at graphics level 0 the map's rotating light is hidden.
        p.Do("tap ControlScript Respawn", "wait 0.5");
        float spin = Get<Transform>("Menu/Turntable").eulerAngles.y;
        p.Do("wait 0.5");
        Assert.NotEqual(spin, Get<Transform>("Menu/Turntable").eulerAngles.y);
        TestGame.NoException();
        // Graphics level 0 is saved before the second boot from the same folder, so that boot
        // reads it.
        PlayerPrefs.SetInt("GraphicsLevel", 0);
        PlayerPrefs.Save();
        OnMap(folder).Do("wait 0.1");
        Assert.Null(GameObject.Find("RotatingLight"));
        TestGame.NoException();
    }

    [Fact]
    public void SoloRunSpawnsTheChosenCarAndPutsAFallenCarBack()
    {
        Player p = TestGame.Boot();
        p.Do("tap UIRoot GoToSinglePlayer");
        Assert.NotNull(GameObject.Find("UIRoot/SinglePlayer"));
        // The private boostType field is set through reflection before Play. The car that spawns
        // then reads a burn rate of 3 and a power of 2.
        typeof(ControlScript).GetField("boostType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ControlScript.Instance, 4);
        // Play with 2 and Golf spawns the solo bike and loads level 19.
        p.Do("tap SinglePlayer Play 2 Golf TestMode", "wait 1");

        GameObject car = GameObject.Find("PhotonStuntBikeSP(Clone)");
        Assert.Same(car, ControlScript.Instance.newVehicle);
        Assert.Equal(19, Application.loadedLevel);
        Assert.Null(GameObject.Find("UIRoot/SinglePlayer"));
        Assert.NotNull(GameObject.Find("UIRoot/GameUI"));
        Assert.Equal(MenuState.SinglePlayerIngame, MainUIControler.Instance.GetState());
        // The camera script follows the spawned car, and the single-player menu is replaced by the
        // game UI.
        Assert.Same(car.transform, ControlScript.camScript.target);
        VehicleParent vehicle = car.GetComponent<VehicleParent>();
        Assert.Equal(3f, vehicle.boostBurnRate);
        Assert.Equal(2f, vehicle.boostPower);

        Assert.Null(GameObject.Find("GameUI/GameOver"));

        // The turntable carries the solo car as it does online.
        p.Do("move PhotonStuntBikeSP(Clone) 130 0 168", "wait 46");
        Assert.Equal("Turntable", car.transform.parent.name);
        Assert.True(SaveGameHandler.instance.data.CheckOwnAchievement("Shaken Not Stirred").unlocked);
        p.Do("move PhotonStuntBikeSP(Clone) 0 0 0");
        Assert.Null(car.transform.parent);

        p.Do("move PhotonStuntBikeSP(Clone) 0 -60 0");
        // Falling to y -60 puts the car back at about y 1, standing still.
        Assert.Equal(1f, car.transform.position.y, 1);
        Assert.Equal(0f, car.rigidbody.velocity.magnitude);
        // In Bowling mode the fall is not reset, and the car keeps dropping below -60.
        SinglePlayerManager.Instance.currentGameMode = SoloGameMode.Bowling;
        p.Do("move PhotonStuntBikeSP(Clone) 0 -60 0");
        Assert.True(car.transform.position.y < -60);
        TestGame.NoException();
    }

    [Fact]
    public void SoloHudTextsAndBackToMenu()
    {
        Player p = TestGame.Boot();
        p.Do("tap UIRoot GoToSinglePlayer", "tap SinglePlayer Play 0 Pinball TestMode", "wait 1");
        // Sets the Trial mode labels with a 60 s timer and a best of 12.
        p.Do("tap UIRoot SetUpSoloGameMode TestMode Trial 60 12");
        Assert.Equal("Trial", TestGame.Label("GameUI/ModeLabel"));
        Assert.Equal("Time Left: 60", TestGame.Label("GameUI/TimeLabel"));
        Assert.Equal("Best: 12", TestGame.Label("ModePanel/TopScores"));
        p.Do("tap UIRoot UpdateSoloModeUI TestMode Points 41.5 7", "tap UIRoot TimeAwarded 5");
        // A time of 41.5 shows as 42.
        Assert.Equal("Time Left: 42", TestGame.Label("GameUI/TimeLabel"));
        Assert.Equal("7 : Points", TestGame.Label("ModePanel/PlayerScore"));
        Assert.Equal("+5 seconds", TestGame.Label("GameUI/MessageLabel"));
        // The false argument leaves out the score button on the results.
        p.Do("tap UIRoot FinishSoloMode TestMode Trial Well_done false");
        Assert.Equal(MenuState.SinglePlayerResults, MainUIControler.Instance.GetState());
        Assert.Equal("Well_done", TestGame.Label("Results/Body"));
        Assert.Null(GameObject.Find("Results/ScoreButton"));

        VehicleParent car = ControlScript.Instance.newVehicle.GetComponent<VehicleParent>();
        car.gasPedal = car.boostPedal = car.leftPedal = true;
        p.Do("tap GameUI BackToMenu", "wait 1");
        // BackToMenu releases every pedal before leaving.
        Assert.False(car.gasPedal || car.boostPedal || car.leftPedal);
        Assert.True(TestGame.Printed("Show Interstitial"));
        // The vehicle has been destroyed, so Unity's overloaded bool test reads false.
        Assert.False(car);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());

        // A second solo run from the menu spawns a new vehicle, so going back leaves the menu
        // ready to play.
        p.Do("tap UIRoot GoToSinglePlayer", "tap SinglePlayer Play 0 Pinball TestMode", "wait 1");
        Assert.NotNull(ControlScript.Instance.newVehicle);
        Assert.Equal(MenuState.SinglePlayerIngame, MainUIControler.Instance.GetState());
        TestGame.NoException();
    }
}
