// Stands in for UnityEngine.Input, KeyCode, GUI and Rect: keys come from Engine.PressKey, GUI text goes to Engine.GuiLabels.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        // The project's input settings: Space is the "EBrake" button; no axis is held on this machine.
        public static float GetAxis(string axisName) => 0f;
        public static bool GetButton(string buttonName) => buttonName == "EBrake" && GetKeyDown(KeyCode.Space);
    }

    public enum KeyCode { Escape = 27, Space = 32, Backslash = 92 }

    public static class GUI
    {
        public static void Label(Rect position, string text) => Engine.GuiLabels.Add(text);
        public static void Box(Rect position, string text) => Engine.GuiLabels.Add(text);
        // Positions are not kept, so a group changes nothing here.
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }
}
