/*
 * Makes a networked vehicle blink while swapping its collision layers, and attaches a game-mode
 * component shortly after spawning. In a Photon room, Awake gathers every child object on layer 8
 * into one list and every child on layer 2 into another, then schedules ModeSetup half a second
 * later. ModeSetup adds the infection component when the room's mode is infection and calls its
 * setup. The BlinkStart RPC moves both lists to layer 18 and starts the timer. Update then toggles
 * the renderers until the timer runs out, and BlinkEnd turns every renderer on and restores each
 * list's layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerVehicleData : Photon.MonoBehaviour {

	[SerializeField]
	private MeshRenderer[] _renderer;

	[HideInInspector]
	public bool blinking = false;
	
	float _blinkTimer = 0;
	
	float _tempBlinkTimer = 0;
	
	[SerializeField]
	List<GameObject> gameObjects;

	[SerializeField]
	List<GameObject> gameObjects2;

	IVehicleModeInfo _vehicleMode;

	VehicleParent vehicleParent;

	Rigidbody _rb;

	void Awake()
	{
		vehicleParent = GetComponent<VehicleParent> ();

		_rb = GetComponent<Rigidbody> ();

		// Outside a room the child lists keep only their serialized contents and no mode component
		// is added.
		if (!PhotonNetwork.inRoom)
			return;

		Transform[] transforms = GetComponentsInChildren<Transform> ();

		for (int i = 0; i < transforms.Length; i++) 
		{
			if (transforms [i].gameObject.layer == 8)
			{
				gameObjects.Add (transforms [i].gameObject);
			}
			if( transforms [i].gameObject.layer == 2)
			{
				gameObjects2.Add(transforms [i].gameObject);
			}
		}

		if (_vehicleMode != null) {
			Destroy (GetComponent (typeof(IVehicleModeInfo)));
		} 

		Invoke("ModeSetup", 0.5f);
	}

	public void ModeSetup()
	{
		var mode = RandomMatchmaker.Instance.gameMode.ThisMode;

		switch (mode) 
		{
			case ModeType.InfectionMode:
				_vehicleMode = gameObject.AddComponent<VehicleInfectionScript>();
				break;
		}

		if (_vehicleMode != null) 
		{
			_vehicleMode.ModeSetup ();
		}
	}

	public void CallBlinkStart(float maxtime)
	{
	}
	
	[PunRPC]
	public void BlinkStart(float maxTime)
	{
		_blinkTimer = maxTime;
		
		blinking = true;
		
		for( int i = 0; i < gameObjects.Count; i ++)
		{
			// Both lists share layer 18 while blinking; BlinkEnd restores 8 or 2 from which list
			// an object is in, not from a saved value.
			gameObjects[i].layer = 18;
		}

		for( int i = 0; i < gameObjects2.Count; i ++)
		{
			gameObjects2[i].layer = 18;
		}
	}
	
	private void BlinkEnd()
	{
		blinking = false;
		
		_blinkTimer = 0;
		
		TurnOnAllRenderers();

		foreach( var item in gameObjects)
		{
			item.layer = 8;
		}

		for( int i = 0; i < gameObjects2.Count; i++)
		{
			gameObjects2[i].layer = 2;
		}
	}


	bool rotating = false;
	
	void Update()
	{
		if (rotating) 
		{
			_rb.MovePosition (transform.right * 1000 * Time.deltaTime);
		}

		// While blinking the renderers flip every tenth of a second until the timer runs out.
		if (blinking)
		{
			_blinkTimer -= Time.deltaTime;
			_tempBlinkTimer -= Time.deltaTime;
			if (_tempBlinkTimer <= 0)
			{
				_tempBlinkTimer = 0.1f;
				BlinkRenderers();
			}
			// This runs after the toggle, so the last toggle may leave renderers off; BlinkEnd
			// turns them all back on.
			if (_blinkTimer <= 0)
				BlinkEnd();
		}
	}
	
	private void BlinkRenderers()
	{
		for(int i = 0; i < _renderer.Length; i ++)
		{
			if(_renderer[i] != null)
			{
				_renderer[i].enabled = !_renderer[i].enabled;
			}
		}
	}
	
	private void TurnOnAllRenderers()
	{
		for(int i = 0; i < _renderer.Length; i ++)
		{
			if(_renderer[i] != null)
			{
				_renderer[i].enabled = true;
			}
			
		}
	}
}
