/// <summary>
/// A door opened by pressing its switches in order: seqOrder 1 first, up to switchAmount.
/// </summary>
public class DoorSeqBehaviour : DoorBehaviour
{
    /// <summary>
    /// The seqOrder of the switch expected next.
    /// </summary>
    public int lastDoorSwitch { get; set; } = 1;

    protected override bool LockedAtStart
    {
        get { return true; }
    }

    public void ResetSwitchOrder()
    {
        lastDoorSwitch = 1;
    }
}
