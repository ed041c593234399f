/*
 * Runs a race with weapons on a RaceController map. Pickups switch the local car between a forward
 * projectile and rear-placed mines, and a key press fires whichever is equipped. Weapons come from
 * two object pools built in MultiplayerSetup: one object for projectiles and _maxMines objects for
 * mines. BeginMode subscribes four events named with the local player ID, which drive SwitchWeapon
 * and pool returns. Finished unsubscribes the same listener instances.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class RaceBattleMode : BaseMode
{
	public RaceController RaceMap;
	public string publicScore = string.Empty;
	
	[SerializeField]
	private float _reloadTime = 5.0f;
    private Pooling frontPool;
    private Pooling rearPool;
	#region Weapon Cache
	/// <summary>
	/// Seconds until the top-scores cache is cleared again; reset to 4.
	/// </summary>
	float scoreUpdate = 4;
	
    [SerializeField]
    private List<GameObject> _weaponCache = new List<GameObject>();
    private float _timeSinceLastShot = 0f;
    public WeaponType weaponType = WeaponType.NONE;

    [SerializeField]
    private GameObject _frontWeapon;
    [SerializeField]
    private GameObject _rearWeapon;
    /// <summary>
    /// The pooled weapon currently held; Fire replaces it with a fresh pool object after each shot.
    /// </summary>
    private ProjectileWeapon _currentActiveWeapon;

    [SerializeField]
    private int _maxMines = 3;
    private int _placedMines = 0;

    #endregion
    
    // Weapon Events
    private UnityEngine.Events.UnityAction removeProjectileListener;
    private UnityEngine.Events.UnityAction equipMineListener;
    private UnityEngine.Events.UnityAction equipBallListener;
    private UnityEngine.Events.UnityAction equipNothingListener;
    
    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
    	// A map that is not a RaceController leaves the mode unconfigured.
    	if (NewMap is RaceController)
		{
			RaceMap = (RaceController)NewMap;
	    	// The endurance limit is cut to whole seconds.
	    	TimeLimit = (int)RaceMap._enduranceTimeLimit;
			Debug.Log("Joined Game: " + JoinedGame);
	    	// The base setup receives false for MapChanged and the default for masterStart.
	    	base.MultiplayerSetup(NewMap, false, MainView);
	    	RaceMap.MultiplayerSetup(racetype.BattleMode, JoinedGame);
			TargetArrow.Instance.SetColors(Color.yellow, Color.red);
			
		    frontPool = new Pooling();
		    rearPool = new Pooling();
					
		    frontPool.SetupPool(1, Resources.Load("PhotonShurikenTest") as GameObject);
		    rearPool.SetupPool(_maxMines, Resources.Load("PhotonShurikenTest2") as GameObject);
		    Debug.Log("<b>Multiplayer Shooting Mode Initialised</b>");
			AchievementTriggerManager.Instance.CurrentMode = ModeType.RaceBattleMode;
			PhotonNetwork.player.SetScore(0);
			
		    _placedMines = 0;
		}
    }
	 
	private void SwitchWeapon(WeaponType type)
	{
		// Re-equipping the current type does nothing, so a repeated pickup keeps the held weapon.
		if (weaponType == type)
			return;
		
		// The held weapon is unequipped and returned to the pool it came from before the new one
		// is taken.
		if (weaponType != WeaponType.NONE && _currentActiveWeapon)
		{
			_currentActiveWeapon.equipped= false;
			
			if (weaponType == WeaponType.MINE)
			{
			    // disable the weapon
			    rearPool.DeactiveObject(_currentActiveWeapon.gameObject);
			}
			else if (weaponType == WeaponType.PROJECTILE)
			{
			    // disable the weapon
			    frontPool.DeactiveObject(_currentActiveWeapon.gameObject);
			}
		}
		
		// Switching to NONE leaves the old unequipped reference in place, which makes Fire skip
		// it.
		weaponType = type;
		if (type == WeaponType.PROJECTILE)
		{
			weaponType = WeaponType.PROJECTILE;
			_currentActiveWeapon = frontPool.GetObject().GetComponent<ProjectileWeapon>();
			
			// equip new weapon; needed if it's cached weapon
			_currentActiveWeapon.Equip();
		}
		else if (type == WeaponType.MINE)
		{
			weaponType = WeaponType.MINE;            
			_currentActiveWeapon = rearPool.GetObject().GetComponent<ProjectileWeapon>();
			
			// equip new weapon; needed if it's cached wespon
			_currentActiveWeapon.Equip();
		}
	}

    public override void BeginMode()
    {
        base.BeginMode();
        TargetArrow.Instance.ChangeTarget(RaceMap.CheckPoints[0].gameObject);
		// At the start the car is freed from kinematic mode and from all rigidbody constraints.
		ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
		ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;
        DB.Log(DB.Welvavel, "Setting up weapon pooling systems");

		// The listeners are kept in fields so that Finished can pass the same instances to
		// StopListening.
		removeProjectileListener = new UnityEngine.Events.UnityAction(RemoveProjectile);
		equipBallListener = new UnityEngine.Events.UnityAction(EquipProjectile);
        equipMineListener= new UnityEngine.Events.UnityAction(EquipMine);
        equipNothingListener = new UnityEngine.Events.UnityAction(EquipNothing);
        
        Eventmanager.StartListening("removeMe" + PhotonNetwork.player.ID, removeProjectileListener);
        Eventmanager.StartListening("equippedMine" + PhotonNetwork.player.ID, equipMineListener);
        Eventmanager.StartListening("equippedBall" + PhotonNetwork.player.ID, equipBallListener);
        Eventmanager.StartListening("equippedNothing" + PhotonNetwork.player.ID, equipNothingListener);
        
	}
	
	private void EquipProjectile()
	{
		DB.Log(DB.Welvavel, "recieved pickup event: projectile");
        SwitchWeapon(WeaponType.PROJECTILE);
    }
    private void EquipMine()
    {
        DB.Log(DB.Welvavel, "recieved pickup event: mine");
        SwitchWeapon(WeaponType.MINE);
    }
    private void EquipNothing()
    {
        SwitchWeapon(WeaponType.NONE);
    }
    
    private void RemoveProjectile()
    {
		// Only inactive Projectile objects are returned: forward ones that are not equipped go to
		// the front pool and all others to the rear pool.
		GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
		
		foreach (GameObject projectile in projectiles)
		{
			if (!projectile.GetActive())
			{
				ProjectileWeapon proj = projectile.GetComponent<ProjectileWeapon>();
				if (proj.ShootForward && !proj.equipped)
				{
					frontPool.DeactiveObject(projectile);
				}
				else
				{
					rearPool.DeactiveObject(projectile);
				}
			}
		}
	}

    public override void Finished(bool winsync = false)
    {   
		// remove them
		Eventmanager.StopListening("removeMe" + PhotonNetwork.player.ID, removeProjectileListener);
		Eventmanager.StopListening("equippedMine" + PhotonNetwork.player.ID, equipMineListener);
		Eventmanager.StopListening("equippedBall" + PhotonNetwork.player.ID, equipBallListener);
		Eventmanager.StopListening("equippedNothing" + PhotonNetwork.player.ID, equipNothingListener);
		
        base.Finished(winsync);
		// The checkpoints are hidden only when a race map was set.
		if(RaceMap != null)
			RaceMap.CheckPointParent.SetActive(false);
		
		SaveGameHandler.instance.SetScore(Best[1], PhotonNetwork.player.GetScore(), true, true);
    }
	// need to exclude update and weapon update in menu
	protected override void Update()
	{
		// Level index 1, or any mode other than RaceBattleMode, skips everything, the base update
		// included.
		if (Application.loadedLevel == 1 || RandomMatchmaker.Instance.gameMode.ThisMode != ModeType.RaceBattleMode)
			return;
		
		if (ModeActive)
		{
			// The physics release is applied again on every active frame.
			ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
			ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;
			scoreUpdate -= Time.deltaTime;
			if (scoreUpdate< 0)
			{
				// Every 4 seconds the cached score text is invalidated.
				scoreUpdate = 4;
				ScoreCashed = false;
			}
		}
		base.Update();
		WeaponUpdate();
	}

    private void WeaponUpdate()
    {
        if (!ModeActive)
            return;
        
        // safe guard, although should not trigger
        if(!_currentActiveWeapon)
            return;
        
        _timeSinceLastShot += Time.deltaTime;
        // bind trigger
        // input.getaxis fires wrong script, getbutton requires constant trigger
        if(Input.GetKeyDown(KeyCode.Backslash))
            Fire();
		
		publicScore = PhotonNetwork.player.GetScore().ToString() + " POINTS!";
    }
    
    /// <summary>
    /// A shot uses the held object, then takes a new one of the same type from its pool, so each
    /// shot uses up one pooled object.
    /// </summary>
    public void Fire()
    {
		if (ModeActive && _currentActiveWeapon.equipped)
		{
            _timeSinceLastShot = 0f;
            _currentActiveWeapon.Fire();
            
            if (weaponType == WeaponType.PROJECTILE)
                _currentActiveWeapon = frontPool.GetObject().GetComponent<ProjectileWeapon>();
            else if (weaponType == WeaponType.MINE)
            	_currentActiveWeapon = rearPool.GetObject().GetComponent<ProjectileWeapon>();
		}
    }
}
