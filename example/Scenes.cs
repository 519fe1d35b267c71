using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes of the game, built in code with the objects and references its scripts reach, as the
/// engine would read them from the scene files.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("Splash", SplashScene.Build);
        Host.RegisterScene("MainMenu", MenuScene.Build);
        Host.RegisterScene("Common", CommonScene.Build);
        Host.RegisterScene("Level2", LevelScenes.BuildLevel2);
        Host.RegisterScene("Level7", LevelScenes.BuildLevel7);
        Host.RegisterScene("EndingCredits", () => LevelScenes.BuildCredits("Credits", "The End"));
        Host.RegisterScene("EndingCreditsTerrysDream", () => LevelScenes.BuildCredits("TerrysDreamCredits", "The End of Terry's Dream"));
    }
}

/// <summary>
/// What the engine's scene reader does: makes objects, sets serialized fields by name (private ones
/// too) and wires the inspector's button events.
/// </summary>
internal static class Make
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Sets a serialized field by name, looking through the base classes.</summary>
    internal static void Set(object target, string name, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Fields);
            if (field != null)
            {
                field.SetValue(target, Convert(value, field.FieldType));
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>A serialized struct with the given fields, as name/value pairs.</summary>
    internal static T Struct<T>(params object[] pairs) where T : struct
    {
        object box = default(T);
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Set(box, (string)pairs[i], pairs[i + 1]);
        }
        return (T)box;
    }

    private static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, value);
        }
        return System.Convert.ChangeType(value, type);
    }

    internal static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    internal static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>An object placed in the level at x, with a box of the given width.</summary>
    internal static GameObject Box(string name, Transform parent, float x, float y = 0f, float width = 1f, float height = 1f)
    {
        var go = Go(name, parent);
        go.transform.position = new Vector3(x, y, 0f);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return go;
    }

    internal static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    internal static Text Label(string name, Transform parent, string text)
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    internal static Image Img(string name, Transform parent, Color color)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.color = color;
        return image;
    }

    /// <summary>A button with a label; the listeners are what the inspector lists under onClick.</summary>
    internal static Button Btn(string name, Transform parent, string label, params UnityAction[] onClick)
    {
        var go = Ui(name, parent);
        var image = go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.image = image;
        foreach (UnityAction action in onClick)
        {
            if (action != null)
            {
                button.onClick.AddListener(action);
            }
        }
        if (label != null)
        {
            Label(name + "Label", go.transform, label);
        }
        return button;
    }

    internal static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    internal static Sprite Sprite()
    {
        return new Sprite();
    }

    internal static RectTransform Rect(GameObject go)
    {
        return (RectTransform)go.transform;
    }
}
