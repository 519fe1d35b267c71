// Stand-in for the Unity engine's UI: Canvas, CanvasScaler, Graphic, Text, Image, Selectable, Button, Toggle, Slider (UnityEngine, UnityEngine.UI), written for this project.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// scaleFactor is fixed at 1 in this stub, and CanvasScaler's referenceResolution feeds
    /// nothing, unlike Unity, where a CanvasScaler can change the canvas scale factor with the
    /// screen size.
    /// </summary>
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; } = 1f;

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// The setter ignores its value in this stub, unlike Unity's Image, which stores the fill
        /// amount and draws less of a filled image.
        /// </summary>
        public float fillAmount
        {
            set { }
        }
    }

    public class Selectable : MonoBehaviour
    {
        private Graphic target;

        public bool interactable { get; set; } = true;

        /// <summary>The target graphic as an Image; an unset target is the Image on this object, as the editor wires it.</summary>
        public Image image
        {
            get { return target != null ? target as Image : GetComponent<Image>(); }
            set { target = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on;
        private ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return changed; }
        }

        /// <summary>Raises onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    changed.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float current;
        private float min;
        private float max = 1f;
        private SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return changed; }
        }

        public float minValue
        {
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            set
            {
                max = value;
                this.value = current;
            }
        }

        /// <summary>Clamped between minValue and maxValue; raises onValueChanged when it changes.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (current != v)
                {
                    current = v;
                    changed.Invoke(v);
                }
            }
        }
    }
}
