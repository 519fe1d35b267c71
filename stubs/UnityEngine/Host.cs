// Stand-in for the Unity engine's player loop (UnityEngine), plus the Host API the program uses to drive it, written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>What the host does in place of the engine's editor and device: scenes, frames, keys, touches.</summary>
    public static class Host
    {
        public static event Action<string> Logged;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders[name] = build;
        }

        /// <summary>Turns a live object into an asset: out of every scene and search, never sent messages.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.transform.Attach(null);
            go.ownScene = null;
            go.isPrefab = true;
        }

        public static void Start(string firstScene)
        {
            SceneManager.LoadScene(firstScene, LoadSceneMode.Single);
        }

        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Engine.RunFrame();
            }
        }

        public static void Hold(KeyCode key)
        {
            Input.Hold(key);
        }

        public static void Release(KeyCode key)
        {
            Input.Release(key);
        }

        /// <summary>A touch on the active object of that name: raises an interactable Button's onClick or flips a Toggle.</summary>
        public static bool Tap(string gameObjectName)
        {
            foreach (GameObject go in Engine.Shown())
            {
                Button button = go.GetComponent<Button>();
                if (go.name == gameObjectName && button != null && button.isActiveAndEnabled && button.interactable)
                {
                    Engine.Guard(button.onClick.Invoke);
                    return true;
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (go.name == gameObjectName && toggle != null && toggle.isActiveAndEnabled && toggle.interactable)
                {
                    Engine.Guard(() => toggle.isOn = !toggle.isOn);
                    return true;
                }
            }
            return false;
        }

        public static bool Slide(string gameObjectName, float value)
        {
            foreach (GameObject go in Engine.Shown())
            {
                Slider slider = go.GetComponent<Slider>();
                if (go.name == gameObjectName && slider != null && slider.isActiveAndEnabled)
                {
                    Engine.Guard(() => slider.value = value);
                    return true;
                }
            }
            return false;
        }

        /// <summary>What the screen shows, one line each, in hierarchy order.</summary>
        public static string Describe()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Engine.Shown())
            {
                foreach (Component c in go.components)
                {
                    if (!(c is Behaviour b) || !b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    switch (c)
                    {
                        case Text text:
                            sb.Append("Text ").Append(go.name).Append(": ").Append((text.text ?? "").Replace("\n", " / ")).Append('\n');
                            break;
                        case Button button:
                            sb.Append("Button ").Append(go.name).Append(button.interactable ? "" : " (not interactable)").Append('\n');
                            break;
                        case Toggle toggle:
                            sb.Append("Toggle ").Append(go.name).Append(toggle.isOn ? " on" : " off").Append('\n');
                            break;
                        case Slider slider:
                            sb.Append("Slider ").Append(go.name).Append(" = ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append('\n');
                            break;
                        case AudioSource source when source.loop && source.clip != null && source.isPlaying:
                            sb.Append("Music ").Append(source.clip.name).Append(" (volume ").Append(source.volume.ToString("0.##", CultureInfo.InvariantCulture)).Append(")\n");
                            break;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>For tests: back to a blank engine, as if the program had just started.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Engine.DestroyNow(go);
                }
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.destroyQueue.Clear();
            SceneManager.Reset();
            Coroutines.Reset();
            Physics2D.Reset();
            Visibility.Reset();
            Resources.Reset();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Reload();
            Cursor.visible = true;
            QualitySettings.vSyncCount = 1;
            QuitRequested = false;
            PlayerLoop.RaiseReset();
        }

        internal static void Log(string line)
        {
            lock (typeof(Host))
            {
                Console.Out.WriteLine(line);
                Logged?.Invoke(line);
            }
        }
    }

    internal static class PlayerLoop
    {
        internal static event Action Update;
        internal static event Action Reset;

        internal static void RaiseUpdate()
        {
            Update?.GetInvocationList().ToList().ForEach(d => Engine.Guard((Action)d));
        }

        internal static void RaiseReset()
        {
            Reset?.Invoke();
        }
    }

    /// <summary>The objects, their wake-up and the frame.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool inFrame;
        private static int holdDepth;
        private static List<MonoBehaviour> held = new List<MonoBehaviour>();

        /// <summary>While held (a scene builder, an Instantiate), new behaviours wait to be woken.</summary>
        internal static void Hold()
        {
            holdDepth++;
        }

        internal static void Release()
        {
            if (--holdDepth > 0)
            {
                return;
            }
            List<MonoBehaviour> list = held;
            held = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in list)
            {
                b.held = false;
                Refresh(b);
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (holdDepth > 0)
                {
                    b.held = true;
                    held.Add(b);
                }
                else
                {
                    Refresh(b);
                }
            }
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake once, then OnEnable/OnDisable.</summary>
        internal static void Refresh(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || b.destroyed || b.gameObject.isPrefab && !b.awoken)
            {
                return;
            }
            if (b.held)
            {
                if (holdDepth > 0)
                {
                    return;
                }
            }
            GameObject go = b.gameObject;
            if (!go.activeInHierarchy)
            {
                Coroutines.StopAll(b);
            }
            else if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
            }
            bool enable = b.awoken && !b.destroyed && b.isEnabled && go.activeInHierarchy;
            if (enable && !b.onEnableSent)
            {
                b.onEnableSent = true;
                Messages.Send(b, "OnEnable");
            }
            else if (!enable && b.onEnableSent)
            {
                b.onEnableSent = false;
                Messages.Send(b, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (Transform t in Tree(root.transform))
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        Refresh(b);
                    }
                }
            }
        }

        internal static List<Transform> Tree(Transform root)
        {
            var list = new List<Transform> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].children);
            }
            return list;
        }

        /// <summary>Active scene objects in hierarchy order (roots in creation order, children depth first).</summary>
        internal static List<GameObject> Shown()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    AddShown(go.transform, list);
                }
            }
            return list;
        }

        private static void AddShown(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray())
            {
                AddShown(child, list);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        /// <summary>OnDisable then OnDestroy (for woken behaviours), then the objects read as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            // Destroying a Transform destroys its whole GameObject in this stub, unlike Unity,
            // which refuses to destroy a Transform and logs an error.
            if (obj is Transform t)
            {
                obj = t.gameObject;
            }
            if (obj is GameObject go)
            {
                List<Transform> tree = Tree(go.transform);
                var all = tree.SelectMany(x => x.gameObject.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in all)
                {
                    Disable(b);
                }
                foreach (MonoBehaviour b in all)
                {
                    if (b.awoken && !b.destroyed)
                    {
                        Messages.Send(b, "OnDestroy");
                    }
                }
                go.transform.Attach(null);
                foreach (Transform x in tree)
                {
                    foreach (Component c in x.gameObject.components)
                    {
                        Forget(c);
                    }
                    x.gameObject.destroyed = true;
                    objects.Remove(x.gameObject);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        Messages.Send(b, "OnDestroy");
                    }
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            if (b.onEnableSent && !b.destroyed)
            {
                b.onEnableSent = false;
                Messages.Send(b, "OnDisable");
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                Coroutines.StopAll(b);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>One frame, in the order the contract gives.</summary>
        internal static void RunFrame()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                Input.NextFrame();
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.onEnableSent && !b.started && !b.destroyed)
                    {
                        b.started = true;
                        if (Messages.Send(b, "Start") is System.Collections.IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.onEnableSent && b.started && !b.destroyed)
                    {
                        Messages.Send(b, "Update");
                    }
                }
                Coroutines.RunInvokes();
                Coroutines.Run(false);
                PlayerLoop.RaiseUpdate();
                // 2D physics is stepped here, after Update, whereas Unity runs its fixed-step
                // physics before Update.
                Physics2D.Step();
                Visibility.Step();
                Coroutines.Run(true);
                while (destroyQueue.Count > 0)
                {
                    Object obj = destroyQueue[0];
                    destroyQueue.RemoveAt(0);
                    DestroyNow(obj);
                }
                SceneManager.Advance();
            }
            finally
            {
                inFrame = false;
            }
        }
    }
}
