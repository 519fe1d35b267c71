using UnityEngine;

/// <summary>
/// A spawn point. playerOffsetX and CameraStartPos are at 100x scale (50 means 0.5 units).
/// </summary>
public class PlayerSpawnerData : MonoBehaviour
{
    public int PlayerSpawnerID;
    public float playerOffsetX;
    public Vector2 CameraStartPos;
}
