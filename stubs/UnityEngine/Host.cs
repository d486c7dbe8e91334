// The host-facing side of the stand-in: register scenes and prefabs, build, step frames, feed input, reset between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Application.LoadLevel(name) runs build with Awake held back until it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        /// <summary>Runs any builder with Awake and OnEnable held back until it returns.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>A root kept out of the scene: it and the objects parented under it never wake,
        /// are not found, and survive level loads. Parent children before adding scripts, or build
        /// inside Host.Build.</summary>
        public static GameObject MakePrefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Makes obj what Resources.Load(path) returns.</summary>
        public static void RegisterResource(string path, Object obj)
        {
            Engine.resources[path] = obj;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Engine.Step(dt);
        }

        public static void Run(int frames, float dt = 1f / 30f)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step(dt);
            }
        }

        /// <summary>The touches Input reports during the next frame only (none unless set again).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.pendingTouches = touches;
        }

        /// <summary>Mouse position and left button from the next frame on; Down/Up follow the changes.</summary>
        public static void SetMouse(Vector2 position, bool pressed)
        {
            Input.pendingMouse = position;
            Input.pendingPressed = pressed;
        }

        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (mb.live && !mb.destroyed)
                {
                    Engine.Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Destroys everything (scene, prefabs, kept objects) and clears scenes, resources,
        /// time, input, screen size, the level name, the loaded PlayerPrefs and Application.quitRequested.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            Screen.width = 800;
            Screen.height = 480;
            Application.loadedLevelName = "";
            Application.quitRequested = false;
        }

        /// <summary>The live GameObjects in the scene, prefabs excluded.</summary>
        public static List<GameObject> SceneObjects
        {
            get
            {
                return Engine.objects.FindAll(go => !go.destroyed && !go.InPrefab);
            }
        }
    }
}
