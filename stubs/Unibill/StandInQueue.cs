// Stand-in helper (no library): delivers the service stand-ins' answers (store, ads, sign-in) on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class StandInQueue : MonoBehaviour
{
    static StandInQueue instance;
    static List<Action> queue = new List<Action>();

    static StandInQueue()
    {
        Engine.OnReset += () => { instance = null; queue.Clear(); };
    }

    public static void Later(Action action)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("StandInQueue");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<StandInQueue>();
        }
        queue.Add(action);
    }

    void Update()
    {
        List<Action> due = queue;
        queue = new List<Action>();
        foreach (Action action in due) action();
    }
}
