using UnityEngine;
using System.Collections.Generic;

// A set of copies of one prefab, made up front and reused. When every copy is in use the pool
// grows if it may, otherwise the copy handed out longest ago is taken back.
public class Pooling
{
    List<GameObject> pool = new List<GameObject>();
    GameObject prefab;
    bool networked;
    bool canGrow;

    public void SetupPool(int size, GameObject prefab, bool networked = false, bool canGrow = false)
    {
        this.prefab = prefab;
        this.networked = networked;
        this.canGrow = canGrow;
        for (int i = 0; i < size; i++)
            DeactiveObject(Make());
    }

    GameObject Make()
    {
        GameObject go = networked ? PhotonNetwork.Instantiate(prefab.name, Vector3.zero, Quaternion.identity, 0) : (GameObject)Object.Instantiate(prefab);
        pool.Add(go);
        return go;
    }

    public GameObject GetObject()
    {
        GameObject go = pool.Find(o => !o.activeSelf);
        if (go == null)
            go = canGrow ? Make() : pool[0];
        pool.Remove(go);
        pool.Add(go);
        go.SetActive(true);
        return go;
    }

    public void DeactiveObject(GameObject go)
    {
        go.SetActive(false);
    }
}
