/*
 * Builds shared UI screens in code, setting components' private serialized fields by name through
 * Make.Set and wiring button listeners as the inspector would. Options builds one row per setting;
 * each row gets a caption, a control and a selection arrow through Item, and the rows' menu items
 * are gathered into a UiMenuData. Store builds six buttons that report their index to
 * ButtonPressed, along with text fields and hidden loader and result panels. Unlock builds hidden
 * result screens whose Close buttons run CloseCurrentScreen before the caller's action. Each field
 * name string must match a field on the component or one of its base classes, or Make.Set throws
 * MissingFieldException.
 */
using UI.InteractionsComponent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Screens that the menu and the in-game canvas both hold: options, lives store and the unlock
/// popup.
/// </summary>
internal static class SharedScreens
{
    /// <summary>The options screen, hidden until a menu opens it.</summary>
    internal static OptionsScreen Options(Transform parent, AudioClip selectionClip, AudioClip confirmClip)
    {
        var root = Make.Ui("OptionsScreen", parent);
        var options = root.AddComponent<OptionsScreen>();
        Make.Label("OptionsTitle", root.transform, "Options");

        // Setting rows go under OptionsItems, while the standalone and mobile button groups are
        // its siblings under the screen root.
        var items = Make.Ui("OptionsItems", root.transform).transform;

        Slider music = VolumeSlider("MusicVolume", items, "Music");
        // The handler and slider share one object, but the UiMenuItem goes on the slider's parent,
        // the row made by VolumeSlider, so the arrow marks the whole row.
        Make.Set(music.gameObject.AddComponent<MusicVolumeSliderHandler>(), "mainSlider", music);
        UiMenuItem musicItem = Item(music.transform.parent.gameObject);
        musicItem.Slider = music;

        Slider sfx = VolumeSlider("SFXVolume", items, "Effects");
        Make.Set(sfx.gameObject.AddComponent<SFXVolumeSliderHandler>(), "mainSlider", sfx);
        UiMenuItem sfxItem = Item(sfx.transform.parent.gameObject);
        sfxItem.Slider = sfx;

        Toggle vsync = ToggleBox("Vsync", items, "V-Sync");
        var vsyncHandler = vsync.gameObject.AddComponent<VsyncToggleHandler>();
        vsyncHandler.Toggle = vsync;
        Make.Set(vsyncHandler, "onImage", Make.Sprite());
        Make.Set(vsyncHandler, "offImage", Make.Sprite());
        UiMenuItem vsyncItem = Item(vsync.transform.parent.gameObject);
        vsyncItem.Toggle = vsync;

        Toggle vibration = ToggleBox("Vibration", items, "Vibration");
        var vibrationHandler = vibration.gameObject.AddComponent<VibrationToggleHandler>();
        Make.Set(vibrationHandler, "onImage", Make.Sprite());
        Make.Set(vibrationHandler, "offImage", Make.Sprite());
        UiMenuItem vibrationItem = Item(vibration.transform.parent.gameObject);
        vibrationItem.Toggle = vibration;

        Toggle thumb = ToggleBox("ThumbControl", items, "Thumb control");
        var thumbHandler = thumb.gameObject.AddComponent<ThumbControlToggleHandler>();
        thumbHandler.Toggle = thumb;
        Make.Set(thumbHandler, "onImage", Make.Sprite());
        Make.Set(thumbHandler, "offImage", Make.Sprite());
        UiMenuItem thumbItem = Item(thumb.transform.parent.gameObject);
        thumbItem.Toggle = thumb;

        var languageRow = Make.Ui("LanguageItem", items);
        Make.Label("LanguageCaption", languageRow.transform, "Language");
        var language = Make.Ui("Language", languageRow.transform);
        // The carousel's value label is a child of the Language object, while the left and right
        // buttons are siblings of it in the row and call the carousel directly.
        var carousel = language.AddComponent<OneItemCarousel>();
        Make.Set(carousel, "valueText", Make.Label("LanguageValue", language.transform, ""));
        language.AddComponent<LanguageOneItemCarouselHandler>().OneItemCarousel = carousel;
        Make.Btn("LanguageLeft", languageRow.transform, "<", carousel.SelectLeft);
        Make.Btn("LanguageRight", languageRow.transform, ">", carousel.SelectRight);
        UiMenuItem languageItem = Item(languageRow);
        languageItem.Carousel = carousel;

        var standalone = Make.Ui("OptionsStandalone", root.transform);
        // Back and Close both hide the screen the same way. Only Close becomes a menu item, and it
        // also serves as the cancel item below.
        Make.Btn("OptionsBack", standalone.transform, "Back", () => options.ToggleOptionsMenuVisibility(false));

        var mobile = Make.Ui("OptionsMobile", root.transform);
        Button close = Make.Btn("OptionsClose", mobile.transform, "Close", () => options.ToggleOptionsMenuVisibility(false));
        UiMenuItem closeItem = Item(close.gameObject);
        closeItem.Button = close;

        // The screen receives both button groups, and this code leaves both active.
        Make.Set(options, "_standaloneBtns", standalone);
        Make.Set(options, "_mobileBtns", mobile);
        // Make.Struct boxes a default UiMenuData and sets each name/value pair by reflection.
        // MenuItems lists the rows in the order they were created, with closeItem both last and
        // the cancel item.
        Make.Set(options, "_menuData", Make.Struct<UiMenuData>(
            "MenuItems", new[] { musicItem, sfxItem, vsyncItem, vibrationItem, thumbItem, languageItem, closeItem },
            "CancelMenuItem", closeItem,
            "menuSelectionClip", selectionClip,
            "menuConfirmClip", confirmClip));

        // Deactivated only after every field is set, so the whole screen and its children stay
        // hidden until a menu activates it.
        root.SetActive(false);
        return options;
    }

    /// <summary>A menu item: the UiMenuItem on the row, with the arrow that marks the selection.</summary>
    internal static UiMenuItem Item(GameObject row)
    {
        // The arrow is a child of the row named after it. For example, the row "MusicVolumeItem"
        // gets "MusicVolumeItemArrow", and ArrowRefPos points at its RectTransform.
        var arrow = Make.Ui(row.name + "Arrow", row.transform);
        arrow.AddComponent<Image>();
        // Item leaves Slider, Toggle, Carousel and Button unset; each caller assigns the one that
        // matches its row.
        var item = row.AddComponent<UiMenuItem>();
        item.ArrowRefPos = Make.Rect(arrow);
        return item;
    }

    private static Slider VolumeSlider(string name, Transform parent, string caption)
    {
        // Caption and slider are siblings inside this row, and Options relies on
        // slider.transform.parent being the row.
        var row = Make.Ui(name + "Item", parent);
        Make.Label(name + "Caption", row.transform, caption);
        var slider = Make.Ui(name, row.transform).AddComponent<Slider>();
        slider.minValue = 0f;
        slider.maxValue = 1f;
        return slider;
    }

    private static Toggle ToggleBox(string name, Transform parent, string caption)
    {
        var row = Make.Ui(name + "Item", parent);
        Make.Label(name + "Caption", row.transform, caption);
        var go = Make.Ui(name, row.transform);
        var image = go.AddComponent<Image>();
        var toggle = go.AddComponent<Toggle>();
        // Assigning image makes it the Selectable's target graphic, so the toggle's visual state
        // draws on this Image.
        toggle.image = image;
        return toggle;
    }

    /// <summary>
    /// The lives store: six buttons handled by LivesStoreController.ButtonPressed, the lives and
    /// prices texts, the loader and the result screens. Active when built, so that its Awake runs
    /// (and hides it) as the scene wakes.
    /// </summary>
    internal static LivesStoreController Store(string name, Transform parent, GameObject purchaseStore, UnityEvent onLiveRecovered, params UnityAction[] onClose)
    {
        var root = Make.Ui(name, parent);
        var store = root.AddComponent<LivesStoreController>();
        Make.Label(name + "Title", root.transform, "Lives store");
        // onClose may carry several listeners; Btn skips null entries.
        Make.Btn(name + "Close", root.transform, "Close", onClose);
        Text maxLives = Make.Label(name + "MaxLives", root.transform, "");
        var indicator = Make.Img(name + "LivesIndicator", root.transform, Color.white).gameObject;

        string[] buttonNames = { "BuyLives", "BuyNoAds", "BuyInfiniteLives", "BuyTemporaryInfiniteLives", "WatchVideo", "RestorePurchases" };
        string[] labels = { "Buy lives", "Remove ads", "Infinite lives", "Infinite lives for a while", "Watch a video", "Restore purchases" };
        // One lives and one price text for each store item of the settings.
        const int itemCount = 4;
        var buttons = new Button[buttonNames.Length];
        var lives = new Text[itemCount];
        var prices = new Text[itemCount];
        Text videoReward = null;
        // The first four buttons (BuyLives through BuyTemporaryInfiniteLives) get a lives and a
        // price label. WatchVideo, at index 4, gets a reward label instead, and RestorePurchases,
        // at index 5, gets neither.
        for (int i = 0; i < buttonNames.Length; i++)
        {
            // A per-iteration copy is captured so each button passes its own index. Capturing i
            // directly would make every button pass 6, the loop's final value.
            int index = i;
            // Only a store named "StoreScreen" keeps plain button names; any other name gets a
            // "Popup" prefix, for example "PopupBuyLives".
            string buttonName = name == "StoreScreen" ? buttonNames[i] : "Popup" + buttonNames[i];
            buttons[i] = Make.Btn(buttonName, root.transform, labels[i], () => store.ButtonPressed(index));
            if (i < itemCount)
            {
                lives[i] = Make.Label(buttonName + "Lives", buttons[i].transform, "");
                prices[i] = Make.Label(buttonName + "Price", buttons[i].transform, "");
            }
            if (i == 4)
            {
                videoReward = Make.Label(buttonName + "Reward", buttons[i].transform, "");
            }
        }

        // The loader and both result panels start inactive. The success and failure panels hide
        // themselves again through their own OK buttons.
        var loader = Make.Inactive(Make.Ui(name + "PurchaseLoader", root.transform));
        Make.Label(name + "PurchaseLoaderText", loader.transform, "Waiting for the store...");
        var restored = Make.Inactive(Make.Ui(name + "RestoreSuccess", root.transform));
        Make.Label(name + "RestoreSuccessText", restored.transform, "Purchases restored");
        Make.Btn(name + "RestoreSuccessOk", restored.transform, "OK", () => restored.SetActive(false));
        var failed = Make.Inactive(Make.Ui(name + "StoreFail", root.transform));
        Text error = Make.Label(name + "StoreFailText", failed.transform, "");
        Make.Btn(name + "StoreFailOk", failed.transform, "OK", () => failed.SetActive(false));

        // These strings must match LivesStoreController's field names exactly, private ones
        // included.
        Make.Set(store, "onLiveRecovered", onLiveRecovered);
        Make.Set(store, "storeButtons", buttons);
        Make.Set(store, "storeLives", lives);
        Make.Set(store, "storePrices", prices);
        Make.Set(store, "videoRewardText", videoReward);
        Make.Set(store, "maxLivesText", maxLives);
        Make.Set(store, "purchaseLoader", loader);
        Make.Set(store, "restoreSuccess", restored);
        Make.Set(store, "storeProcessFail", failed);
        Make.Set(store, "errorText", error);
        Make.Set(store, "purchaseStoreGameObject", purchaseStore);
        Make.Set(store, "livesIndicator", indicator);
        // videoBtn is the same Button object as storeButtons[4], the WatchVideo button.
        Make.Set(store, "videoBtn", buttons[4]);
        return store;
    }

    /// <summary>
    /// The unlock-full-game popup: its result screens stay hidden until the popup is initialised
    /// and opens one of them (the popup itself is active, as its coroutines need).
    /// </summary>
    internal static UnlockUIManager Unlock(Transform parent, UnityEvent showBlackCourtain, UnityAction onClose, UnityAction onUnlocked)
    {
        var root = Make.Ui("UnlockPopup", parent);
        var unlock = root.AddComponent<UnlockUIManager>();

        // The local function captures root and unlock. Each screen it makes starts inactive under
        // the popup, with a label and a Close button.
        GameObject Screen(string screenName, string text, UnityAction close)
        {
            var screen = Make.Inactive(Make.Ui(screenName, root.transform));
            Make.Label(screenName + "Text", screen.transform, text);
            // Listeners are added in argument order, so CloseCurrentScreen runs before the
            // caller's action; a null action is skipped.
            Make.Btn(screenName + "Close", screen.transform, "Close", unlock.CloseCurrentScreen, close);
            return screen;
        }

        // Beyond its Close button, the unlock screen also gets Buy and Restore buttons wired to
        // the manager.
        var unlockScreen = Screen("UnlockFullGame", "Unlock the full game", onClose);
        Make.Btn("UnlockBuy", unlockScreen.transform, "Buy", unlock.BuyFullGame);
        // The restore button is stored as its GameObject, not as the Button component.
        var restoreButton = Make.Btn("UnlockRestore", unlockScreen.transform, "Restore", unlock.RestorePurchases).gameObject;

        Make.Set(unlock, "unlockFullGameScreen", unlockScreen);
        Make.Set(unlock, "restorePurchaseButton", restoreButton);
        Make.Set(unlock, "internetRequiredScreen", Screen("UnlockNoInternet", "An internet connection is required", onClose));
        // Only the unlocked screen's Close runs onUnlocked; every other screen built here runs
        // onClose.
        Make.Set(unlock, "gameUnlockedScreen", Screen("UnlockDone", "Full game unlocked", onUnlocked));
        Make.Set(unlock, "restoreFailScreen", Screen("UnlockRestoreFail", "Nothing to restore", onClose));
        Make.Set(unlock, "timeOutScreen", Screen("UnlockTimeOut", "The store did not answer", onClose));
        Make.Set(unlock, "errorScreen", Screen("UnlockError", "The store reported an error", onClose));
        var loading = Make.Inactive(Make.Ui("UnlockLoading", root.transform));
        Make.Label("UnlockLoadingText", loading.transform, "Waiting for the store...");
        Make.Set(unlock, "loadingIndicator", loading);
        // The caller's black-curtain event is handed to the manager unchanged.
        Make.Set(unlock, "showBlackCourtainAction", showBlackCourtain);
        return unlock;
    }
}
