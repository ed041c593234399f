/*
 * Shares the chosen solo game mode and map controller through Instance, which Awake sets.
 */
using UnityEngine;

public class SinglePlayerManager : MonoBehaviour {
	public static SinglePlayerManager Instance;

	public SoloGameMode currentGameMode;
	public MapController mapController;

	void Awake() {
		Instance = this;
	}
}
