/*
 * Runs a checkpoint race on a RaceController map in which a player's score is their finish time in
 * seconds. The first finisher, whether local or reported through OtherPlayerFinished, fixes
 * winnertime and cuts the remaining time to at most 20 seconds. Later finishers score winnertime
 * plus 20 minus the remaining time.
 */
using System.Linq;
using UnityEngine;

public class RaceMode : BaseMode
{
	public RaceController RaceMap;
	
	public bool raceOver;
	public int winnertime;
	
	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
    	if (NewMap is RaceController)
		{
			base.MultiplayerSetup(NewMap, MapChanged, MainView);
	    	RaceMap = (RaceController)NewMap;
	    	TimeLimit = (int)RaceMap._enduranceTimeLimit;
	    	RaceMap.MultiplayerSetup(racetype.Race, JoinedGame);
			// The car stays kinematic until BeginMode unless the player joined a running game.
			ControlScript.Instance.newVehicle.rigidbody.isKinematic = !JoinedGame;
		}
    }
	
    public override void BeginMode()
    {
		base.BeginMode();  
		raceOver = false;
		TargetArrow.Instance.ChangeTarget(RaceMap.CheckPoints[0].gameObject);
       	ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
		
	}

    protected override void Update ()
	{
		if (!ModeActive)
			return;
		base.Update ();
	}
	
	public void PlayerFinished()
	{
		if (!raceOver)
		{
			// Elapsed whole seconds: a TimeLimit of 300 with modeTimer at 212.6 gives 87.
			winnertime = (int)(TimeLimit - modeTimer);
			PhotonNetwork.player.SetScore(winnertime);
			raceOver = true;
			if (modeTimer > 20)
				modeTimer = 20;
			
			ScenePhotonView.RPC("RaceFinished", PhotonTargets.Others, PhotonNetwork.player);

		}else
		{
			// With winnertime 87 and modeTimer at 14, a later finisher scores 87 + 6 = 93.
			PhotonNetwork.player.SetScore((int)(winnertime + (20 - modeTimer)));
		}
	}
	
	/// <summary>
	/// The fastest finisher first, as the score is the finish time; the players who did not finish
	/// (score 0) come last.
	/// </summary>
	protected override PhotonPlayer[] SortPlayers()
	{
		PhotonPlayer[] sorted = base.SortPlayers().OrderBy(p => p.GetScore() == 0 ? int.MaxValue : p.GetScore()).ToArray();
		// LocalPosition is one-based; when no local player is found, FindIndex gives -1, so the
		// position becomes 0.
		LocalPosition = System.Array.FindIndex(sorted, p => p.isLocal) + 1;
		return sorted;
	}
	
	public void OtherPlayerFinished(PhotonPlayer winner)
	{
		if (!raceOver)
		{
			// The winner's score becomes the time to beat, and no local score is set.
			winnertime = winner.GetScore();
			
			raceOver = true;
			if (modeTimer > 20)
				modeTimer = 20;
		}
	}
}
