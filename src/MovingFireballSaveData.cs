/*
 * Saved state for one moving fireball: its id and a float time.
 */
using UnityEngine;

[System.Serializable]
public struct MovingFireballSaveData
{
	public int id;
	public float time;
}
