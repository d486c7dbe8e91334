// Stand-ins for Unity's Application (level loads, recorded Quit, data path), Time, Screen and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>Set by Quit(); the host decides what to do with it.</summary>
        public static bool quitRequested;

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Settable by the host; defaults to a folder under the temp directory. Created on read.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        /// <summary>Loads at the end of the current frame, or at once outside a frame.</summary>
        public static void LoadLevel(string name)
        {
            if (Engine.inFrame)
            {
                Engine.pendingLevel = name;
            }
            else
            {
                Engine.LoadLevel(name);
            }
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { level = name };
            Engine.loads.Add(op);
            return op;
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>Game time advances by the host's frame step, scaled by timeScale; real time unscaled.</summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }
}
