using UnityEngine;

/// <summary>
/// The handler of the mobile device the game runs on: the system language and the vibration.
/// </summary>
public class MobilePlatformHandler : IPlatformHandler
{
    private bool ready;

    public void Init()
    {
        ready = true;
    }

    public bool IsReady()
    {
        return ready;
    }

    public void RunUpdate()
    {
    }

    /// <summary>
    /// Nothing asks for the system language; the interface's answer is the simplified Chinese.
    /// </summary>
    public Localization GetSystemLanguage()
    {
        return Localization.CHINESE;
    }

    public void Vibrate()
    {
        Vibration.VibrateHeavy();
    }

    public void StopVibrate()
    {
    }
}
