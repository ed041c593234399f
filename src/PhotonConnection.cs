using UnityEngine;

// Connects to the game server at start and reports the connection to the menus. A refresh drops
// the connection and makes it again.
public class PhotonConnection : MonoBehaviour {
	public static PhotonConnection Instance;

	[SerializeField]
	string gameVersion = "1.0";
	[SerializeField]
	LobbyControler Lobby;

	bool refreshing;

	void Awake() {
		Instance = this;
	}

	void Start() {
		Connect();
	}

	void Connect() {
		MainUIControler.Instance.ConectingToServer(gameVersion);
		PhotonNetwork.ConnectUsingSettings(gameVersion);
	}

	public void RefreshServer() {
		if (PhotonNetwork.connected) {
			refreshing = true;
			PhotonNetwork.Disconnect();
		}
		else
			Connect();
	}

	public void RefreshConection() {
		RefreshServer();
	}

	void OnJoinedLobby() {
		MainUIControler.Instance.ConectedToServer();
		MainUIControler.Instance.FinishReconnection();
	}

	void OnFailedToConnectToPhoton() {
		MainUIControler.Instance.ConectionFailed();
		Lobby.LandingFailed();
	}

	void OnDisconnectedFromPhoton() {
		if (refreshing) {
			refreshing = false;
			Connect();
		}
		else
			MainUIControler.Instance.ConectionFailed();
	}
}
