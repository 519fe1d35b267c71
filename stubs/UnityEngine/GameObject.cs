// Stand-in for the Unity engine's GameObject (UnityEngine), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab;
        internal SceneData ownScene;
        internal static GameObject constructing;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownScene = SceneManager.ForNewObject();
            Engine.objects.Add(this);
            AddComponentInternal(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which rejects tags that are
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which only accepts layers 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    GameObject go = t.gameObject;
                    if (!go.active || go.destroyed || go.isPrefab)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
            {
                Engine.RefreshTree(this);
            }
        }

        /// <summary>
        /// A tag that is not defined simply compares unequal in this stub, unlike Unity, which
        /// reports an error for it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return transform is RectTransform rt ? rt : transform.BecomeRect();
            }
            // Only the first type of each RequireComponent is added in this stub, unlike Unity,
            // which adds every type named in the attribute (up to three).
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = AddComponentInternal(componentType);
            Engine.Wake(c);
            return c;
        }

        /// <summary>Creates the component without waking it.</summary>
        internal Component AddComponentInternal(Type type)
        {
            GameObject saved = constructing;
            constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                constructing = saved;
            }
            c.gameObject = this;
            if (c is MonoBehaviour mb)
            {
                Serializer.InitDefaults(mb);
                Engine.behaviours.Add(mb);
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Depth first, this object included; inactive objects are skipped unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, includeInactive, found);
            }
        }

        /// <summary>The first active object of that name ("a/b" paths go down from an active root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (parts.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                Transform t = parts.Length > 1 ? go.transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
