// The prefabs of the build: the ones the code loads by name (cars, coins, flag, hill, crate, plane,
// weapons) and the ones scene objects hold (menu icons, list entries, the coin model, the shell).
using System;
using UnityEngine;
using static Scenes;

/// <summary>
/// Builds each prefab switched off at scene root and registers it with the engine under its root's
/// name. The lookups below fetch prefabs back by those names.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Indexes 0 and 1 are the front wheels at z 1.5, and 2 and 3 are the rear wheels at z -1.5.
    /// Vehicle gives the emergency brake to i &gt; 1, the rear pair.
    /// </summary>
    static readonly Vector3[] WheelPlaces = { new Vector3(-1, 0.5f, 1.5f), new Vector3(1, 0.5f, 1.5f), new Vector3(-1, 0.5f, -1.5f), new Vector3(1, 0.5f, -1.5f) };

    public static void Register()
    {
        // The shell is made first, because the tank's turret loads TankShell by name while the
        // cars are built below.
        Register(Shell());
        foreach (Car car in Cars())
        {
            // For each car: the online prefab, the offline one, then a garage icon and a main
            // screen icon named Icon or MainIcon plus the vehicle type.
            Register(Vehicle(car, true));
            Register(Vehicle(car, false));
            Register(Icon<UIVehicleicon>("Icon" + car.GetVehicleType, car));
            Register(Icon<UIVehicleMainScreen>("MainIcon" + car.GetVehicleType, car));
        }
        Register(Coin("BronzeCoin", CoinType.Bronze));
        Register(Coin("SilverCoin", CoinType.Silver));
        Register(Coin("GoldCoin", CoinType.Gold));
        GameObject flag = Networked("PhotonFlag");
        Add<FlagScript>(flag);
        Trigger(flag, new Vector3(4, 4, 4));
        Register(flag);
        Register(Hill());
        Register(Crate());
        GameObject plane = Networked("CargoPlane", "CargoPlane");
        Add<CargoPlane>(plane);
        Register(plane);
        Register(Weapon("PhotonShurikenTest", true));
        Register(Weapon("PhotonShurikenTest2", false));
        GameObject coin = Prefab("CoinModel");
        Add<MeshRenderer>(coin).sharedMaterial = Mat("Coin");
        Register(coin);
        Register(MakeGarageIcon());
        Register(MakePatternIcon());
        Register(MakeServerButton());
        // The two audio clips are placed straight into Resources.Assets by name instead of being
        // registered as prefabs.
        foreach (string clip in new[] { "TitleScreen", "CoinSound" })
            Resources.Assets[clip] = new AudioClip { name = clip };
    }

    static void Register(GameObject root)
    {
        // The root's name is the key that the lookups below use to find it.
        Engine.RegisterPrefab(root.name, root);
    }

    public static T Get<T>(string name)
    {
        return ((GameObject)Resources.Load(name)).GetComponent<T>();
    }

    /// <summary>
    /// The name joins MainIcon and the enum's name, for example MainIconTank, the same way Register
    /// builds it from GetVehicleType.
    /// </summary>
    public static UIVehicleMainScreen MainIcon(Vehicles vehicle) { return Get<UIVehicleMainScreen>("MainIcon" + vehicle); }

    public static UIVehicleicon[] Icons()
    {
        return Array.ConvertAll(Cars(), car => Get<UIVehicleicon>("Icon" + car.GetVehicleType));
    }

    /// <summary>
    /// Returns one prefab per car in Cars order, chosen by the car's online or offline prefab name.
    /// </summary>
    public static GameObject[] Vehicles(bool online)
    {
        return Array.ConvertAll(Cars(), car => (GameObject)Resources.Load(car.GetPrefabName(online)));
    }

    // Built inactive, so nothing wakes before an instance is made.
    static GameObject Prefab(string name, string tag = null)
    {
        GameObject go = Obj(name, null, tag);
        go.SetActive(false);
        return go;
    }

    static GameObject Networked(string name, string tag = null)
    {
        // The PhotonView is added while the object is still switched off.
        GameObject go = Prefab(name, tag);
        Add<PhotonView>(go);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.center = center;
        box.size = size;
        return box;
    }

    // A car: body on the ground at its root's height, the front trigger two levels down
    // (Body/frontcol), the infection effect and collider, the shadow toggle and four wheels.
    // Online cars carry the network parts and the tag of other players' cars (ours is retagged).
    static GameObject Vehicle(Car car, bool online)
    {
        // Both variants go on layer 8, as does the Body below.
        GameObject root = online ? Networked(car.GetPrefabName(true), "EnemyCar") : Prefab(car.GetPrefabName(false));
        root.layer = 8;
        Add<Rigidbody>(root).mass = 1000;
        // The body box is 2 wide and 4 long and spans y 0.5 to 1.5 around its centre at 1.
        Box(root, new Vector3(0, 1, 0), new Vector3(2, 1, 4));
        Add<VehicleParent>(root).getthisVehicle = car.GetVehicleType;
        GameObject body = Obj("Body", root.transform);
        body.layer = 8;
        MeshRenderer paint = Add<MeshRenderer>(body);
        paint.sharedMaterial = Mat(car.GetName);
        // frontcol sits at z 2, the front face of the 4 long box. undertray covers the body's
        // footprint, 0.4 high near the ground.
        Trigger(Obj("frontcol", body.transform, new Vector3(0, 1, 2)), new Vector3(2, 1, 1));
        Trigger(Obj("undertray", body.transform, new Vector3(0, 0.2f, 0)), new Vector3(2, 0.4f, 4));
        Obj("ZombieEffect", root.transform).SetActive(false);
        GameObject photonCollider = Obj("PhotonCollider", root.transform);
        // This trigger is slightly larger than the body box (2.2 by 4.2 against 2 by 4) and shares
        // its centre. It starts switched off, with its ZombieHitSensor.
        Trigger(photonCollider, new Vector3(2.2f, 2, 4.2f)).center = new Vector3(0, 1, 0);
        Add<ZombieHitSensor>(photonCollider);
        photonCollider.SetActive(false);
        Obj("Shadow", Obj("PhotonToggle", root.transform).transform);
        for (int i = 0; i < WheelPlaces.Length; i++)
        {
            GameObject wheel = Obj("Wheel" + i, root.transform, WheelPlaces[i]);
            Add<WheelCollider>(wheel);
            Add<CarWheelColScript>(wheel).ebrake = i > 1;
            GameObject capsule = Obj("Capsule", wheel.transform);
            Add<CapsuleCollider>(capsule).height = 1;
            Add<WheelEnhance>(capsule);
        }
        // global:: is needed because inside Prefabs the simple name Vehicles means the method
        // Vehicles(bool).
        if (car.GetVehicleType == global::Vehicles.Tank)
        {
            EvtenoTurret turret = Add<EvtenoTurret>(Obj("ActualTurret", root.transform, new Vector3(0, 2, 0)));
            turret.muzzle = Obj("Muzzle", turret.transform, new Vector3(0, 0, 3)).transform;
            // TankShell has to be loadable by name here, which is why Register makes the shell
            // before the cars.
            turret.shell = (GameObject)Resources.Load("TankShell");
        }
        if (online)
        {
            // Only the painted body goes into the renderer list.
            Set(Add<MultiplayerVehicleData>(root), "_renderer", new[] { paint });
            Add<PositionTracker>(root);
        }
        return root;
    }

    static GameObject Shell()
    {
        GameObject shell = Prefab("TankShell");
        // The shell gets a Rigidbody with gravity off and a 0.3 by 0.3 by 0.6 box.
        Add<Rigidbody>(shell).useGravity = false;
        Box(shell, Vector3.zero, new Vector3(0.3f, 0.3f, 0.6f));
        return shell;
    }

    // A menu preview of a car: its painted body.
    static GameObject Icon<T>(string name, Car car) where T : UIVehicleicon
    {
        // T is UIVehicleicon or a subclass of it, so the same builder makes both the garage icons
        // and the main screen icons.
        GameObject root = Prefab(name);
        T icon = Add<T>(root);
        icon.getthisVehicle = car.GetVehicleType;
        icon.Custom = car.isCustomizable;
        MeshRenderer body = Add<MeshRenderer>(Obj("Body", root.transform));
        body.sharedMaterial = Mat(car.GetName);
        Set(icon, "Body", body);
        return root;
    }

    static GameObject Coin(string name, CoinType type)
    {
        GameObject coin = Networked(name, "Coin");
        Add<CoinPickup>(coin).type = type;
        Trigger(coin, new Vector3(4, 4, 4));
        return coin;
    }

    // The zone of the king mode is the child, moved by its parent.
    static GameObject Hill()
    {
        // The PhotonView is on the root while HillScript is on the child zone, so the script is
        // given the root's view explicitly.
        GameObject root = Networked("PhotonHill");
        GameObject zone = Obj("Hill", root.transform);
        HillScript hill = Add<HillScript>(zone);
        MeshRenderer render = Add<MeshRenderer>(zone);
        render.sharedMaterial = Mat("Hill");
        Set(hill, "myView", root.GetComponent<PhotonView>());
        Set(hill, "HillRender", render);
        Trigger(zone, new Vector3(20, 6, 20));
        return root;
    }

    // Falls from the plane onto the ground; its child trigger is the pick-up.
    static GameObject Crate()
    {
        // The crate has a 2 unit body box and a larger 3 unit child trigger with the same centre.
        GameObject crate = Networked("Crate", "BonusCrate");
        Add<BonusCrate>(crate);
        Add<Rigidbody>(crate).mass = 50;
        Box(crate, new Vector3(0, 1, 0), new Vector3(2, 2, 2));
        Trigger(Obj("Pickup", crate.transform), new Vector3(3, 3, 3)).center = new Vector3(0, 1, 0);
        return crate;
    }

    static GameObject Weapon(string name, bool forward)
    {
        GameObject weapon = Networked(name, "Projectile");
        // ShootForward is true for the first weapon and false for the second.
        Add<ProjectileWeapon>(weapon).ShootForward = forward;
        Trigger(weapon, Vector3.one);
        return weapon;
    }

    static GameObject MakeGarageIcon()
    {
        // The garage icon holds a background sprite, a vehicle point, three labels, a lock, a
        // texture and a UIDragScrollView, so dragging it scrolls the grid.
        GameObject root = Prefab("GarageIcon");
        GarageIconScript icon = Add<GarageIconScript>(root);
        Set(icon, "ButtonBackground", Add<UISprite>(root));
        Set(icon, "VehicalPoint", Obj("VehicalPoint", root.transform).transform);
        foreach (string field in new[] { "OwnedLabel", "Name", "Price" })
            Set(icon, field, Add<UILabel>(Obj(field, root.transform)));
        Set(icon, "Lock", Obj("Lock", root.transform));
        Set(icon, "Texture", Add<UITexture>(Obj("Texture", root.transform)));
        Set(icon, "Drag", Add<UIDragScrollView>(root));
        return root;
    }

    static GameObject MakePatternIcon()
    {
        GameObject root = Prefab("PatternIcon");
        CustomPatternUI icon = Add<CustomPatternUI>(root);
        Set(icon, "Texture", Add<UITexture>(Obj("Texture", root.transform)));
        Set(icon, "Name", Add<UILabel>(Obj("Name", root.transform)));
        Set(icon, "Price", Add<UILabel>(Obj("Price", root.transform)));
        return root;
    }

    static GameObject MakeServerButton()
    {
        // A room list entry: a label and a UIDragScrollView.
        GameObject root = Prefab("ServerButton");
        ServerButtonScript button = Add<ServerButtonScript>(root);
        Set(button, "Label", Add<UILabel>(Obj("Label", root.transform)));
        Set(button, "Drag", Add<UIDragScrollView>(root));
        return root;
    }
}
