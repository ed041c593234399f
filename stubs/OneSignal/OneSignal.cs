// Stands in for the OneSignal push SDK: tags are kept and printed.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    // Stand-in only: the tags sent.
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    static OneSignal()
    {
        Engine.OnReset += Tags.Clear;
    }

    public static void SendTag(string key, string value)
    {
        Tags[key] = value;
        Engine.Output("OneSignal tag: " + key + " = " + value);
    }
}
