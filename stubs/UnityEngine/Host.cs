// Stand-in for the Unity engine. This file is the stand-in's own host surface, not Unity's: the
// example and the tests drive the game through it (frames, input, resources, reset, data folder).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Exceptions thrown by scripts' messages and coroutines, which the engine logs and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>True once a script has called Application.Quit.</summary>
        public static bool QuitRequested => Engine.quit;

        /// <summary>Advances one frame of the given length in seconds.</summary>
        public static void Step(float seconds = 1f / 60f) => Engine.Frame(seconds);

        /// <summary>Advances frames until the given time has passed.</summary>
        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1E-05f; t += step) Step(step);
        }

        /// <summary>Keys or mouse buttons (KeyCode.Mouse0 for the left button) go down on the next frame and up on the one after.</summary>
        public static void Press(params KeyCode[] keys) => Input.pressed.UnionWith(keys);

        /// <summary>A key or button is held from the next frame on, or released.</summary>
        public static void Hold(KeyCode key, bool held) => Input.holds[key] = held;

        public static void MouseAt(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        /// <summary>What Resources.Load returns for that path; a game object becomes a prefab asset.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) go.isAsset = true;
            Engine.resources[path] = asset;
        }

        /// <summary>A game object that is an asset, not part of the scene: for inspector prefab fields.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true };

        public static void SetDataPath(string folder)
        {
            Application.persistentDataPath = folder;
            PlayerPrefs.Reset();
        }

        /// <summary>Destroys every object and clears time, input, resources, scene and settings cache.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Screen.Reset();
            SceneManager.Reset();
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Errors.Clear();
        }

        /// <summary>Makes a scene active at once, without building anything, as at the start of the game.</summary>
        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
            Step(0f);
        }
    }
}
