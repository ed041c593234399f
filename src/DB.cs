using UnityEngine;

// Debug log channels, one per developer; a channel that is off prints nothing.
public static class DB
{
    public static bool Dave = true, Sonny = true, Welvavel = true;

    public static void Log(bool channel, string text)
    {
        if (channel)
            Debug.Log(text);
    }
}
