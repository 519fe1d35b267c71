// Stand-in for the Unity engine's cameras, renderers, sprites, animators, culling groups, particles, gizmos and screen (UnityEngine), written for this project; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    /// <summary>Nothing is drawn, so there is no picture to save; the request is logged.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("Screenshot: " + filename);
        }
    }

    public static class Cursor
    {
        public static bool visible { set { } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>Orthographic; the view is centred on the camera, orthographicSize high, aspect wide.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float aspect
        {
            get { return Screen.width * rect.width / (Screen.height * rect.height); }
        }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.isEnabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        internal Bounds View
        {
            get
            {
                float h = orthographicSize * 2f;
                Vector3 p = transform.position;
                return new Bounds(new Vector3(p.x, p.y, 0f), new Vector3(h * aspect, h, 0f));
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3((position.x - p.x) / (h * aspect) + 0.5f, (position.y - p.y) / h + 0.5f, position.z - p.z);
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] internal bool seen;

        public bool enabled { get; set; } = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(1f, 1f, 0f))); }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullCompletely = 2
    }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
    }

    /// <summary>No clips run: it keeps the names of the parameters set.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly List<string> names = new List<string>();

        public AnimatorCullingMode cullingMode { get; }

        public AnimatorControllerParameter[] parameters
        {
            get { return names.Select(n => new AnimatorControllerParameter { name = n }).ToArray(); }
        }

        private void Set(string name)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
        }

        public void SetFloat(string name, float value) { Set(name); }
        public void SetBool(string name, bool value) { Set(name); }

        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }

    /// <summary>Nothing is drawn, so playing shows nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { set { } }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;

        public BoundingSphere(Vector3 pos, float rad)
        {
            position = pos;
            radius = rad;
        }
    }

    public struct CullingGroupEvent
    {
        private readonly bool visibleNow;
        private readonly bool visibleBefore;

        internal CullingGroupEvent(int index, bool visibleNow, bool visibleBefore)
        {
            this.index = index;
            this.visibleNow = visibleNow;
            this.visibleBefore = visibleBefore;
        }

        public int index { get; }
        public bool hasBecomeVisible { get { return visibleNow && !visibleBefore; } }
        public bool hasBecomeInvisible { get { return !visibleNow && visibleBefore; } }
    }

    /// <summary>Each frame, reports its spheres entering and leaving the target camera's view.</summary>
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        private BoundingSphere[] spheres = new BoundingSphere[0];
        private bool[] visible = new bool[0];
        private int count;

        public CullingGroup()
        {
            Visibility.groups.Add(this);
        }

        public Camera targetCamera { get; set; }
        public StateChanged onStateChanged { get; set; }

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            spheres = array;
            visible = new bool[array.Length];
        }

        public void SetBoundingSphereCount(int count)
        {
            this.count = count;
        }

        public void Dispose()
        {
            Visibility.groups.Remove(this);
        }

        internal void Step()
        {
            if (Object.IsNull(targetCamera))
            {
                return;
            }
            Bounds view = targetCamera.View;
            for (int i = 0; i < Math.Min(count, spheres.Length); i++)
            {
                BoundingSphere s = spheres[i];
                float dx = Math.Max(Math.Abs(s.position.x - view.center.x) - view.extents.x, 0f);
                float dy = Math.Max(Math.Abs(s.position.y - view.center.y) - view.extents.y, 0f);
                bool now = dx * dx + dy * dy <= s.radius * s.radius;
                if (now != visible[i])
                {
                    visible[i] = now;
                    onStateChanged?.Invoke(new CullingGroupEvent(i, now, !now));
                }
            }
        }
    }

    /// <summary>Renderers against Camera.main (OnBecameVisible/Invisible) and the culling groups.</summary>
    internal static class Visibility
    {
        internal static readonly List<CullingGroup> groups = new List<CullingGroup>();

        internal static void Step()
        {
            foreach (CullingGroup g in groups.ToArray())
            {
                Engine.Guard(g.Step);
            }
            Camera cam = Camera.main;
            Bounds view = cam != null ? cam.View : default(Bounds);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Renderer r) || r.destroyed)
                    {
                        continue;
                    }
                    bool now = active && r.enabled && cam != null && Overlaps(r.bounds, view);
                    if (now == r.seen)
                    {
                        continue;
                    }
                    r.seen = now;
                    if (!active)
                    {
                        continue;
                    }
                    foreach (Component m in go.components.ToArray())
                    {
                        if (m is MonoBehaviour b && !b.destroyed)
                        {
                            Messages.Send(b, now ? "OnBecameVisible" : "OnBecameInvisible");
                        }
                    }
                }
            }
        }

        private static bool Overlaps(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        internal static void Reset()
        {
            groups.Clear();
        }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished
        {
            get { return true; }
        }
    }
}
