using UnityEngine;

/// <summary>
/// A power-up pickup of one type; the player picks it up by touching it.
/// </summary>
public class PupBaseBehaviour : MonoBehaviour
{
    public PUP_TYPE pup_type;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PickedUp(true);
        }
    }

    /// <summary>
    /// Marks the pickup as taken. With applyEffect the player gains the power-up and its hint
    /// shows.
    /// </summary>
    public void PickedUp(bool applyEffect)
    {
        gameObject.SetActive(false);

        if (applyEffect)
        {
            Singleton<GameManager>.instance.PlayerController.PupLevel |= GetPowerUpLevel();
            Singleton<GameManager>.instance.UIManager.ShowPupHint(pup_type);
        }
    }

    private PowerUpLevels GetPowerUpLevel()
    {
        switch (pup_type)
        {
            case PUP_TYPE.BalletSuit:
                return PowerUpLevels.BalletSuit;
            case PUP_TYPE.JetPack:
                return PowerUpLevels.JetPack;
            case PUP_TYPE.InvisbleGauntlets:
                return PowerUpLevels.InvisibleGauntlets;
            case PUP_TYPE.Armor:
                return PowerUpLevels.ArmoredSuit;
            default:
                return PowerUpLevels.EndlessJetpack;
        }
    }
}
