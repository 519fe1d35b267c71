/*
 * Runs the lives store panel. Awake fills the items and labels from NecroSettings, takes the
 * IPurchaseStore from purchaseStoreGameObject and hides the panel. Each OnEnable refreshes the
 * labels and subscribes to ad and IAPPurchaser events, which OnDisable removes. Buttons route
 * through ButtonPressed: some start IAPPurchaser or ad flows and show purchaseLoader until a store
 * event hides it. The Buy and RewardVideo methods apply a reward through the store and, when the
 * panel is visible, pulse the lives indicator and invoke onLiveRecovered.
 */
using System.Collections;
using Cat.LogSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class LivesStoreController : MonoBehaviour
{
    private static readonly Cat.LogSystem.CatLog<LivesStoreController> Log = new Cat.LogSystem.CatLog<LivesStoreController>();
    [SerializeField] private UnityEvent onLiveRecovered;
    [SerializeField] private Button[] storeButtons;
    [SerializeField] private Text[] storeLives;
    [SerializeField] private Text[] storePrices;
    [SerializeField] private Text videoRewardText;
    [SerializeField] private Text maxLivesText;
    [SerializeField] private GameObject purchaseLoader;
    [SerializeField] private GameObject restoreSuccess;
    [SerializeField] private GameObject storeProcessFail;
    [SerializeField] private Text errorText;
    [SerializeField] private GameObject purchaseStoreGameObject;
    [SerializeField] private GameObject livesIndicator;
    [SerializeField] private Button videoBtn;

    private IPurchaseStore store;
    /// <summary>
    /// Static handle, set in Awake and OnEnable and cleared in OnDestroy.
    /// </summary>
    public static LivesStoreController instance;

    StoreItem[] items;

    /// <summary>
    /// True while a pulse is running, so further rewards don't start overlapping scale coroutines.
    /// </summary>
    bool onTweenLife = false;

    void Awake()
    {
        instance = this;
        SetupItems();
        int collectibleCount = 0;
        if (Singleton<ApplicationManager>.instance.SaveData != null)
        {
            collectibleCount = Singleton<ApplicationManager>.instance.SaveData.collectibleCount;
        }
        // Both labels depend on the saved collectible count, which is 0 when there is no save
        // data: one shows the maximum free lives for that count, the other the lives a video
        // gives.
        maxLivesText.text = string.Format("{0} {1}", LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_MAX.ToString().ToLower()), NecroSettings.SETTINGS.GetMaxLivesWonFreely(collectibleCount));
        videoRewardText.text = string.Format("x {0}", NecroSettings.SETTINGS.GetTotalLivesWonFreely(collectibleCount));

        store = purchaseStoreGameObject.GetComponent<IPurchaseStore>();
        // The panel starts hidden until something activates it.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnEnable()
    {
        instance = this;
        int collectibleCount = 0;
        if (Singleton<ApplicationManager>.instance.SaveData != null)
        {
            collectibleCount = Singleton<ApplicationManager>.instance.SaveData.collectibleCount;
        }
        maxLivesText.text = string.Format("{0} {1}", LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_MAX.ToString().ToLower()), NecroSettings.SETTINGS.GetMaxLivesWonFreely(collectibleCount));
        videoRewardText.text = string.Format("x {0}", NecroSettings.SETTINGS.GetTotalLivesWonFreely(collectibleCount));
        // Every subscription made here is removed in OnDisable, so these handlers run only while
        // the panel is enabled.
        Singleton<AddsManager>.instance.OnVideoSucess += RewardVideo;
        IAPPurchaser.OnStoreInitialized += OnStoreInitialized;
        IAPPurchaser.OnStoreError += StoreError;
        IAPPurchaser.OnRestoreFinished += RestoreFinished;
        IAPPurchaser.OnPurchaseFinished += RemovePurchaseLoad;
    }

    private void OnStoreInitialized(bool result) 
    {
        // Rebuilding after store initialization rewrites the prices, replacing any "N/A" set
        // earlier when GetProduct returned null.
        purchaseLoader.SetActive(false);
        SetupItems();
    }

    void SetupItems()
    {
        Log.Debug("Setup items");
        items = NecroSettings.SETTINGS.StoreItems;

        // Walks storeLives by index, so items and storePrices must have at least as many entries.
        // A lives label is written only for positive counts, and a missing product shows "N/A".
        for (int i = 0; i < storeLives.Length; i++)
        {
            if(items[i].Lives > 0)
            {
                storeLives[i].text = string.Format("x {0}", items[i].Lives);
            }
            Product product = Singleton<IAPPurchaser>.instance.GetProduct(items[i].UnityProductId);
            string price = product != null ? product.metadata.localizedPriceString : "N/A";

            storePrices[i].text = price;
        }
    }

    private void StoreError(string error)
    {
        // Errors that arrive while the panel isn't shown are dropped instead of opening the fail
        // popup.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        errorText.text = error;
        storeProcessFail.SetActive(true);
    }

    private void PlayLifeAnimation()
    {
        float tweenDuration = .3f;
        // Grows to 1.5x over 0.3 s and then returns to 1x, with each callback setting the exact
        // scale.
        if (!onTweenLife)
        {
            onTweenLife = true;
            StartCoroutine(ScaleTo(livesIndicator.transform, 1.5f, tweenDuration, () =>
            {
                livesIndicator.transform.localScale = Vector3.one * 1.5f;
                StartCoroutine(ScaleTo(livesIndicator.transform, 1, tweenDuration, () =>
                {
                    onTweenLife = false;
                    livesIndicator.transform.localScale = Vector3.one;
                }));
            }));
        }
    }

    private void Update()
    {
        // Turns the video button on once a reward ad is available; nothing here turns it off
        // again.
        if(!videoBtn.interactable && AppicPlay.APSDK.isRewardVideoADAvaliable())
        {
            videoBtn.interactable = true;
        }
    }

    /// <summary>
    /// Scales X and Y uniformly from the current X scale toward finalValue using unscaled time, so
    /// it is unaffected by Time.timeScale. Each step uses the fraction computed before the frame's
    /// time is added. With duration 0.3, the last frame therefore stops short of the target, and
    /// the callback supplies the exact value.
    /// </summary>
    IEnumerator ScaleTo(Transform tranform, float finalValue, float duration, System.Action callback)
    {
        float time = 0;
        float initialScale = tranform.localScale.x;
        float deltaScale = finalValue - initialScale;
        float currentPercentage = 0;

        while (time < duration)
        {
            currentPercentage = time / duration;
            time += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
            float scaleValue = initialScale + deltaScale * currentPercentage;
            tranform.localScale = new Vector3(scaleValue, scaleValue, 1f);
        }

        callback();
    }

    private void RestoreFinished()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        restoreSuccess.SetActive(true);
    }

    private void RemovePurchaseLoad()
    {
        purchaseLoader.SetActive(false);
    }

    void OnDisable()
    {
        // The Unity object check skips the unsubscribe if AddsManager has already been destroyed.
        if (Singleton<AddsManager>.instance)
        {

            Singleton<AddsManager>.instance.OnVideoSucess -= RewardVideo;
        }
        IAPPurchaser.OnStoreInitialized -= OnStoreInitialized;
        IAPPurchaser.OnStoreError -= StoreError;
        IAPPurchaser.OnRestoreFinished -= RestoreFinished;
        IAPPurchaser.OnPurchaseFinished -= RemovePurchaseLoad;
    }

    private void RewardVideo()
    {
        // The reward is credited through the store even when the panel is hidden; only the visual
        // feedback depends on visibility.
        store.WatchVideo();

        if (gameObject.activeInHierarchy)
        {

            PlayLifeAnimation();
            onLiveRecovered.Invoke();
        }
    }

    public void BuySmallAmoutLives()
    {
        // Grants the lives count of the first store item.
        store.SimpleBuyLifes(items[0].Lives);

        if (gameObject.activeInHierarchy)
        {
            PlayLifeAnimation();
            onLiveRecovered.Invoke();
        }
    }

    public void BuyRemoveAdds()
    {
        // The remove-ads purchase also grants items[1].Lives lives.
        store.RemoveForcedAds(items[1].Lives);

        if (gameObject.activeInHierarchy)
        {
            PlayLifeAnimation();
            onLiveRecovered.Invoke();
        }
    }

    public void BuyInfiniteLive()
    {
        store.InfinityLife();
        
        if (gameObject.activeInHierarchy)
        {
            onLiveRecovered.Invoke();
            PlayLifeAnimation();
            // After this purchase, all store buttons are made non-interactable.
            foreach (Button b in storeButtons)
            {
                b.interactable = false;
            }
        }

    }



    /// <summary>
    /// Index comes from the UI buttons: 0 grants the first item directly without IAPPurchaser, 1
    /// buys no-ads, 2 and 3 both buy infinite lives, 4 shows a reward ad and 5 restores purchases.
    /// Any other value does nothing. The purchase paths show purchaseLoader, which
    /// OnPurchaseFinished or OnStoreInitialized hides.
    /// </summary>
    public void ButtonPressed(int index)
    {
        switch (index)
        {
            case 0:
                BuySmallAmoutLives();
                break;
            case 1:
                purchaseLoader.SetActive(true);
                Singleton<IAPPurchaser>.instance.BuyNoAdd();
                break;
            case 2:
                purchaseLoader.SetActive(true);
                Singleton<IAPPurchaser>.instance.BuyInfiniteLives();
                break;
            case 3:
                purchaseLoader.SetActive(true);
                Singleton<IAPPurchaser>.instance.BuyInfiniteLives();
                break;
            case 4:
                Singleton<AddsManager>.instance.ShowRewardVideoAD();
                break;
            case 5:
                purchaseLoader.SetActive(true);
                Singleton<IAPPurchaser>.instance.RestorePurchases();
                break;
            default:
                break;
        }
    }
}
