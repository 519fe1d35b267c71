using UnityEngine;

/// <summary>
/// A fireball that kills the player on touch; canChasePlayer marks it as woken.
/// </summary>
public class AutoFireballBehaviour : MonoBehaviour
{
    [HideInInspector] public bool canChasePlayer;

    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Singleton<GameManager>.instance.PlayerController.Die();
        }
    }

    public void Stop()
    {
        canChasePlayer = false;
    }

    /// <summary>
    /// Back to sleep at its starting position.
    /// </summary>
    public void Reset()
    {
        canChasePlayer = false;
        transform.position = _startPosition;
    }
}
