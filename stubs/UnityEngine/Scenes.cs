// Stand-in for the Unity engine's scenes, SceneManager and AsyncOperation (UnityEngine.SceneManagement), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        internal bool isSceneLoad;
        internal int startFrame;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>A loaded scene: the objects created while its builder ran, and their clones.</summary>
    internal sealed class SceneData
    {
        private static int nextHandle;
        internal readonly string name;
        internal readonly int handle = ++nextHandle;
        internal bool loaded;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data?.name; }
        }

        public bool isLoaded
        {
            get { return data != null && data.loaded; }
        }

        internal int handle
        {
            get { return data?.handle ?? 0; }
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s.data == data;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    /// <summary>Scenes are built by the builders the host registered under their names.</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<AsyncOperation> queue = new List<AsyncOperation>();
        internal static readonly SceneData keep = new SceneData("DontDestroyOnLoad") { loaded = true };
        internal static SceneData active;
        internal static SceneData building;

        internal static SceneData ForNewObject()
        {
            if (building != null)
            {
                return building;
            }
            if (active == null)
            {
                active = new SceneData("Untitled") { loaded = true };
                scenes.Add(active);
            }
            return active;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            active = scene.data;
            return true;
        }

        /// <summary>By name, or by a path whose last part is the name ("Scenes/Common").</summary>
        public static Scene GetSceneByName(string name)
        {
            string last = name.Substring(name.LastIndexOf('/') + 1);
            return new Scene(scenes.FirstOrDefault(s => s.name == last));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Known(sceneName))
            {
                // Unlike Unity, which loads the scene on the next frame, this stub builds it
                // before LoadScene returns.
                Load(sceneName, mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            return Enqueue(() => Load(sceneName, mode), true);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unity refuses to unload the last loaded scene; this stub queues the unload of any
            // loaded scene.
            if (!scene.isLoaded)
            {
                return null;
            }
            SceneData data = scene.data;
            return Enqueue(() => Unload(data), false);
        }

        private static bool Known(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        private static AsyncOperation Enqueue(Action activate, bool isSceneLoad)
        {
            var op = new AsyncOperation { activate = activate, isSceneLoad = isSceneLoad, startFrame = Time.frameCount };
            queue.Add(op);
            return op;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.transform.parent == null && !go.isPrefab && go.ownScene != keep)
                    {
                        Engine.DestroyNow(go);
                    }
                }
                foreach (SceneData s in scenes)
                {
                    s.loaded = false;
                }
                scenes.Clear();
                active = null;
            }
            var scene = new SceneData(sceneName);
            scenes.Add(scene);
            if (active == null)
            {
                active = scene;
            }
            SceneData saved = building;
            building = scene;
            Engine.Hold();
            try
            {
                builders[sceneName]();
            }
            finally
            {
                building = saved;
                scene.loaded = true;
                Engine.Release();
            }
        }

        private static void Unload(SceneData scene)
        {
            if (!scene.loaded)
            {
                return;
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && go.ownScene == scene)
                {
                    Engine.DestroyNow(go);
                }
            }
            scene.loaded = false;
            scenes.Remove(scene);
            if (active == scene)
            {
                active = scenes.FirstOrDefault(s => s.loaded);
            }
        }

        /// <summary>End of frame: queued operations finish in order, on a frame after the one that asked.</summary>
        internal static void Advance()
        {
            while (queue.Count > 0)
            {
                AsyncOperation op = queue[0];
                if (op.startFrame >= Time.frameCount)
                {
                    return;
                }
                if (op.isSceneLoad)
                {
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation)
                    {
                        return;
                    }
                }
                queue.RemoveAt(0);
                op.activate();
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            scenes.Clear();
            queue.Clear();
            active = null;
            building = null;
        }
    }
}
