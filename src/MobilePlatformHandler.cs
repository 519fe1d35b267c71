using System.Globalization;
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
    /// Traditional for the Chinese of Taiwan, Hong Kong and Macau (Hant), else the simplified one.
    /// </summary>
    public Localization GetSystemLanguage()
    {
        string culture = CultureInfo.CurrentUICulture.Name;
        bool traditional = culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK") || culture.EndsWith("MO");
        return traditional ? Localization.TRADITIONAL : Localization.CHINESE;
    }

    public void Vibrate()
    {
        Vibration.VibrateHeavy();
    }

    public void StopVibrate()
    {
    }
}
