using UnityEngine;

/// <summary>
/// A torch that lights when the player touches it and stays lit.
/// </summary>
public class TorchBehaviour : MonoBehaviour
{
    [SerializeField] private GameObject fire;

    public bool IsLit { get; private set; }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!IsLit && collision.CompareTag("Player"))
        {
            LoadLightUp();
            Singleton<InteractionsManager>.instance.PseudoSaveTorch(GetComponent<C2Object>().Uid);
        }
    }

    /// <summary>
    /// Lights the torch without saving it, as when restoring saved progress.
    /// </summary>
    public void LoadLightUp()
    {
        IsLit = true;
        if (fire)
            fire.SetActive(true);
    }
}
