// The map scenes 2-19: a ground box, the map's controller with its spawn points, coin area, king
// zones and (race maps) checkpoints, the synced clock "PhotonProperties", and one of each level prop.
using UnityEngine;

public static partial class Scenes
{
    // Scene 2 + i is map i of MapSelection: a race map (checkpoints), coins a round, infection time.
    static readonly (bool race, int coins, int infection)[] Maps =
    {
        (false, 12, 120), // Pinball
        (false, 12, 120), // Bowling
        (true, 18, 180),  // TankTrack
        (true, 18, 180),  // ClassicMap
        (true, 18, 180),  // BlockFort
        (true, 24, 180),  // ShoppingMall
        (true, 18, 150),  // Coliseum
        (true, 24, 210),  // Airport
        (true, 18, 180),  // RaceTrack
        (true, 24, 180),  // GreenHillPark
        (true, 18, 180),  // Port
        (true, 18, 150),  // AircraftCarrier
        (true, 24, 210),  // Town
        (true, 24, 180),  // Farm
        (true, 18, 180),  // IceCap
        (true, 18, 180),  // UnderWater
        (true, 18, 150),  // Office
        (false, 12, 120), // Golf
    };

    /// <summary>
    /// Builds map `level` under a "Map" object. `level` indexes Maps at level - 2, so level 2 is
    /// the first row and level 19 the last; any other level throws an IndexOutOfRangeException
    /// before anything is made. Race rows get a RaceController and a checkpoint holder, and the
    /// other rows get a plain MapController.
    /// </summary>
    static void BuildMap(int level)
    {
        // For level 4, index 2 gives (true, 18, 180): a race map with 18 coins a round and a 180
        // second infection limit.
        var info = Maps[level - 2];
        GameObject map = Obj("Map");
        BoxCollider ground = Add<BoxCollider>(Obj("Ground", map.transform));
        // The centre at y -1 and the height of 2 put the top face at y 0. The 600 by 400 size
        // spans x from -300 to 300 and z from -200 to 200.
        ground.center = new Vector3(0, -1, 0);
        ground.size = new Vector3(600, 2, 400);
        // The race branch below casts control back to RaceController. That cast holds only because
        // this line picks RaceController for exactly the race rows.
        MapController control = info.race ? Add<RaceController>(map) : Add<MapController>(map);
        // The cast takes the MapSelection values to follow the row order of Maps.
        control.thisMap = (MapSelection)(level - 2);
        control.spawningCoins = info.coins;
        control.infectionModeTimeLimit = info.infection;
        // Corners makes four points each: spawn points at plus or minus 6 on x and z at height 1,
        // and king zones at plus or minus 40 on the ground.
        control.spawnPoints = Corners(map.transform, "SpawnPoints", 6, 1);
        control.kingZones = Corners(map.transform, "KingZones", 40, 0);
        // Coins spawn within a 120 by 120 square at height 1, well inside the ground.
        control.coinAreaMin = new Vector3(-60, 1, -60);
        control.coinAreaMax = new Vector3(60, 1, 60);
        if (info.race)
        {
            RaceController race = (RaceController)control;
            race.CheckPoints = Corners(map.transform, "CheckPoints", 60, 1);
            // Corners parents all four points to one holder, so the first point's parent is the
            // CheckPoints holder itself.
            race.CheckPointParent = race.CheckPoints[0].parent.gameObject;
            // A weapon pickup half way along each of three sides, with the race's checkpoints.
            for (int i = 0; i < 3; i++)
            {
                // Traced: i 0 makes BallPickup at (0, 1, 60), i 1 makes MinePickup at (60, 1, 0),
                // and i 2 makes NothingPickup at (0, 1, -60). The name list and the WeaponType
                // cast of i follow the same order.
                GameObject pickup = Obj(new[] { "Ball", "Mine", "Nothing" }[i] + "Pickup", race.CheckPointParent.transform, new Vector3(i == 1 ? 60 : 0, 1, i == 0 ? 60 : i == 1 ? 0 : -60));
                Add<WeaponPickup>(pickup).type = (WeaponType)i;
                Trigger(pickup, new Vector3(6, 4, 6));
            }
            // The holder is switched off only after the pickups are parented to it, so the
            // checkpoints and the pickups start hidden together.
            race.CheckPointParent.SetActive(false);
        }

        // The clock is made at scene root, outside Map. Its view id 2 differs from the id 1 that
        // the Managers object takes in BuildPersistent.
        GameObject clock = Obj("PhotonProperties");
        Add<PhotonView>(clock).viewID = 2;
        Add<ServerProperties>(clock);
        BuildProps(Obj("Props", map.transform).transform);
    }

    // Four points round the middle, at the corners of a square of half side d.
    static Transform[] Corners(Transform parent, string name, float d, float y)
    {
        // Traced for d 6 and y 1: i 0 gives (-6, 1, 6), i 1 gives (6, 1, 6), i 2 gives (6, 1, -6)
        // and i 3 gives (-6, 1, -6), so the points go round the square in order. i % 3 == 0 picks
        // the -d side for i 0 and 3, and i < 2 picks the +z side. The points are named name0 to
        // name3 under a holder called name.
        Transform holder = Obj(name, parent).transform;
        Transform[] points = new Transform[4];
        for (int i = 0; i < 4; i++)
            points[i] = Obj(name + i, holder, new Vector3(i % 3 == 0 ? -d : d, y, i < 2 ? d : -d)).transform;
        return points;
    }

    // A prop on its own spot along the far edge; spots lie 20 apart.
    static GameObject Prop(Transform props, string name, bool trigger = true)
    {
        // The spot's x comes from props.childCount before the spot is added, so the first spot
        // lies at -190 and the next at -170. Objects made straight under props, such as
        // TeleportTarget and Terrain, also raise the count, so the spot after each of them skips a
        // slot. At z 170 the spots stay inside the ground's 200 edge.
        GameObject spot = Obj(name + "Spot", props, new Vector3(-190 + 20 * props.childCount, 0, 170));
        GameObject prop = Obj(name, spot.transform);
        // Props that pass false get no 8 by 4 by 8 trigger box.
        if (trigger)
            Trigger(prop, new Vector3(8, 4, 8));
        return prop;
    }

    /// <summary>
    /// Makes a child called name at offset under parent and returns the T added to it, so callers
    /// reach the child through the component's gameObject.
    /// </summary>
    static T Part<T>(GameObject parent, string name, Vector3 offset) where T : Component
    {
        return Add<T>(Obj(name, parent.transform, offset));
    }

    static void BuildProps(Transform props)
    {
        GameObject booster = Prop(props, "Booster");
        Add<AudioSource>(booster);
        Add<Booster>(booster);
        Add<BoxingWall>(Prop(props, "BoxingWall", false));
        GameObject castle = Prop(props, "SandCastle");
        Add<MeshRenderer>(castle);
        // The Dust child gets a MeshRenderer beside its ParticleSystem.
        Add<MeshRenderer>(Part<ParticleSystem>(castle, "Dust", Vector3.zero).gameObject);
        Add<ExplodingSandCastle>(castle);
        GameObject bouncer = Prop(props, "GolfBouncer");
        Part<ParticleSystem>(bouncer, "Sparks", Vector3.zero);
        Add<GolfBouncers>(bouncer);
        // The GolfTeleport spot is made before TeleportTarget, because the receiver of an
        // assignment is evaluated before its right side. The target sits directly under props at
        // (0, 1, -150), not on a spot, and carries an AudioSource.
        Add<GolfTeleport>(Prop(props, "GolfTeleport")).teleportLocation = Part<AudioSource>(props.gameObject, "TeleportTarget", new Vector3(0, 1, -150)).gameObject;
        Add<GrassSquish>(Prop(props, "Grass"));
        GameObject mouth = Prop(props, "MonsterMouth");
        MonsterMouthTrigger monster = Add<MonsterMouthTrigger>(mouth);
        monster.teeth1 = Part<Animator>(mouth, "Teeth1", Vector3.zero);
        monster.teeth2 = Part<Animator>(mouth, "Teeth2", Vector3.zero);
        monster.monsterAudio = Add<AudioSource>(mouth);
        GameObject pitchfork = Prop(props, "Pitchfork");
        Obj("Up", pitchfork.transform);
        Obj("Down", pitchfork.transform).SetActive(false);
        Add<PitchforkInteraction>(pitchfork);
        GameObject road = Prop(props, "Road", false);
        MeshRenderer surface = Part<MeshRenderer>(road, "Surface", Vector3.zero);
        surface.sharedMaterial = Mat("Road");
        surface.transform.localScale = new Vector3(5, 1, 1);
        Add<RoadScaler>(road).roads = new[] { surface.transform };
        Add<RotatingLight>(Prop(props, "RotatingLight", false));
        GameObject water = Prop(props, "SharkPool", false);
        // The shark sits 8 units along x from the pool's spot and has a kinematic Rigidbody. Its
        // pivot is the pool, and the alarm below holds this same Shark.
        Rigidbody sharkBody = Part<Rigidbody>(water, "Shark", new Vector3(8, 0, 0));
        sharkBody.isKinematic = true;
        Shark shark = Add<Shark>(sharkBody.gameObject);
        Set(shark, "pivot", water.transform);
        Set(Add<SharkAlarm>(Prop(props, "SharkAlarm")), "alertedShark", shark);
        GameObject ships = Prop(props, "Ships", false);
        Add<ShipController>(ships).ships = new[] { new RotationObject { objectToRotate = Obj("Ship", ships.transform).transform, rotationSpeed = 20 } };
        GameObject can = Prop(props, "Watercan");
        Add<ParticleSystem>(can);
        Add<WatercanInteraction>(can);
        Add<Windmill>(Prop(props, "Windmill", false));
        basicrotation turntable = Add<basicrotation>(Prop(props, "Turntable"));
        turntable.rotationDirection = basicrotation.rotationDirections.Y;
        turntable.rotationSpeed = 30;
        Add<movingBlockade>(Prop(props, "Blockade", false));
        Add<syncRotation>(Prop(props, "SyncRotation", false)).yRotationSpeed = 20;
        terrainMaterialTrigger grass = Add<terrainMaterialTrigger>(Prop(props, "TerrainTrigger"));
        grass.Terrain = Part<Terrain>(props.gameObject, "Terrain", Vector3.zero).gameObject;
        // The chained assignment gives the trigger's grassMaterial and the terrain data's
        // physicMaterial one and the same new PhysicMaterial.
        grass.Terrain.GetComponent<Terrain>().terrainData = new TerrainData { physicMaterial = grass.grassMaterial = new PhysicMaterial() };
        GameObject garage = Prop(props, "GarageDoor");
        Add<GarageDoor>(garage).door = Obj("Door", garage.transform, new Vector3(1.54f, 0, 0));
        GameObject drop = Prop(props, "CoinDropCamera");
        CoinDropCamera dropCam = Add<CoinDropCamera>(drop);
        // The tag lookup needs the camera that BuildPersistent tags MainCamera to exist already.
        // Without it the lookup yields null and .transform throws.
        dropCam.mainCam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        dropCam.camTarget = Obj("CamTarget", drop.transform, new Vector3(0, 20, -20)).transform;
        Add<GUIUtils>(props.gameObject);
        GameObject results = Obj("ResultsCam", props);
        Add<Camera>(results);
        Add<UIViewport>(results);
        ResultsCam resultsCam = Add<ResultsCam>(results);
        resultsCam.DefaultPos = new Vector3(0, 30, -60);
        resultsCam.DefaultTarget = props.gameObject;
    }
}
