// Stand-in for InControl's keyboard key enum (InControl.Key), written for this project.
namespace InControl
{
    /// <summary>
    /// Each key reads the engine KeyCode of the same name.
    /// </summary>
    public enum Key
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        Return,
        Escape,
        Space
    }
}
