/// <summary>
/// A door that its timed switch opens for a while.
/// </summary>
public class DoorTimedBehaviour : DoorBehaviour
{
    protected override bool LockedAtStart
    {
        get { return true; }
    }

    public void _Open(bool forceEvent, bool playFX)
    {
        Open(forceEvent);

        if (playFX)
        {
            Singleton<GameManager>.instance.PlayDoorOpenAudio();
        }
    }
}
