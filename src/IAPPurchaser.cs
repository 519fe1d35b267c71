/*
 * When the singleton wakes, it registers each store item as a non-consumable product and
 * initializes Unity Purchasing with itself as the listener. The store then calls back
 * OnInitialized or OnInitializeFailed, and purchases and products only work after OnInitialized.
 * Buy and restore requests go to the store, and its answers arrive through ProcessPurchase,
 * OnPurchaseFailed or the restore callback. Each outcome is reported through the static events, so
 * the UI subscribes to those rather than waiting on return values.
 */
using System;
using System.Collections;
using Cat.LogSystem;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the store items of NecroSettings through the platform store. Every purchase or restore
/// ends with OnPurchaseFinished, then OnStoreError when it failed.
/// </summary>
public class IAPPurchaser : Singleton<IAPPurchaser>, IStoreListener
{
    private static readonly CatLog<IAPPurchaser> Log = new CatLog<IAPPurchaser>();

    /// <summary>
    /// These index NecroSettings.SETTINGS.StoreItems, so that array's order must match: the
    /// remove-ads product at index 1 and infinite lives at index 2.
    /// </summary>
    private const int NoAddsItem = 1;
    private const int InfiniteLivesItem = 2;

    public static event Action OnCloseStorePopup;
    public static event Action OnAcquireFullGame;
    public static event Action OnUnexpectedError;

    /// <summary>
    /// Raised with true from OnInitialized and false from OnInitializeFailed.
    /// </summary>
    public static event Action<bool> OnStoreInitialized;
    public static event Action<string> OnStoreError;
    public static event Action OnRestoreFinished;
    public static event Action OnPurchaseFinished;

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;

    protected override void SingletonAwake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (StoreItem item in NecroSettings.SETTINGS.StoreItems)
        {
            builder.AddProduct(item.UnityProductId, ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Both are set together in OnInitialized, so a failed or pending initialization leaves
        // this false.
        return storeController != null && storeExtensions != null;
    }

    /// <summary>
    /// Answers through onResult, a frame later, whether the device can reach the network.
    /// </summary>
    public IEnumerator CheckInternetConnection(Action<bool> onResult)
    {
        // The yield defers the answer by one frame; reachability only tells whether a network is
        // available, not that the store responds.
        yield return null;
        onResult(Application.internetReachability != NetworkReachability.NotReachable);
    }

    /// <summary>
    /// Null until the store is initialized, or for an id the store does not know.
    /// </summary>
    public Product GetProduct(string unityProductId)
    {
        if (!IsInitialized())
        {
            return null;
        }

        return storeController.products.WithID(unityProductId);
    }

    public void BuyNoAdd()
    {
        Buy(NecroSettings.SETTINGS.StoreItems[NoAddsItem].UnityProductId);
    }

    public void BuyInfiniteLives()
    {
        Buy(NecroSettings.SETTINGS.StoreItems[InfiniteLivesItem].UnityProductId);
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            // The text key is the enum name lowercased, e.g. ERROR_NOT_INITIALIZED becomes
            // "error_not_initialized".
            FinishWithError(LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.ERROR_NOT_INITIALIZED.ToString().ToLower()));
            return;
        }

        // Restored products themselves arrive through ProcessPurchase, as a purchase does; this
        // callback only reports whether the restore succeeded.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            if (!result)
            {
                FinishWithError(LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_ERROR.ToString().ToLower()));
                return;
            }

            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished();
            }
            if (OnRestoreFinished != null)
            {
                OnRestoreFinished();
            }
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        if (OnStoreInitialized != null)
        {
            OnStoreInitialized(true);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Log.Error("Store initialization failed: " + error);
        if (OnStoreInitialized != null)
        {
            OnStoreInitialized(false);
        }
    }

    /// <summary>
    /// Gives what was bought through the open lives store: remove ads with its lives, or infinite
    /// lives.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        StoreItem[] items = NecroSettings.SETTINGS.StoreItems;
        // A product id matching neither item is still completed and still raises
        // OnPurchaseFinished.
        if (productId == items[NoAddsItem].UnityProductId)
        {
            LivesStoreController.instance.BuyRemoveAdds();
        }
        else if (productId == items[InfiniteLivesItem].UnityProductId)
        {
            LivesStoreController.instance.BuyInfiniteLive();
        }

        if (OnPurchaseFinished != null)
        {
            OnPurchaseFinished();
        }
        // Complete tells the store the purchase is delivered, so it is not handed to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // The message is the localized error text, a colon, then the store's reason, e.g. "text:
        // UserCancelled".
        FinishWithError(string.Format("{0}: {1}", LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_ERROR.ToString().ToLower()), reason));
    }

    private void Buy(string productId)
    {
        // An uninitialized store fails through the events instead of throwing.
        if (!IsInitialized())
        {
            FinishWithError(LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.ERROR_NOT_INITIALIZED.ToString().ToLower()));
            return;
        }

        storeController.InitiatePurchase(productId);
    }

    private void FinishWithError(string error)
    {
        // A listener to OnPurchaseFinished alone cannot tell a failure from a success.
        if (OnPurchaseFinished != null)
        {
            OnPurchaseFinished();
        }
        if (OnStoreError != null)
        {
            OnStoreError(error);
        }
    }
}
