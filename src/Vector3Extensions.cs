using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// The same vector with y replaced.
    /// </summary>
    public static Vector3 WithY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }
}
