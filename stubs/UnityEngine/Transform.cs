// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Hierarchy and placement (position and scale; no rotation).</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null)
                {
                    t = t.parentField;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        internal Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return this.position + Vector3.Scale(lossyScale, position);
        }

        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 scale = lossyScale;
            Vector3 d = position - this.position;
            return new Vector3(scale.x == 0 ? 0 : d.x / scale.x, scale.y == 0 ? 0 : d.y / scale.y, scale.z == 0 ? 0 : d.z / scale.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentField)
            {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            bool before = gameObject.activeInHierarchy;
            if (parent == null)
            {
                gameObject.ownScene = root.gameObject.ownScene;
            }
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : worldScale.x / ps.x, ps.y == 0 ? 0 : worldScale.y / ps.y, ps.z == 0 ? 0 : worldScale.z / ps.z);
            }
            if (before != gameObject.activeInHierarchy)
            {
                Engine.RefreshTree(gameObject);
            }
        }

        /// <summary>Moves this transform under parent, keeping its local values; sends no messages.</summary>
        internal void Attach(Transform parent)
        {
            parentField?.children.Remove(this);
            parentField = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A child by name, or a path of names ("a/b"); inactive children included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>AddComponent&lt;RectTransform&gt;: the object's transform becomes a RectTransform in place.</summary>
        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform();
            rt.gameObject = gameObject;
            rt.localPosition = localPosition;
            rt.localScale = localScale;
            rt.parentField = parentField;
            rt.children = children;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(this)] = rt;
            }
            foreach (Transform child in children)
            {
                child.parentField = rt;
            }
            gameObject.components[0] = rt;
            destroyed = true;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Both setters discard the value, so anchors never affect placement in this stub, unlike
        /// Unity, where anchorMin and anchorMax take part in RectTransform layout.
        /// </summary>
        public Vector2 anchorMin { set { } }
        public Vector2 anchorMax { set { } }
        internal Vector2 anchoredPosition { get; set; }
        private Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        internal Vector2 pivot { get; } = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin
        {
            set
            {
                Vector2 offsetMax = this.offsetMax;
                sizeDelta = offsetMax - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        private Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
        }
    }
}
