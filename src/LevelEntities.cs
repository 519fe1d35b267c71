/*
 * Serializable inspector-set references to a level's doors (locked, sequence and timed pairs, plus
 * unlocked), zombies, auto fireballs, torches, spawners, notes, collectibles, hidden sprites and
 * fireball tiles.
 */
using UnityEngine;

[System.Serializable]
public struct LevelEntities {
	[SerializeField]
	public DoorLockPair[] lockedDoorList;
	[SerializeField]
	public DoorLockPair[] seqDoorList;
	[SerializeField]
	public DoorLockPair[] timedDoorList;
	[SerializeField]
	public DoorBehaviour[] unlockedDoorList;
	[SerializeField]
	public ZombieBehaviour[] zombies;
	[SerializeField]
	public AutoFireballBehaviour[] autoFireballs;
	[SerializeField]
	public TorchBehaviour[] torches;
	[SerializeField]
	public PlayerSpawnerData[] playerSpawners;
	/// <summary>
	/// pup holds a single behaviour, unlike the array fields around it.
	/// </summary>
	[SerializeField]
	public PupBaseBehaviour pup;
	[SerializeField]
	public NotesBehaviour[] notes;
	[SerializeField]
	public CollectibleScript[] collectibles;
	[SerializeField]
	public HideSprite[] invisble;
	[SerializeField]
	public FireballTileId[] fireballTiles;
}
