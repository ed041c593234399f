/*
 * Runs the coin-collecting mode on top of BaseMode. Setup resets the local coin total and reads
 * from the map how many coins will be handed out. The master client then spawns coins in waves
 * every five seconds until that count is used up, and each pickup adds its value to the local
 * player's Photon score. The master broadcasts the timer and the remaining coin count by RPC. When
 * the mode ends, the master removes every object tagged Coin and each client saves its score as a
 * best.
 */
using UnityEngine;

public class CoinMode : BaseMode {
	public int playerCoins = 0;
	public int spawningCoins = 0;
	public float coinTimer = 0;

	/// <summary>
	/// The base call runs first so that CurrentMap, ScenePhotonView and the timer exist before the
	/// mode-specific steps; on the master-start path nothing after the base call runs.
	/// </summary>
	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false) {
		base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);
		if (masterStart) {
			return;
		}
		ModeName = "Stars";
		//fresh start.
		playerCoins = 0;

		//If timer has not been set, set the timer
		if (modeTimer <= 0 && !JoinedGame) {
			modeTimer = TimeLimit;
		}

		spawningCoins = NewMap.spawningCoins;
		// The first wave spawns five seconds after setup.
		coinTimer = 5;

		// masterStart is always false here, since that case already returned above.
		if (PhotonNetwork.isMasterClient && !masterStart) {
			ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.All, modeTimer);

			ScenePhotonView.RPC("UpdateSpawningCoins", PhotonTargets.All, spawningCoins);
		}
		AchievementTriggerManager.Instance.CurrentMode = ModeType.StarMode;
	}

	/// <summary>
	/// The score is the running local total, not an increment: collecting a gold, a silver and a
	/// bronze coin gives 3, 5 and then 6, and SetScore publishes 6.
	/// </summary>
	public void GiveCoin(CoinType type, Transform coinpos) {
		SoundManager.PlayOnce(Camera.main.GetComponent<AudioSource>(), "CoinSound");
		switch (type) {
			case CoinType.Gold:
				playerCoins += 3;
				MainUIControler.Instance.playScorePopUp(coinpos, 3);
				AchievementTriggerManager.Instance.goldCoinsCollected++;
				break;
			case CoinType.Silver:
				playerCoins += 2;
				MainUIControler.Instance.playScorePopUp(coinpos, 2);
				AchievementTriggerManager.Instance.silverCoinsCollected++;
				break;
			case CoinType.Bronze:
				playerCoins += 1;
				MainUIControler.Instance.playScorePopUp(coinpos, 1);
				AchievementTriggerManager.Instance.bronzeCoinsCollected++;
				break;
		}
		PhotonNetwork.player.SetScore(playerCoins);
	}

	public void ReplaceCoin(string replaceType) {
		//Master Client Decides when and where to place a new coin.
		CoinPickup myCoin = PhotonNetwork.InstantiateSceneObject(replaceType, CurrentMap.RandomCoinPos(), Quaternion.Euler(0, 0, 0), 0, null).GetComponent<CoinPickup>();
	}
	public Vector3 GetNewCoin() {
		return CurrentMap.RandomCoinPos();

	}

	public override void Finished(bool winsync = false) {
		base.Finished(winsync);
		if (PhotonNetwork.isMasterClient) {
			foreach (GameObject destoyCoin in GameObject.FindGameObjectsWithTag("Coin")) {
				PhotonNetwork.Destroy(destoyCoin);
			}
		}
		// Runs on every client after the master's coin cleanup, storing the final score under the
		// key in Best[1].
		SaveGameHandler.instance.SetScore(Best[1], PhotonNetwork.player.GetScore(), true, true);
	}

	protected override void Update() {
		if (!ModeActive) {
			return;
		}
		base.Update();

		// Every client counts the wave timer down and clears ScoreCashed at each wave so that the
		// top scores are rebuilt, but only the master spawns coins.
		if (spawningCoins > 0) {
			if (coinTimer > 0) {
				coinTimer -= Time.deltaTime;
			}
			else {
				coinTimer = 5;
				ScoreCashed = false;
				if (PhotonNetwork.isMasterClient) {
					CoinPickup myCoin;
					for (int i = 0; i < 3; i++) {
						myCoin = PhotonNetwork.InstantiateSceneObject("BronzeCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0, 0, 0), 0, null).GetComponent<CoinPickup>();
						myCoin.ModeControl = this;
					}
					for (int i = 0; i < 2; i++) {
						myCoin = PhotonNetwork.InstantiateSceneObject("SilverCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0, 0, 0), 0, null).GetComponent<CoinPickup>();
						myCoin.ModeControl = this;
					}
					myCoin = PhotonNetwork.InstantiateSceneObject("GoldCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0, 0, 0), 0, null).GetComponent<CoinPickup>();
					myCoin.ModeControl = this;
					// A wave is 3 bronze, 2 silver and 1 gold coin, six coins worth 10 points;
					// with spawningCoins at 18, three waves spawn, and a count that is not a
					// multiple of six drops below zero after its last wave, which also stops
					// spawning.
					spawningCoins -= 6;
					ScenePhotonView.RPC("UpdateSpawningCoins", PhotonTargets.All, spawningCoins);
				}
			}
		}
	}


}
