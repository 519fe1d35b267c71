/*
 * Drives the unlock-full-game UI, keeping at most one screen open and reacting to the purchaser's
 * static events. While the store is accessed, AccessStore disables child buttons, shows a loader
 * and starts a tagged 10-second timeout coroutine. Every completion path (unlock, error, closed
 * popup, connectivity result) goes through StoreClosed, which cancels that timeout and restores
 * the buttons. Initialize decides between the unlock screen and the internet-required screen from
 * an asynchronous connection check.
 */
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockUIManager : MonoBehaviour {

	[SerializeField] GameObject unlockFullGameScreen;
	[SerializeField] GameObject restorePurchaseButton;
	[SerializeField] GameObject internetRequiredScreen;
	[SerializeField] GameObject gameUnlockedScreen;
	[SerializeField] GameObject restoreFailScreen;
	[SerializeField] GameObject timeOutScreen;
	[SerializeField] GameObject errorScreen;
	[SerializeField] GameObject loadingIndicator;
	[SerializeField] Text unlockPriceButtonText;
	[SerializeField] UnityEvent showBlackCourtainAction;
	/// <summary>
	/// The single open screen, or null when none is shown.
	/// </summary>
	GameObject currentScreen;

	void Awake ()
	{
		// Nothing in this class activates it again.
		restorePurchaseButton.SetActive(false);
	}

	void OnEnable()
	{
		// Subscribing here and removing in OnDisable keeps the static events from calling a
		// disabled manager.
		IAPPurchaser.OnCloseStorePopup += StoreClosed;
		IAPPurchaser.OnAcquireFullGame += GameUnlocked;
		IAPPurchaser.OnUnexpectedError += OnError;
	}
	
	void OnDisable()
	{
		IAPPurchaser.OnCloseStorePopup -= StoreClosed;
		IAPPurchaser.OnAcquireFullGame -= GameUnlocked;
		IAPPurchaser.OnUnexpectedError -= OnError;
	}

	void SetPriceText ()
	{
	}

	void OnError()
	{
		CloseCurrentScreen();
		// The screen is picked when the check answers, while StoreClosed below runs at once,
		// before that.
		StartCoroutine(Singleton<IAPPurchaser>.instance.CheckInternetConnection((bool isConnected) => {
			if (isConnected) {
				OpenScreen(errorScreen);
			} else {
				OpenScreen(internetRequiredScreen);
			}
		}));
		StoreClosed();
		showBlackCourtainAction.Invoke();
	}

	void RestoreFailed()
	{
		StoreClosed();
		OpenScreen(restoreFailScreen);
	}

	void StoreClosed()
	{
		// The tag must match the one given in AccessStore, or the timeout screen would still open
		// later.
		Timing.KillCoroutines("TimeOutEvent");
		loadingIndicator.SetActive(false);
		UnlockButtons();
	}

	void GameUnlocked()
	{
		StoreClosed();
		OpenScreen(gameUnlockedScreen);
	}

	public void BuyFullGame ()
	{
	}

	public void RestorePurchases ()
	{	
	}

	public void Initialize ()
	{
		Debug.Log("xxx Initialize");
		
		AccessStore();
		// Both branches end with StoreClosed, so the timeout is cancelled whatever the connection
		// result.
		StartCoroutine(Singleton<IAPPurchaser>.instance.CheckInternetConnection((bool isConnected) => {
			if (isConnected) {	
				Timing.RunCoroutine(CheckAndInitiliazeUnlock());
				Debug.Log("xxx Initialize4");
			} else {
				OpenScreen(internetRequiredScreen);
			}
			Debug.Log("xxx Will close store (seems wrong, but was working this way)");
			StoreClosed();
			showBlackCourtainAction.Invoke();
		}));
	}

	IEnumerator<float> CheckAndInitiliazeUnlock ()
	{
		Debug.Log("xxx CheckAndInitiliazeUnlock");
		// Waits a single 0.5 s when the purchaser isn't ready, then opens the unlock screen either
		// way.
		if (!Singleton<IAPPurchaser>.instance.IsInitialized()) {
			yield return Timing.WaitForSeconds(0.5f);
		}
		SetPriceText();
		OpenScreen(unlockFullGameScreen);
	}

	void OpenScreen(GameObject screen)
	{
		Debug.Log("xxx OpenScreen");
		// Closing first keeps only one screen active.
		CloseCurrentScreen();
		currentScreen = screen;
		currentScreen.SetActive(true);
		Debug.Log("xxx oppening:" + currentScreen.name);
	}

	public void CloseCurrentScreen()
	{
		Debug.Log("xxx CloseCurrentScreen");
		if (currentScreen != null) {
			Debug.Log("xxx closing:" + currentScreen.name);
			currentScreen.SetActive(false);
		}
		currentScreen = null;
	}

	public void AccessStore()
	{
		Debug.Log("xxx AccessStore");
		LockButtons();
		loadingIndicator.SetActive(true);
		// Unless StoreClosed kills it within 10 s, this opens the time-out screen.
		Timing.RunCoroutine(TimeOutEvent(), "TimeOutEvent");
	}

	IEnumerator<float> TimeOutEvent ()
	{
		Debug.Log("xxx TimeOutEvent coroutine started");
		yield return Timing.WaitForSeconds(10f);	               
		StoreClosed();
		OpenScreen(timeOutScreen);
		Debug.Log("xxx TimeOutEvent coroutine  finished");
	}

	void LockButtons ()
	{
		Debug.Log("xxx lock buttons");
		// Without includeInactive, buttons under inactive objects are skipped and keep their
		// current state.
		Button[] buttons = GetComponentsInChildren<Button>();
		foreach (Button button in buttons) {
			button.interactable = false;
		}
	}

	void UnlockButtons ()
	{
		Debug.Log("xxx unlock buttons");
		Button[] buttons = GetComponentsInChildren<Button>();
		foreach (Button button in buttons) {
			button.interactable = true;
		}
	}
}
