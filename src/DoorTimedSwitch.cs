using UnityEngine;

/// <summary>
/// Opens its doors for openTime seconds, then closes them and releases itself. A locked switch
/// keeps its doors as they are and ignores the player until it is reset.
/// </summary>
public class DoorTimedSwitch : DoorSwitch
{
    [SerializeField] private float openTime = 3f;

    private bool _isLocked;

    protected override void Press()
    {
        if (_isLocked)
        {
            return;
        }

        DoorTimedSwitch doorSwitch = this;
        Singleton<InteractionsManager>.instance.OpenTimedDoor(doorsToOpen[0].doorId, ref doorSwitch);
        Invoke("CloseDoors", openTime);
    }

    private void CloseDoors()
    {
        for (int i = 0; i < doorsToOpen.Count; i++)
        {
            doorsToOpen[i].ResetDoor();
        }
        Reset();
    }

    public void Lock()
    {
        _isLocked = true;
        CancelInvoke("CloseDoors");
    }

    public override void Reset()
    {
        base.Reset();
        _isLocked = false;
        CancelInvoke("CloseDoors");
    }
}
