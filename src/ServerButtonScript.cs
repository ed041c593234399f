/*
 * Each setup method relabels the button and stores the action a click runs, so one prefab serves
 * as room, host, back or retry entry. OnClick runs the last stored action.
 */
using System;
using UnityEngine;

// One entry of the lobby's room list: a room to join, host a new one, back, or not connected.
public class ServerButtonScript : MonoBehaviour
{
    [SerializeField]
    private UILabel Label;
    [SerializeField]
    private UIDragScrollView Drag;

    private Action Press;

    public void ButtonSetUp(RoomInfo room, UIScrollView view)
    {
        // Copied into a local so the stored action joins by this name.
        string roomName = room.name;
        // The room keeps its mode as a number, shown here by its ModeType name.
        Label.text = roomName + "\n" + (ModeType)Convert.ToInt32(room.CustomProperties["mode"]) + "  " + room.PlayerCount + "/" + room.MaxPlayers;
        Drag.scrollView = view;
        Press = () => RandomMatchmaker.Instance.JoinExisting(roomName);
    }

    public void Host()
    {
        Label.text = "Host Game";
        Press = RandomMatchmaker.Instance.NewGame;
    }

    public void Back()
    {
        Label.text = "Back";
        Press = FindObjectOfType<LobbyControler>().GoToMode;
    }

    public void Disconected()
    {
        Label.text = "Not connected\nTap to retry";
        Press = PhotonConnection.Instance.RefreshConection;
    }

    void OnClick()
    {
        Press();
    }
}
