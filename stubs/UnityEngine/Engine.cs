// Stands in for the Unity player loop (stand-in only): the scene's objects, frames, messages, loads and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<int> SceneBuilder;
        public static string DataFolder;
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        public static float FrameTime = 1f / 30f;
        public static event Action OnReset;
        public static List<string> GuiLabels = new List<string>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static List<(int level, AsyncOperation op)> loads = new List<(int, AsyncOperation)>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static bool building;
        internal static double time;
        internal static int frame, level;
        internal static float timeScale = 1f;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset(string dataFolder)
        {
            foreach (var g in objects) Forget(g);
            foreach (var g in prefabs.Values) Forget(g);
            objects.Clear(); prefabs.Clear(); destroys.Clear(); loads.Clear(); invokes.Clear(); coroutines.Clear();
            keys.Clear(); keysNext.Clear(); GuiLabels.Clear();
            time = 0; frame = 0; level = 0; booted = false; timeScale = 1f; building = false; QuitRequested = false;
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            PlayerPrefs.Read();
            OnReset?.Invoke();
        }

        // Objects of an earlier boot count as destroyed, so the game's static singletons let new ones in.
        static void Forget(GameObject root)
        {
            foreach (var g in Tree(root))
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }

        public static void Frame()
        {
            keys = keysNext; keysNext = new HashSet<KeyCode>();
            for (bool any = true; any; )
            {
                any = false;
                foreach (var b in Behaviours())
                    if (b.isOn && !b.started) { b.started = any = true; Call(b, "Start"); }
            }
            // Exactly one FixedUpdate and one physics step run per frame, stepped by the scaled
            // frame time, and none while timeScale is zero; Unity runs as many fixed steps as
            // fixedDeltaTime fits into the elapsed time.
            if (timeScale > 0f) { Each("FixedUpdate"); Physics.Simulate(Time.deltaTime); }
            Each("Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.b.destroyed) { invokes.Remove(i); continue; }
                if (time + 1e-5 < i.due || !i.b.isOn || !invokes.Contains(i)) continue;
                if (i.rate < 0f) invokes.Remove(i); else i.due += i.rate;
                Call(i.b, i.method);
            }
            RunCoroutines(false);
            Each("LateUpdate");
            GuiLabels.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once per
            // GUI event, so GuiLabels holds what this single pass drew.
            Each("OnGUI");
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (time + 1e-5 >= d.due) { destroys.Remove(d); DestroyNow(d.obj); }
            var ls = loads.ToArray();
            loads.Clear();
            foreach (var l in ls) Load(l.level, l.op);
            time += Time.deltaTime;
            frame++;
            keys.Clear();
        }

        public static void PressKey(KeyCode key) => keysNext.Add(key);

        public static void RegisterPrefab(string name, GameObject root)
        {
            foreach (var g in Tree(root)) objects.Remove(g);
            root.prefab = true;
            prefabs[name] = root;
        }

        public static List<GameObject> Roots() => objects.FindAll(g => g.transform.parent == null);

        static bool booted;

        static void Load(int i, AsyncOperation op)
        {
            if (op == null)
            {
                foreach (var g in Roots()) if (!g.keep) DestroyNow(g);
                level = i;
            }
            building = true;
            try { SceneBuilder?.Invoke(i); }
            finally { building = false; }
            Refresh(objects.ToArray());
            if (op != null) op.isDone = true;
            // Unity sends no OnLevelWasLoaded for the scene the player starts in.
            else if (booted) Broadcast("OnLevelWasLoaded", i);
            booted = true;
        }

        // The GameObject and all below it, parents first.
        internal static List<GameObject> Tree(GameObject g)
        {
            var l = new List<GameObject> { g };
            for (int i = 0; i < l.Count; i++)
                foreach (Transform t in l[i].transform) l.Add(t.gameObject);
            return l;
        }

        // Brings every MonoBehaviour on these objects in line with its activity (Awake, OnEnable, OnDisable).
        internal static void Refresh(IEnumerable<GameObject> gs)
        {
            foreach (var g in gs)
                foreach (var c in g.components.ToArray()) (c as MonoBehaviour)?.Refresh();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in objects)
                foreach (var c in g.components)
                    if (c is MonoBehaviour b) l.Add(b);
            return l;
        }

        static void Each(string method)
        {
            foreach (var b in Behaviours())
                if (b.isOn && b.started) Call(b, method);
        }

        // Sends a message to every MonoBehaviour on an active object (OnLevelWasLoaded, Photon callbacks).
        internal static void Broadcast(string method, object arg = null)
        {
            foreach (var b in Behaviours())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method, arg);
        }

        // The most-derived method of that name (private too) with at most one parameter, or null.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (x.Name == name && x.GetParameters().Length <= 1) { m = x; break; }
            return methods[(type, name)] = m;
        }

        // Calls the message as Unity does: without the argument when the method takes none; an exception is logged.
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception ex) { Output(ex.ToString()); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform) DestroyNow(t.gameObject);
                foreach (var c in g.components.ToArray()) Kill(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// Destroying sends OnDisable to a behaviour that is on but never sends OnDestroy, which
        /// Unity also calls.
        /// </summary>
        static void Kill(Component c)
        {
            if (c is MonoBehaviour b && b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
            c.destroyed = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.wait is WaitForEndOfFrame != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                bool ready = c.wait switch
                {
                    WaitForSeconds _ => time + 1e-5 >= c.until,
                    AsyncOperation a => a.isDone,
                    Coroutine n => n.done,
                    WaitForEndOfFrame _ => true,
                    _ => frame > c.frame
                };
                if (ready) Advance(c);
            }
        }

        // Runs the coroutine to its next yield (nested IEnumerators run inside it); ends it when it is done.
        internal static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Output(ex.ToString()); c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                if (e.Current is IEnumerator n) { c.stack.Push(n); continue; }
                c.wait = e.Current;
                c.frame = frame;
                if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour b;
        internal string method;
        internal double due;
        internal float rate;
    }
}
