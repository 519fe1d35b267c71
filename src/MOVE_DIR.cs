/*
 * Direction values are signs (1, -1, 0), so NONE is the default.
 */
using UnityEngine;

[System.Serializable]
public enum MOVE_DIR {
	NONE = 0, RIGHT = 1, LEFT = -1
}
