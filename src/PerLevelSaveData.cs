/// <summary>
/// Serializable snapshot of one level's progress. Most fields are id arrays for lit torches, beaten
/// doors and zombies, read notes, collected items and similar. The rest hold the player position,
/// moving fireball and active zombie states, camera state and the last quick respawner.
/// </summary>
[System.Serializable]
public struct PerLevelSaveData
{
	public int[] litTorches;
	public SerializableV2 playerPosition;
	public int[] beatenSeqDoorIds;
	public int[] beatenLockedDoorIds;
	public int[] beatenZombieIds;
	public int[] notesRead;
	public int[] goldenNotesRead;
	public int[] collectiblesCollected;
	public int[] autosavesUsed;
	public int[] brokenSolidTiles;
	public int[] activeJumpBubbles;
	public int[] beatenAutoFireballs;
	public int[] activeFireballTilesId;
	public MovingFireballSaveData[] activeFireballTilesData;
	public ActiveZombieSaveData[] activeZombiesPos;
	public int[] uncommitedDeadZombieIds;
	public CameraStateData currCameraState;
	public QuickRespawnerData lastQuickRespawner;
}
