/*
 * Handles the lives popups (no lives, store, buy offer) and the lives counters. It implements
 * IPurchaseStore by changing GameManager's lives and flags and saving through InteractionsManager.
 * Start caches NecroSettings, GameManager and InteractionsManager, and OnVideoWatched and BuyLives
 * use those caches, so both depend on Start having run. Infinite life hides the counter and swaps
 * the pause options for the no-store variant.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupScreenController : MonoBehaviour, IPurchaseStore
{
    [SerializeField] private Text[] livesCountTexts;
    [SerializeField] private GameObject noLifePopUp;
    [SerializeField] private GameObject storePopUp;
    [SerializeField] private GameObject buyGamePopUp;
    [SerializeField] private Text deaths;
    [SerializeField] private Text progress;
    [SerializeField] private Image progressBar;
    [SerializeField] private GameObject livesCounter;
    [SerializeField] private GameObject livesPauseScreenOptions;
    [SerializeField] private GameObject livesPauseScreenOptionsNoStore;

    private NecroSettings settings;
    private GameManager cachedGameManager;
    private InteractionsManager cachedInteractionsManager;
    
    /// <summary>
    /// Set by ShowNoLifePopup; HideScreens uses it to request the rate popup once and then clears
    /// it.
    /// </summary>
    private bool callPopup;

    private void Start()
    {
        settings = NecroSettings.SETTINGS;
        cachedGameManager = Singleton<GameManager>.instance;
        cachedInteractionsManager = Singleton<InteractionsManager>.instance;
    }

    public void ShowBuyGameOfferPopup()
    {
    }

    public void CloseGameOfferPopup()
    {
        buyGamePopUp.SetActive(false);
        Singleton<GameManager>.instance.UnpauseGame(true);
    }

    /// <summary>
    /// Shows the store only if GameManager.PauseGame returns true; the buy-game offer is closed
    /// first.
    /// </summary>
    public void ShowStorePopup()
    {
        if (!Singleton<GameManager>.instance.PauseGame(false, true, 0f))
        {
            return;
        }
        buyGamePopUp.SetActive(false);
        storePopUp.SetActive(true);
    }

    public void OnInfiniteLife()
    {
        if (Singleton<GameManager>.instance.HasInfiniteLife())
        {
            // With infinite life, every counter shows "--".
            for (int i = 0; i < livesCountTexts.Length; i++)
            {
                livesCountTexts[i].text = "--";
            }
            livesCounter.SetActive(false);
            livesPauseScreenOptions.SetActive(false);
            livesPauseScreenOptionsNoStore.SetActive(true);
        }
    }

    /// <summary>
    /// Counts are written only while GameManager reports no infinite life. The hasInifiniteLife
    /// argument separately decides whether the counter and store options are swapped out.
    /// </summary>
    public void SetTotalLives(int lives, bool hasInifiniteLife)
    {
        if (!Singleton<GameManager>.instance.HasInfiniteLife())
        {
            for (int i = 0; i < livesCountTexts.Length; i++)
            {
                livesCountTexts[i].text = string.Format("{0}", lives);
            }
        }

        if (hasInifiniteLife)
        {
            livesCounter.SetActive(false);
            livesPauseScreenOptions.SetActive(false);
            livesPauseScreenOptionsNoStore.SetActive(true);
        }
    }

    public void ShowNoLifePopup(bool callPopup = false)
    {
        // GetProgress returns 0–100, so 50 shows "50 %" and fills the bar to 0.5.
        var progress = NecroSettings.SETTINGS.GetProgress(Singleton<GameManager>.instance.LastCheckpoint);

        deaths.text = Singleton<GameManager>.instance.deathCounter.ToString();
        this.progress.text = progress + " %";
        this.progressBar.fillAmount = progress * 0.01f;
        noLifePopUp.SetActive(true);
        this.callPopup = callPopup;
    }

    public void HideNoLife()
    {
        noLifePopUp.SetActive(false);
    }

    public void ResumeGame()
    {
        // The game stays paused while the no-life popup is open.
        if (!noLifePopUp.activeInHierarchy)
        {
            Singleton<GameManager>.instance.UnpauseGame(true);
        }

    }

    public void HideScreens()
    {
        // Uses the same PauseGame gate as ShowStorePopup: if it returns false, the screens stay
        // up.
        if (!Singleton<GameManager>.instance.PauseGame(false, true, 0f))
        {
            return;
        }
        noLifePopUp.SetActive(false);
        storePopUp.SetActive(false);

        if (callPopup)
        {
            callPopup = false;
            Singleton<GameManager>.instance.CallRatePopup(true);
        }
    }

    public void OnVideoWatched()
    {
        // AddLives adds the video reward for the current DVD tier, capped at that tier's total
        // lives.
        cachedGameManager.CurrentLives = settings.AddLives(cachedGameManager.CurrentLives, cachedGameManager.DvdsCollected);
        // Saving is skipped while the platform save system is busy; the lives change stays in
        // GameManager either way.
        if (!Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy())
        {
            cachedInteractionsManager.SaveGame(true);
        }
    }

    public void BuyLives(int lives)
    {
        // Bought lives are added without the tier cap that videos use.
        cachedGameManager.CurrentLives += (ushort)lives;
        if (!Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy())
        {
            cachedInteractionsManager.SaveGame(true);
        }
    }

    public void GetTemporaryInfiniteLife()
    {
        cachedGameManager.TemporaryInfiniteLife = true;
        OnInfiniteLife();
        if (!Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy())
        {
            cachedInteractionsManager.SaveGame(true);
        }
    }

    public void GetInfiniteLife()
    {
        cachedGameManager.InfiniteLife = true;
        OnInfiniteLife();
        // Unlike the other grants, this saves without checking whether the platform save is busy.
        cachedInteractionsManager.SaveGame(true);
    }

    public void SimpleBuyLifes(int lives)
    {
        BuyLives(lives);
    }

    public void RemoveForcedAds(int lives)
    {
        cachedGameManager.HideAdds = true;
        // Requires ApplicationManager.SaveData to exist; the flag is set there as well as on
        // GameManager.
        Singleton<ApplicationManager>.instance.SaveData.hideAdds = true;
        BuyLives(lives);
    }

    public void TemporaryInifnityLife()
    {
        GetTemporaryInfiniteLife();
    }

    public void InfinityLife()
    {
        GetInfiniteLife();
        // Hides the counter and pause options directly, without enabling the no-store variant.
        livesCounter.SetActive(false);
        livesPauseScreenOptions.SetActive(false);
    }

    public void WatchVideo()
    {
        OnVideoWatched();
    }
}
