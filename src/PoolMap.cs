/*
 * Pool keys, with SOUND_MANAGER as the only member, at value 0.
 */
using UnityEngine;

public enum PoolMap {
	SOUND_MANAGER
}
