/*
 * Infection-mode part of a networked car: it shows a zombie effect on other players' cars and
 * carries the tag handshake. It finds the InfectionMode on the ModeManagers object, retrying every
 * half second until found. ModeSetup enables the collider on the owner's own car; on remote copies
 * it sets the effect from the owner's state property, and later property changes keep the effect
 * in step. A hit is sent to other clients, and the client owning the hit car checks it with the
 * mode. That client then turns itself into a zombie and tells the others the tagger's ID so the
 * tagger can score.
 */
using UnityEngine;
using System.Collections;

public class VehicleInfectionScript : Photon.MonoBehaviour, IVehicleModeInfo
{
	GameObject _zombieField;

	GameObject modeManagers;

	public InfectionMode gameMode;

	GameObject _photonCollider;

	void Awake()
	{
		modeManagers = GameObject.Find ("ModeManagers");
		if (modeManagers)
			gameMode = modeManagers.GetComponent<InfectionMode> ();
		// GetGameMode cancels its own repeat once gameMode is set.
		InvokeRepeating("GetGameMode", 0.0f, 0.5f);
	}

	public void ModeSetup()
	{
		DB.Log(DB.Sonny, "Mode is being set up for Infection");
		_zombieField = transform.Find("ZombieEffect").gameObject;

		_photonCollider = transform.Find ("PhotonCollider").gameObject;

		if (this.photonView.isMine)
		{
			_photonCollider.SetActive (true);
			_photonCollider.layer = 14;
			// The owner's own car returns before setting the effect, so its effect changes only
			// through property updates.
			return;
		}
		else if(((PlayerState)(byte)this.photonView.owner.customProperties["state"]).ToString().Contains("Zombie"))
		{
			SetAsZombie(true);
		}
		else
		{
			SetAsZombie(false);
		}
	}

	public void GetGameMode()
	{
		DB.Log (DB.Sonny, "Getting Game Mode");
		if (!gameMode) 
		{
			modeManagers = GameObject.Find ("ModeManagers");
			if (modeManagers)
				gameMode = modeManagers.GetComponent<InfectionMode> ();
		}
		else
		{
			CancelInvoke("GetGameMode");
		}
	}

	public void ResetMode()
	{
		ModeSetup ();
	}

	public void BeginMode()
	{
	}

	public void UpdateMode()
	{
	}

	public void EndMode()
	{
	}

	private void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
		// Changes for players other than this car's owner are ignored.
		if(player.ID != photonView.ownerId)
			return;
		ExitGames.Client.Photon.Hashtable changedProps = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;
		if(changedProps.ContainsKey("state"))
		{
			if(((PlayerState)(byte)player.customProperties["state"]).ToString().Contains("Zombie"))
			{
				SetAsZombie(true);
			}
			else
			{
				SetAsZombie(false);
			}
		}
	}

	private void SetAsZombie(bool zombieModeActive)
	{
		if(_zombieField)
		{
			_zombieField.SetActive(zombieModeActive);
		}
	}

	public void SendZombieHitTest(ExitGames.Client.Photon.Hashtable hitData)
	{
		photonView.RPC ("ReceiveZombieHitTest", PhotonTargets.Others, hitData);
	}

	[PunRPC]
	public void ReceiveZombieHitTest(ExitGames.Client.Photon.Hashtable hitData)
	{
		if (!gameMode) 
		{
			DB.Log (DB.Sonny, "No Gamemode Found");
			return;
		}

		if (!gameMode.ModeActive) 
		{
			DB.Log (DB.Sonny, "Game mode is inactive.");
			return;
		}

		PhotonView hitCar = PhotonView.Find ((int)hitData ["playerHit"]);

		if (!hitCar) {
			Debug.LogError ("No photon view found");
			return;
		}

		// Only the client that owns the hit car continues, so the hit is confirmed there alone.
		if (!hitCar.isMine)
			return;

		Debug.Log("player hit ID: " + (int)hitData["playerHit"]);

		Debug.Log("Checking server collision...");
		// The mode decides from the tagger's ID and the hit time whether the hit stands.
		if (gameMode.CheckCollisionList ((int)hitData ["playerHitBy"], (double)hitData ["hitTime"])) 
		{
			ConfirmHit();
		}
	}

	public void ConfirmHit()
	{
		CustomPropertiesHelper.instance.state = PlayerState.Zombie;

		gameMode.taggedZombie = true;
		
		Debug.Log("<b>OWNER ID: " + this.photonView.ownerId + "</b>");
		// Tells every other client whose car made the tag. Each other client then checks whether
		// the ID is its own before adding a score.
		photonView.RPC ("GiveZombieScores", PhotonTargets.Others, photonView.ownerId);
	}

	[PunRPC]
	public void GiveZombieScores(int playerID)
	{
		// The tagger's client gains one Photon score point, one saved InfectionZombieTags count
		// and one achievement tag.
		if (playerID == PhotonNetwork.player.ID) 
		{
			ScoreExtensions.AddScore (PhotonNetwork.player, 1);
			SaveGameHandler.instance.IncrementScore( "InfectionZombieTags", 1, true);
			AchievementTriggerManager.Instance.ZombieTags++;
		}
	}
}
