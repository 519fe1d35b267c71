using UnityEngine;

/// <summary>
/// A door that is open or closed; while open its collider and sprite are off. Plain doors start
/// unlocked, the locked, sequential and timed doors start locked.
/// </summary>
public class DoorBehaviour : IdableObject
{
    public bool IsOpen { get; private set; }

    private bool _isLocked;

    protected virtual bool LockedAtStart
    {
        get { return false; }
    }

    protected void Awake()
    {
        _isLocked = LockedAtStart;
    }

    public override void Unlock()
    {
        _isLocked = false;
    }

    /// <summary>
    /// A locked door stays shut. forceEvent opens it again even when it is already open.
    /// </summary>
    public void Open(bool forceEvent)
    {
        if (_isLocked || (IsOpen && !forceEvent))
        {
            return;
        }

        SetOpen(true);
    }

    public override void ForceOpen()
    {
        _isLocked = false;
        SetOpen(true);
    }

    public void ForceClose()
    {
        SetOpen(false);
    }

    public override void ResetDoor()
    {
        _isLocked = LockedAtStart;
        SetOpen(false);
    }

    private void SetOpen(bool open)
    {
        IsOpen = open;

        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        if (boxCollider != null)
        {
            boxCollider.enabled = !open;
        }

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = !open;
        }
    }
}
