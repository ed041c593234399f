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

	// While the reconnect popup waits, the server is asked again every few seconds.
	void OnFailedToConnectToPhoton() {
		MainUIControler.Instance.ConectionFailed();
		Lobby.LandingFailed();
		if (Reconnecting) {
			MainUIControler.Instance.UpdateReconnection("No connection. Trying again in 3 seconds...");
			Invoke("Reconnect", 3);
		}
	}

	void Reconnect() {
		if (Reconnecting) {
			MainUIControler.Instance.UpdateReconnection("Attempting to reconnect...");
			Connect();
		}
	}

	bool Reconnecting {
		get { return FindObjectOfType<NotificationPannel>().reconnecting; }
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
