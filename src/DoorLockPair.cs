/// <summary>
/// A door and the switch that opens it, for locked, sequential and timed doors.
/// </summary>
[System.Serializable]
public struct DoorLockPair
{
    public IdableObject door;
    public DoorSwitch doorSwitch;
}
