using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A switch that the player presses by walking into it; it opens the doors in doorsToOpen. A
/// pressed switch ignores the player until it is reset.
/// </summary>
public class DoorSwitch : MonoBehaviour
{
    public List<IdableObject> doorsToOpen;

    protected bool _isPressed;

    /// <summary>
    /// Whether the switch is inside the camera view.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            Vector3 viewportPos = Singleton<GameManager>.instance.CameraController.Camera.WorldToViewportPoint(transform.position);
            return viewportPos.x >= 0f && viewportPos.x <= 1f && viewportPos.y >= 0f && viewportPos.y <= 1f;
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_isPressed && collision.CompareTag("Player"))
        {
            Press();
        }
    }

    /// <summary>
    /// The door id passed on is the first door's, which is the id the unlock is saved under.
    /// </summary>
    protected virtual void Press()
    {
        DoorSwitch doorSwitch = this;
        Singleton<InteractionsManager>.instance.OpenLockedDoor(doorsToOpen[0].doorId, ref doorSwitch);
    }

    /// <summary>
    /// Marks the switch pressed. commit tells whether the unlock still waits for a commit; the
    /// switch shows the same in both cases.
    /// </summary>
    public void UnlockDoor(bool commit)
    {
        _isPressed = true;
    }

    public void ForceOpen()
    {
        _isPressed = true;
    }

    public virtual void Reset()
    {
        _isPressed = false;
    }
}
