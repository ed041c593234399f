// Stands in for PUN classic's PhotonView, RPCs, Photon.MonoBehaviour and GameObject extensions, run in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonMessageInfo
{
}

// Here a stream only brings another client's state in.
public class PhotonStream
{
    readonly List<object> data = new List<object>();
    int read;

    public bool isWriting { get { return false; } }
    public bool isReading { get { return true; } }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return data[read++];
    }
}

public class PhotonView : MonoBehaviour
{
    // Scene views get their id from the scene (the host sets it); networked instances from PhotonNetwork.
    public int viewID;
    // 0: the room's (scene object), handled by the master client.
    public int ownerId;

    public PhotonPlayer owner
    {
        get { return PhotonNetwork.room == null ? null : PhotonNetwork.room.players.Find(p => p.ID == ownerId); }
    }

    public bool isMine { get { return owner != null ? owner.isLocal : PhotonNetwork.isMasterClient; } }

    public static PhotonView Find(int viewID)
    {
        foreach (PhotonView view in FindObjectsOfType(typeof(PhotonView)))
            if (view.viewID == viewID) return view;
        return null;
    }

    // Others only reach the remote players, who are simulated, so nothing runs here for them.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.MasterClient ? PhotonNetwork.isMasterClient : target == PhotonTargets.All)
            Run(methodName, parameters);
    }

    internal void Run(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            found |= Run(behaviour, methodName, parameters);
        if (!found) Debug.LogError("PhotonView " + viewID + " has no [PunRPC] method " + methodName);
    }

    // The most-derived [PunRPC] method of that name taking the parameters (and a PhotonMessageInfo last, if it asks).
    static bool Run(MonoBehaviour behaviour, string methodName, object[] parameters)
    {
        for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                ParameterInfo[] wanted = m.GetParameters();
                object[] values = wanted.Length == parameters.Length ? parameters : null;
                if (wanted.Length == parameters.Length + 1 && wanted[parameters.Length].ParameterType == typeof(PhotonMessageInfo))
                    values = parameters.Append(new PhotonMessageInfo()).ToArray();
                if (values == null) continue;
                m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, values, null);
                return true;
            }
        return false;
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }

    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
