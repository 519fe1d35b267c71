using System;
using InControl;

/// <summary>
/// The keys that drive the menus and the slides: arrows, Return or Space to confirm, Escape to
/// cancel or pause, and Any for any key at all.
/// </summary>
public class InputActions : PlayerActionSet
{
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Confirm;
    public PlayerAction Cancel;
    public PlayerAction Pause;
    public PlayerAction Any;

    public InputActions()
    {
        Up = CreatePlayerAction("Up");
        Down = CreatePlayerAction("Down");
        Left = CreatePlayerAction("Left");
        Right = CreatePlayerAction("Right");
        Confirm = CreatePlayerAction("Confirm");
        Cancel = CreatePlayerAction("Cancel");
        Pause = CreatePlayerAction("Pause");
        Any = CreatePlayerAction("Any");

        Up.AddDefaultBinding(Key.UpArrow);
        Down.AddDefaultBinding(Key.DownArrow);
        Left.AddDefaultBinding(Key.LeftArrow);
        Right.AddDefaultBinding(Key.RightArrow);
        Confirm.AddDefaultBinding(Key.Return);
        Confirm.AddDefaultBinding(Key.Space);
        Cancel.AddDefaultBinding(Key.Escape);
        Pause.AddDefaultBinding(Key.Escape);
        foreach (Key key in Enum.GetValues(typeof(Key)))
        {
            Any.AddDefaultBinding(key);
        }
    }
}
