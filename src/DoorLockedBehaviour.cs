/// <summary>
/// A door opened by its switch; the unlock is kept once committed.
/// </summary>
public class DoorLockedBehaviour : DoorBehaviour
{
    protected override bool LockedAtStart
    {
        get { return true; }
    }
}
