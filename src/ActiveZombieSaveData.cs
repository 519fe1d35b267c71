using System;

/// <summary>
/// Matches a live zombie's id with its saved position.
/// </summary>
[Serializable]
public struct ActiveZombieSaveData
{
    public int id;
    public SerializableV2 position;
}
