/// <summary>
/// One switch of a sequence: seqOrder is its place (from 1) and switchAmount the number of
/// switches the door needs.
/// </summary>
public class DoorSeqSwitch : DoorSwitch
{
    public int seqOrder;
    public int switchAmount;

    protected override void Press()
    {
        DoorSeqSwitch doorSwitch = this;
        Singleton<InteractionsManager>.instance.OpenSequentialDoor(doorsToOpen[0].doorId, ref doorSwitch);
    }

    /// <summary>
    /// A switch pressed out of order releases every switch of its doors, this one included.
    /// </summary>
    public void WrongSwitch()
    {
        for (int i = 0; i < doorsToOpen.Count; i++)
        {
            Singleton<InteractionsManager>.instance.ResetSeqDoorSwitches(doorsToOpen[i] as DoorSeqBehaviour);
        }
    }
}
