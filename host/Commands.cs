// The player's side of the Unity player: boots the scenes, runs frames and takes the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Holds only the quit flag; the rest of the game's state lives in the engine, the scene objects
/// and the simulated server, which every command reaches through static calls.
/// </summary>
public class Player
{
    bool quit;

    /// <summary>
    /// True once the quit command has run or the engine asks to quit; Frames, Run and the input
    /// loop all stop as soon as it is.
    /// </summary>
    public bool Ended { get { return quit || Engine.QuitRequested; } }

    public void Boot(string dataFolder)
    {
        Engine.Reset(dataFolder);
        Prefabs.Register();
        // Must be set before the first Frame, because scene 0 is built through it at the end of
        // that frame.
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel(0);
        // Scene 0 is built at the end of this frame; its Start runs in the next.
        Engine.Frame();
    }

    public void Frames(int n)
    {
        // Stops early once Ended turns true, and runs nothing when n is zero or negative.
        for (int i = 0; i < n && !Ended; i++)
            Engine.Frame();
    }

    static void Say(string line)
    {
        Engine.Output(line);
    }

    // One typed line; '#' starts a comment. Errors print and the game goes on.
    public void Run(string commandLine)
    {
        int hash = commandLine.IndexOf('#');
        // Drops everything after the first '#', so "tap Button OnClick # press it" becomes "tap
        // Button OnClick".
        string line = (hash < 0 ? commandLine : commandLine.Substring(0, hash)).Trim();
        if (line.Length == 0 || Ended)
            return;
        // A null separator splits on any whitespace, and removing empty entries makes runs of
        // spaces count as one.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Run(w, line);
        }
        catch (Exception e)
        {
            // Methods called through reflection wrap their errors in TargetInvocationException, so
            // the inner exception is printed when there is one.
            Say("error: " + ((e as TargetInvocationException)?.InnerException ?? e));
        }
    }

    void Run(string[] w, string line)
    {
        GameObject go;
        // Each case returns after doing its work, or breaks when words or objects are missing,
        // which falls through to the unknown-command message below.
        switch (w[0].ToLowerInvariant())
        {
            case "tap":
                if (w.Length < 3 || (go = Find(w[1])) == null)
                    break;
                Tap(go, w[2], w.Skip(3).ToArray());
                return;
            case "type":
                // A slider takes precedence: with a slider, the third word is read as a number for
                // its value.
                UISlider slider = w.Length < 3 ? null : Find(w[1])?.GetComponent<UISlider>();
                if (slider != null)
                {
                    slider.value = Num(w[2]);
                    return;
                }
                UIInput input = w.Length < 2 ? null : Find(w[1])?.GetComponent<UIInput>();
                if (input == null)
                    break;
                // The text comes from the raw line so inner spaces survive. In "type Input hello
                // world" the first space is at 4, "Input" is found at 5, and the text starting at
                // 10 trims to "hello world".
                input.value = line.Substring(line.IndexOf(w[1], line.IndexOf(' ')) + w[1].Length).Trim();
                return;
            case "key":
                KeyCode key;
                // The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
                if (w.Length < 2 || !Enum.TryParse(w[1], true, out key))
                    break;
                Engine.PressKey(key);
                Frames(1);
                return;
            case "wait":
                if (w.Length < 2)
                    break;
                // Seconds become rounded frames, with at least one; with a frame time of 0.1,
                // "wait 0.5" runs 5 frames.
                Frames(Math.Max(1, (int)Math.Round(Num(w[1]) / Engine.FrameTime)));
                return;
            case "move":
                // move OBJECT X Y Z, or move OBJECT ONTO (onto that object, e.g. a coin).
                GameObject onto = w.Length == 3 ? Find(w[2]) : null;
                // && binds tighter than ||, so the command stops when it has fewer than five words
                // and no target object, or when OBJECT itself is not found.
                if (w.Length < 5 && onto == null || (go = Find(w[1])) == null)
                    break;
                go.transform.position = onto != null ? onto.transform.position : new Vector3(Num(w[2]), Num(w[3]), Num(w[4]));
                Frames(1);
                return;
            case "show":
                // Each label prints its path from the root; newlines are escaped so that every
                // label stays on one output line.
                foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
                    Say(PathOf(label.transform) + ": " + label.text.Replace("\n", "\\n"));
                foreach (string text in Engine.GuiLabels)
                    Say("GUI: " + text.Replace("\n", "\\n"));
                return;
            case "room":
                if (w.Length < 5)
                    break;
                // The mode is parsed by name, ignoring case, and passed on as its int value.
                PhotonServer.AddRoom(w[1], (int)Enum.Parse(typeof(ModeType), w[2], true), int.Parse(w[3]), int.Parse(w[4]));
                Frames(1);
                return;
            case "join":
                if (w.Length < 2)
                    break;
                PhotonServer.Join(w[1]);
                Frames(1);
                return;
            case "leave":
                if (w.Length < 2)
                    break;
                PhotonServer.Leave(w[1]);
                Frames(1);
                return;
            case "remote":
                if (w.Length < 4)
                    break;
                PhotonServer.SetProperty(w[1], w[2], PropertyValue(w[2], w[3]));
                Frames(1);
                return;
            case "rpc":
                // A remote player's RPC on the room's view (Managers); a player's name passes that player,
                // other arguments take the type of the method's parameter (numbers, true/false).
                if (w.Length < 3)
                    break;
                // The method is looked up only to learn its parameter types: the first one on any
                // Managers component with that name and the same argument count. If none is found,
                // the arguments are sent as plain strings.
                MethodInfo rpc = Find("Managers").GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    .FirstOrDefault(m => m.Name == w[2] && m.GetParameters().Length == w.Length - 3);
                // Each argument that names a room player is sent as that PhotonPlayer; any other
                // argument is converted to the parameter type at the same position.
                PhotonServer.Rpc(w[1], 1, w[2], w.Skip(3).Select((a, i) => PhotonNetwork.playerList.FirstOrDefault(p => p.name == a) ?? (rpc == null ? a : Arg(a, rpc.GetParameters()[i].ParameterType))).ToArray());
                Frames(1);
                return;
            case "load":
                if (w.Length < 2)
                    break;
                PhotonServer.LoadLevel(int.Parse(w[1]));
                Frames(2);
                return;
            case "sync":
                if (w.Length < 3)
                    break;
                // Every value after the view id is sent as a boxed float.
                PhotonServer.Serialize(int.Parse(w[1]), w.Skip(2).Select(v => (object)Num(v)).ToArray());
                Frames(1);
                return;
            case "network":
                // off: the connection drops and connecting fails; on: the server is reachable again.
                if (w.Length < 2)
                    break;
                // Only the exact word "on", case-sensitive, makes the server reachable; any other
                // word makes it unreachable.
                PhotonServer.Reachable = w[1] == "on";
                if (!PhotonServer.Reachable && PhotonNetwork.connected)
                    PhotonNetwork.Disconnect();
                Frames(1);
                return;
            case "quit":
                quit = true;
                return;
        }
        Say("unknown command or object: " + line);
    }

    static float Num(string s)
    {
        // The invariant culture means "1.5" parses the same way whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Boxed as the game reads the key: "state" and "paintType" are bytes (a number or a name),
    // the other numbers ints, anything else text.
    static object PropertyValue(string key, string value)
    {
        int n;
        if (key == "state" || key == "paintType")
            return (byte)(int)Enum.Parse(key == "state" ? typeof(PlayerState) : typeof(PaintType), value, true);
        // For example "5" becomes the int 5, while "red" stays the string "red".
        if (int.TryParse(value, out n))
            return n;
        return value;
    }

    // The active GameObject whose name, or path from its root (or the end of that path), is NAME.
    public static GameObject Find(string name)
    {
        // Roots are searched in the order Engine.Roots gives them, and the first match found
        // depth-first wins.
        foreach (GameObject root in Engine.Roots())
        {
            GameObject found = Find(root.transform, name);
            if (found != null)
                return found;
        }
        return null;
    }

    static GameObject Find(Transform t, string name)
    {
        // Children are never visited below an inactive object, so an inactive parent hides its
        // whole subtree.
        if (!t.gameObject.activeSelf)
            return null;
        string path = PathOf(t);
        // An object at "UI/Panel/Button" matches "Button", "Panel/Button" or the full path, but
        // not "nel/Button", because a suffix must start at a slash.
        if (t.name == name || path == name || path.EndsWith("/" + name))
            return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = Find(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // Calls METHOD (private or static too) on the first component of the object that has it with a
    // fitting parameter count, as an NGUI button message would, then runs one frame.
    void Tap(GameObject go, string method, string[] args)
    {
        // Each component's type is walked up through its base types. DeclaredOnly lists every
        // method once, at the type that declares it, so private methods of base classes are found
        // too.
        foreach (Component c in go.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // The argument count must lie between the number of required parameters and
                    // the total; a method (int a, int b = 2) accepts one or two arguments.
                    if (m.Name != method || args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional))
                        continue;
                    object[] values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                        values[i] = i < args.Length ? Arg(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
                    m.Invoke(c, values);
                    Frames(1);
                    return;
                }
            }
        }
        Say("unknown method: " + method + " on " + go.name);
    }

    static object Arg(string s, Type t)
    {
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        // Names are resolved with Find among active objects; for a component type the object's
        // GetComponent result is returned.
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            GameObject go = Find(s);
            if (go == null)
                throw new ArgumentException("no active object " + s);
            return t == typeof(GameObject) ? go : go.GetComponent(t);
        }
        if (t == typeof(string))
            return s;
        // Other types go through Convert.ChangeType with the invariant culture, so "true" becomes
        // a bool and "3" an int.
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
