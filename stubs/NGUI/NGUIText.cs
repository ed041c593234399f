// Stands in for NGUI's NGUIText (label alignment) and NGUIDebug (on-screen log, printed here).
using UnityEngine;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center }
}

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        Engine.Output(string.Join(", ", objs));
    }
}
