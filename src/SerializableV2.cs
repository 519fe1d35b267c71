using System;
using UnityEngine;

/// <summary>
/// A position that the save file can hold. Made from a Vector3 it keeps x and y; back to a Vector3
/// it has z 0.
/// </summary>
[Serializable]
public struct SerializableV2
{
    public float x;
    public float y;

    public SerializableV2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static explicit operator SerializableV2(Vector3 vector)
    {
        return new SerializableV2(vector.x, vector.y);
    }

    public static implicit operator Vector3(SerializableV2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }
}
