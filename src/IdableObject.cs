using UnityEngine;

/// <summary>
/// Base of every door: an object known by its door id, which switches unlock and saves restore.
/// </summary>
public abstract class IdableObject : MonoBehaviour
{
    public int doorId;

    public abstract void Unlock();

    /// <summary>
    /// Opens at once without effects, as when restoring saved progress.
    /// </summary>
    public abstract void ForceOpen();

    /// <summary>
    /// Closes the door and locks it again.
    /// </summary>
    public abstract void ResetDoor();
}
