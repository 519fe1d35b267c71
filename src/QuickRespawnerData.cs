using System;

/// <summary>
/// Where the player comes back after losing a life. A position of (0,0) means none was set yet.
/// </summary>
[Serializable]
public struct QuickRespawnerData
{
    public SerializableV2 currentRespawnPos;
    public CameraStateData cameraState;
    public MOVE_DIR playerFacingDirection;
    public string levelName;
}
