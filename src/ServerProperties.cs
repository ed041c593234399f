/*
 * Keeps a running clock that Photon sends from the writing side, and each frame passes it to every
 * serverRoomObject found at Start.
 */
using UnityEngine;

public class ServerProperties : MonoBehaviour
{
    public float time;
    public float lowestPing = 999;
    public serverRoomObject[] serverObjects;

    void Start()
    {
        // Objects are collected only once, so ones created later are not updated.
        serverObjects = FindObjectsOfType(typeof(serverRoomObject)) as serverRoomObject[];
    }

    void Update()
    {
        time += Time.deltaTime;

        refreshServerObjects();
    }

    void refreshServerObjects()
    {
        for (int i = 0; i < serverObjects.Length; i++)
        {
            serverObjects[i].serverUpdate(time);
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(time);
        }
        else if (stream.isReading)
        {
			float currentPing = PhotonNetwork.GetPing();
            // A received time is taken only when the current ping beats the lowest seen so far,
            // starting from 999; otherwise the clock just keeps advancing locally.
            if (currentPing < lowestPing)
            {
                time = (float)stream.ReceiveNext();
                lowestPing = currentPing;
            }

        }
    }
}
