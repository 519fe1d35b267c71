// Stand-in for the Unity engine's 2D colliders, trigger messages, area queries and layers (UnityEngine), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        private int mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { mask = value };
        }

        /// <summary>Unity's built-in layers; any other name gets the next free layer from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                if (!layers.TryGetValue(layerName, out int layer))
                {
                    layer = 8;
                    while (layers.ContainsValue(layer))
                    {
                        layer++;
                    }
                    layers[layerName] = layer;
                }
                return layer;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string n in layerNames)
            {
                result |= 1 << NameToLayer(n);
            }
            return result;
        }
    }

    /// <summary>No bodies or gravity: only overlaps of enabled boxes on active objects.</summary>
    public static class Physics2D
    {
        private static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask = -5)
        {
            var area = new Bounds((pointA + pointB) / 2f, new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0f));
            int count = 0;
            foreach (Collider2D c in Live())
            {
                if (count < results.Length && (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(c.bounds, area))
                {
                    results[count++] = c;
                }
            }
            return count;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        private static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider2D box && box.isEnabled && !box.destroyed)
                    {
                        list.Add(box);
                    }
                }
            }
            return list;
        }

        /// <summary>Each frame: Exit for pairs that stopped overlapping, Enter for new ones, Stay for the rest.</summary>
        internal static void Step()
        {
            List<Collider2D> live = Live();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (live[i].gameObject != live[j].gameObject && Overlap(live[i].bounds, live[j].bounds))
                    {
                        now[(live[i].GetInstanceID(), live[j].GetInstanceID())] = (live[i], live[j]);
                    }
                }
            }
            Dictionary<(int, int), (Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var pair in before)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Send(pair.Value, "OnTriggerExit2D");
                }
            }
            foreach (var pair in now)
            {
                Send(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        private static void SendTo(Collider2D self, Collider2D other, string message)
        {
            GameObject go = self.gameObject;
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Messages.Send(b, message, other);
                }
            }
        }

        internal static void Reset()
        {
            touching.Clear();
        }
    }
}
