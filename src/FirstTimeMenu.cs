/*
 * Handles the first-run panel where the player types a name. Both exits save that name, filtered
 * by BannedWords and replaced with a random one when it is exactly Guest, to Photon and the save
 * file, and set the InitialLogin PlayerPrefs key to 1. Quick play then joins a random Photon game
 * when connected, or starts a reconnect and falls back to the landing screen with an error.
 */
using UnityEngine;

public class FirstTimeMenu : MonoBehaviour {

    [SerializeField]
    private UIInput PlayerName;

    [SerializeField]
    private GameObject pannel;

    [SerializeField]
    NotificationPannel Note;

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one reached statically.
    /// </summary>
    public static FirstTimeMenu instance;


    void Awake() {
        instance = this;
    }

    public void GotoQuick() {
        SaveName();
        Open(false);
        if (PhotonNetwork.connected) {
            RandomMatchmaker.Instance.JoinRandomGame();
        }
        else {
            PhotonConnection.Instance.RefreshConection();
            MainUIControler.Instance.OpenError("Not Connected", "Attempting to reconnect. Please check your network settings");
            MainUIControler.Instance.GoToLanding();
        }
    }

    public void GotoMenu() {
        SaveName();
        MainUIControler.Instance.GoToLanding();
        Open(false);       
    }
    void SaveName() {
        string Name = BannedWords.checkSwearing(PlayerName.value);
        if (Name == "Guest") {
            Name = BannedWords.GetRandom();
        }

        PhotonNetwork.playerName = Name;
        SaveGameHandler.instance.SetPlayerName(Name);
        PlayerPrefs.SetInt("InitialLogin", 1);
        PlayerLevel.Instance.RefreshMenu();
    }

    /// <summary>
    /// Passing false destroys the panel object instead of hiding it.
    /// </summary>
    public void Open(bool isFirst) {
        Note.ActivateCam(isFirst);
        if (isFirst) {
            pannel.SetActive(true);
        }
        else {
            Destroy(pannel);
        }
    }
}
