using System;
using System.Collections.Generic;

/// <summary>
/// Everything the save file holds. A null currLevel means there is no game to continue. A new
/// SaveData holds the initial lives of the settings, those a new game starts with.
/// </summary>
[Serializable]
public class SaveData
{
    public string currLevel;
    public ushort currentLives = NecroSettings.SETTINGS.InitialLives;
    public int collectibleCount;
    public int lastCheckpoint;
    public int powerUpLevel;
    public int notesShown;
    public int deathCount;
    public float playTime;
    public bool logoShown;
    public bool infiniteLives;
    public bool temporaryInfiniteLives;
    public bool hideAdds;
    public string currentMusicTheme;
    public Dictionary<string, PerLevelSaveData> perLevelSaveDataDictionary;
}
