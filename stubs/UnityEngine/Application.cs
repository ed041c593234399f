// Stands in for UnityEngine.Application, Time, Screen, Debug and Resources.
namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel => Engine.level;
        public static string persistentDataPath => Engine.DataFolder;

        public static void LoadLevel(int index) => Engine.loads.Add((index, null));
        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            var op = new AsyncOperation();
            Engine.loads.Add((index, op));
            return op;
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Output("Application.Quit");
        }

        /// <summary>
        /// Only writes the URL to Output and opens nothing, unlike Unity, which opens it in the
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("OpenURL: " + url);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime * Engine.timeScale;
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float time => (float)Engine.time;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, unlike Unity, which gives the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Log(message);
    }

    public static class Resources
    {
        // Stand-in only: the assets that are no prefab (the sound clips), by name.
        public static readonly System.Collections.Generic.Dictionary<string, Object> Assets = new System.Collections.Generic.Dictionary<string, Object>();

        public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : Assets.TryGetValue(path, out var asset) ? asset : null;
    }
}
