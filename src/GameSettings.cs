/*
 * Every setting is read and written straight through PlayerPrefs under its own key, with a default
 * used when the key has never been set, and nothing is cached, so each get reads PlayerPrefs
 * again.
 */
using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs so they survive a restart. Volumes take effect
/// through the SoundManager and Vsync through the engine's quality settings.
/// </summary>
public static class GameSettings
{
    private const string SfxVolumeKey = "SfxVolume";
    private const string MusicVolumeKey = "MusicVolume";
    /// <summary>
    /// Flags are stored as 1 or 0, and any other stored int reads as false.
    /// </summary>
    private const string BonusUnlockedKey = "BonusUnlocked";
    private const string GameUnlockedKey = "GameUnlocked";
    private const string ThumbControlKey = "ThumbControl";
    private const string TouchVibrationKey = "TouchVibration";
    private const string VsyncKey = "Vsync";

    public static float InternalSfxVolume
    {
        get { return PlayerPrefs.GetFloat(SfxVolumeKey, 1f); }
        set
        {
            PlayerPrefs.SetFloat(SfxVolumeKey, value);
            UpdateSoundVolumes();
        }
    }

    public static float InternalMusicVolume
    {
        get { return PlayerPrefs.GetFloat(MusicVolumeKey, 1f); }
        set
        {
            PlayerPrefs.SetFloat(MusicVolumeKey, value);
            UpdateSoundVolumes();
        }
    }

    public static bool IsBonusUnlocked
    {
        // There is only a getter here, so this class never sets the bonus flag.
        get { return PlayerPrefs.GetInt(BonusUnlockedKey, 0) == 1; }
    }

    public static bool IsGameUnlocked
    {
        get { return PlayerPrefs.GetInt(GameUnlockedKey, 0) == 1; }
        set { PlayerPrefs.SetInt(GameUnlockedKey, value ? 1 : 0); }
    }

    public static bool ThumbControl
    {
        get { return PlayerPrefs.GetInt(ThumbControlKey, 0) == 1; }
        set { PlayerPrefs.SetInt(ThumbControlKey, value ? 1 : 0); }
    }

    public static bool TouchVibration
    {
        // Unlike the other flags, vibration defaults to on.
        get { return PlayerPrefs.GetInt(TouchVibrationKey, 1) == 1; }
        set { PlayerPrefs.SetInt(TouchVibrationKey, value ? 1 : 0); }
    }

    public static int Vsync
    {
        // An unset key reports the engine's current vSyncCount; only the setter applies a value to
        // QualitySettings.
        get { return PlayerPrefs.GetInt(VsyncKey, QualitySettings.vSyncCount); }
        set
        {
            PlayerPrefs.SetInt(VsyncKey, value);
            QualitySettings.vSyncCount = value;
        }
    }

    private static void UpdateSoundVolumes()
    {
        // Without a SoundManager the new volume is only stored in PlayerPrefs.
        if (!Singleton<SoundManager>.IsNull())
        {
            Singleton<SoundManager>.instance.UpdateVolumes();
        }
    }
}
