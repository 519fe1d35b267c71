/*
 * A camera's position and orthographic size; size 0 keeps the current size.
 */
using System;

[Serializable]
public struct CameraStateData
{
    public SerializableV2 position;
    public float orthoSize;
}
