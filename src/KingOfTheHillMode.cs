/*
 * Runs a king-of-the-hill round in which a networked hill, spawned by the master client, moves
 * between map zones, and the local player earns one point per second inside it. Entering the hill
 * starts a countdown of timeToChange seconds through triggerCountDown. When that countdown runs
 * out, the master moves the hill to the next zone. Other clients notice the move by comparing the
 * hill's position with a cached copy and then reset their own state.
 */
using UnityEngine;

public class KingOfTheHillMode : BaseMode 
{
	/// <summary>
	/// Seconds until the hill moves, counted down only while the hill is triggered.
	/// </summary>
	private float countDown = 30; 
	[SerializeField]
	private float timeToChange = 30;
	public HillScript theHill;
	private bool hillTriggered, localPlayerInZone;
	private float playerScore;
	/// <summary>
	/// Time left until the next point while inside the zone; set to 1 second on entering.
	/// </summary>
	private float playerScoreTime;
	private int zoneIndex;
	/// <summary>
	/// Last known hill position, which non-master clients use to notice a move.
	/// </summary>
	private Vector3 CahedPosition;
	
	public override void BeginMode()
	{
		base.BeginMode();  
		hillTriggered = false;
		localPlayerInZone = false;
		playerScore = 0;
		countDown = timeToChange;
		AchievementTriggerManager.Instance.CurrentMode = ModeType.KingOfHill;
		
		if (PhotonNetwork.isMasterClient)
			PhotonNetwork.InstantiateSceneObject("PhotonHill", new Vector3(), Quaternion.Euler(0, 0, 0), 0, null);
		
		// A joining client reads which zone the hill is in now, so later moves continue from that
		// zone.
		if (JoinedGame)
			zoneIndex = CurrentMap.CheckKing(theHill.transform.parent);
	}
		
	public override void Finished (bool winsync = false)
    {   
		base.Finished(winsync);
        
		if (PhotonNetwork.isMasterClient)
		PhotonNetwork.Destroy(theHill.transform.parent.gameObject);
		SaveGameHandler.instance.SetScore(Best[1], PhotonNetwork.player.GetScore(), true, true);
		hillTriggered = false;
		localPlayerInZone = false;
	}
	
	public void giveHill(HillScript hillScript)
	{
		theHill = hillScript;
		if (PhotonNetwork.isMasterClient)
		{
		// The master picks a random starting zone between 0 and 3; GetKingZone advances zoneIndex
		// by reference.
		zoneIndex = Random.Range(0,4);
		theHill.MoveHill(CurrentMap.GetKingZone( ref zoneIndex));
		}
		// The arrow is retargeted after a one-second delay through Invoke.
		Invoke("ResetTarget", 1);
	}
	
	private void ResetTarget()
	{
		CahedPosition = theHill.transform.position;
		TargetArrow.Instance.ChangeTarget(theHill.gameObject);
	}
	
	protected override void Update ()
	{ 
		base.Update();
		if (!ModeActive)
			return;
		
		if (hillTriggered == true)
		{	
			countDown -= Time.deltaTime;
			if (localPlayerInZone)
			{
				playerScoreTime -= Time.deltaTime;
				if (playerScoreTime <= 0)
				{
					// One second is added rather than set, so a frame's overshoot carries over to
					// the next point.
					playerScoreTime ++;
					playerScore ++;
					PhotonNetwork.player.AddScore(1);
					MainUIControler.Instance.playScorePopUp(ControlScript.Instance.newVehicle.transform, 1,2);
				}
			}
			if (countDown <= 0)
			{
				if(PhotonNetwork.isMasterClient)
				{
					localPlayerInZone = false;
					hillTriggered = false;				
					// When the hill moves, the master writes its float tally back as the networked
					// score.
					PhotonNetwork.player.SetScore((int)playerScore);
					theHill.MoveHill(CurrentMap.GetKingZone(ref zoneIndex));
					CahedPosition = theHill.transform.position;
					theHill.Refresh();
				}
			}
			if (!PhotonNetwork.isMasterClient)
			{
				if ((theHill.transform.position != CahedPosition))
				{
						// A client still in the zone with under half a second to its next point
						// gets that point before the reset.
						if (hillTriggered)
							if (localPlayerInZone)
								if (playerScoreTime < .5)
								{
									playerScore ++;
									PhotonNetwork.player.AddScore(1);
								}
						
						localPlayerInZone = false;
						hillTriggered=false;
						PhotonNetwork.player.SetScore((int)playerScore);	
					    theHill.Refresh();
						CahedPosition= theHill.transform.position;
				}
			}
		}
	}
	
	
	public void PlayerInZone(bool entered)
	{
		if (entered)
		{
			localPlayerInZone = true;
			playerScoreTime = 1f;
		}
		else
		{
			localPlayerInZone = false;
		}
	}
	
	public override void PlayerDisconnected()
	{
		base.PlayerDisconnected();
		// After a player leaves, the zone index is read again from the hill's current parent.
		zoneIndex = CurrentMap.CheckKing(theHill.transform.parent);
	}
	
	public void triggerCountDown(Collider trigger = null)
	{
		if (hillTriggered == false)
		{
			hillTriggered = true;
			countDown = timeToChange;
			
			if (trigger != null)
				MainUIControler.Instance.SendUIMessage(trigger.transform.parent.GetComponent<PhotonView>().owner.name + " has entered the hill", 4);
			else
				MainUIControler.Instance.SendUIMessage("You have entered the hill", 4);
		}
	}
}
