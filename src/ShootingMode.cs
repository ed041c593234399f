/*
 * Runs the local weapon loop for a shooting match, using one pooled front projectile and up to
 * _maxMines pooled rear mines. MultiplayerSetup builds both pools and zeroes the score and mine
 * count, but skips all of that when masterStart is true. BeginMode equips a front projectile and
 * subscribes RemoveProjectile to this player's removeMe event; Finished unsubscribes and saves the
 * score. Each Update checks the reload: once the reload time has passed with no weapon equipped,
 * the current object goes back to the rear pool and a new one of the current type is equipped. The
 * Backslash key fires, and a full mine count switches back to projectiles.
 */
using UnityEngine;

public class ShootingMode : BaseMode
{

    //#########################################################################################

    Pooling frontPool;

    Pooling rearPool;

    private float _timeSinceLastShot = 0;

    [SerializeField]
    private float _reloadTime = 5f;

    [SerializeField]
    private GameObject _frontWeapon;

    [SerializeField]
    private GameObject _rearWeapon;

    private ProjectileWeapon _currentActiveWeapon;

    public WeaponType weaponType;
    private int _placedMines;
    
    [SerializeField]
    System.Collections.Generic.List<GameObject> _weaponCache = new System.Collections.Generic.List<GameObject>();

    [SerializeField]
    private int _maxMines = 3;

    public string publicScore = string.Empty;
    //#########################################################################################

    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);

        if (masterStart)
        {
            return;
        }

        // BeginMode and Update use these pools without null checks, so they need this non-master
        // branch to have run first.
        frontPool = new Pooling();
        rearPool = new Pooling();

		frontPool.SetupPool(1, Resources.Load("PhotonShurikenTest") as GameObject, true, true);
		// The rear pool is sized to _maxMines, the number of mines Fire allows before the type
		// switches back.
		rearPool.SetupPool(_maxMines, Resources.Load("PhotonShurikenTest2") as GameObject, true, true);

        Debug.Log("<b>Multiplayer Shooting Mode Initialised</b>");
        AchievementTriggerManager.Instance.CurrentMode = ModeType.DeathmatchMode;

        PhotonNetwork.player.SetScore(0);

        _placedMines = 0;
    }

    public override void BeginMode()
    {
        base.BeginMode();

        DB.Log(DB.Dave, "Setting up weapon pooling systems");

        _currentActiveWeapon = frontPool.GetObject().GetComponent<ProjectileWeapon>();

        _currentActiveWeapon.Equip();

        // The delegate is kept in a field so Finished can pass the same instance to StopListening.
        listener = RemoveProjectile;
        Eventmanager.StartListening("removeMe" + PhotonNetwork.player.ID, listener);
    }

    UnityEngine.Events.UnityAction listener;

    /// <summary>
    /// Runs on the local player's "removeMe" event and returns every inactive projectile to its pool. Active ones
    /// are left alone.
    /// </summary>
    private void RemoveProjectile()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Projectile");

        for( int i = 0; i < gameObjects.Length; i ++)
        {
            if (gameObjects[i].GetActive())
                continue;
            else
            {
                ProjectileWeapon weaponScript = gameObjects[i].GetComponent<ProjectileWeapon>();

                // Forward-shooting, unequipped projectiles go to the front pool; everything else,
                // including equipped forward ones, goes to the rear pool.
                if (weaponScript.ShootForward && !weaponScript.equipped)
                {
                    frontPool.DeactiveObject(gameObjects[i]);
                }
                else
                	rearPool.DeactiveObject(gameObjects[i]);
                }
            }
        }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only this object's active flag is synced: the writing side sends it and the receiving
        // side applies it.
        if (stream.isWriting)
        {
            stream.SendNext(gameObject.GetActive());
        }
        else
        {
            gameObject.SetActive((bool)(stream.ReceiveNext()));
        }
    }

    public override void Finished(bool winsync = false)
    {
        Eventmanager.StopListening("removeMe" + PhotonNetwork.player.ID, listener);
        base.Finished(winsync);

		SaveGameHandler.instance.SetScore(Best[1], ScoreExtensions.GetScore(PhotonNetwork.player), true);
    }

    protected override void Update()
    {
        if (!ModeActive)
            return;

        if(_currentActiveWeapon == null)
        {
            return;
        }

        base.Update();

        // With _reloadTime 5, a replacement is equipped only after more than 5 seconds since the
        // last Fire or switch, and only if the current weapon is unequipped.
        _timeSinceLastShot += Time.deltaTime;

        if (_timeSinceLastShot > _reloadTime && _currentActiveWeapon.equipped == false )
        {
            if (_currentActiveWeapon)
            {
                rearPool.DeactiveObject(_currentActiveWeapon.gameObject);
            }

			if (weaponType == WeaponType.PROJECTILE) 
			{
                _currentActiveWeapon = frontPool.GetObject().GetComponent<ProjectileWeapon>();
			}
			else if (weaponType == WeaponType.MINE) 
			{
                _currentActiveWeapon = rearPool.GetObject().GetComponent<ProjectileWeapon>();
			}

            _currentActiveWeapon.Equip();
        }
        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            Fire();
        }

		publicScore = PhotonNetwork.player.GetScore() + " POINTS!";

        // With _maxMines 3, the frame after the third mine flips the type back to projectile and
        // clears the label.
        if(_placedMines >= _maxMines && weaponType == WeaponType.MINE)
        {
            SwitchWeaponType();
        }
    }

    public void Fire()
    {
        if(ModeActive)
        if ( _currentActiveWeapon.equipped)
        {
            // Resetting the timer is what starts the reload wait that Update checks.
            _timeSinceLastShot = 0;
            _currentActiveWeapon.Fire();



			if (weaponType == WeaponType.PROJECTILE)
			{
                // The fresh object is not equipped here; once _reloadTime passes, Update returns
                // it to a pool and equips another, which is how reloading works.
                _currentActiveWeapon = frontPool.GetObject().GetComponent<ProjectileWeapon>();
			}
			else if (weaponType == WeaponType.MINE)
			{
                _currentActiveWeapon = rearPool.GetObject().GetComponent < ProjectileWeapon > ();
                _placedMines++;

                // The label reads mines left over the maximum, e.g. 2/3 after the first mine with
                // _maxMines 3.
                MainUIControler.Instance.SetWepponLable((_maxMines - _placedMines) + "/" + _maxMines);
            }
        }
    }

    public void SwitchWeaponType()
    {
        if(_currentActiveWeapon == null)
        {
            return;
        }

        // _placedMines is reset only in MultiplayerSetup, so after the last mine this refuses
        // every switch from projectiles for the rest of the mode.
        if(_placedMines >= _maxMines && weaponType == WeaponType.PROJECTILE)
        {
            MainUIControler.Instance.SetWepponLable(string.Empty);
            return;
        }

		if (weaponType == WeaponType.PROJECTILE) 
		{
			// The unequipped weapon and the reset timer let Update equip the new type after
			// _reloadTime.
			_currentActiveWeapon.equipped = false;
			frontPool.DeactiveObject(_currentActiveWeapon.gameObject);
			weaponType = WeaponType.MINE;
            MainUIControler.Instance.SetWepponLable((_maxMines - _placedMines) + "/" + _maxMines);
		} 
		else if (weaponType == WeaponType.MINE)
		{
            MainUIControler.Instance.SetWepponLable(string.Empty);

			_currentActiveWeapon.equipped = false;
			rearPool.DeactiveObject(_currentActiveWeapon.gameObject);
            weaponType = WeaponType.PROJECTILE;
		}

        _timeSinceLastShot = 0;
    }

}
