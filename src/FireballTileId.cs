using UnityEngine;

/// <summary>
/// A fireball tile: a hazard, grouped with the tiles of the same id that are activated together.
/// </summary>
public class FireballTileId : MonoBehaviour
{
    public int id;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Singleton<GameManager>.instance.PlayerController.Die();
        }
    }
}
