using UnityEngine;

/// <summary>
/// A DVD: the player collects it by touching it, and it disappears.
/// </summary>
public class CollectibleScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Singleton<GameManager>.instance.DvdsCollected++;
            Singleton<InteractionsManager>.instance.PseudoSaveDvd(GetComponent<C2Object>().Uid);
            gameObject.SetActive(false);
            Singleton<GameManager>.instance.UIManager.ShowDvdsCollected();
        }
    }

    /// <summary>
    /// Restores the DVD as already collected.
    /// </summary>
    public void loadRead()
    {
        gameObject.SetActive(false);
    }
}
