/*
 * Builds the main menu scene. It makes sure an application object exists, builds the menu canvas
 * and its screens under one root, and at the end hands them to MainMenuUiManager, mostly through
 * Make.Set with member names as strings. Buttons whose target is built later get their action
 * afterwards, as the unlock entries do, or reach it through a lambda over a local assigned later,
 * as with the store and the curtain. MenuItem and Cursor give each menu button a hidden Cursor
 * image child.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// MainMenu: the application object (made from its prefab when the game has none yet), the menu
/// canvas with MainMenuUiManager's mobile layout, the confirmation dialog, the lives texts and
/// clock, the options screen, the lives store, the unlock popup and the curtain.
/// </summary>
internal static class MenuScene
{
    internal static void Build()
    {
        // Get builds the prefab only on its first call, so this scene and the level scripts refer
        // to the same GameObject.
        GameObject appPrefab = AppPrefab.Get();
        // The menu expects the application object to be there when it wakes; it survives scene
        // loads, so only the first menu holds a new one.
        if (Object.FindObjectOfType<ApplicationManager>() == null)
        {
            // Instantiate makes a copy, so the live application object and the prefab asset given
            // to MainMenuScript are different objects.
            Object.Instantiate(appPrefab);
        }

        AudioClip selectionClip = Make.Clip("menu_selection");
        AudioClip confirmClip = Make.Clip("menu_confirm");
        AudioClip acceptClip = Make.Clip("menu_accept");

        var canvas = Make.Ui("MenuCanvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        var menu = canvas.AddComponent<MainMenuUiManager>();
        // The script gets the prefab asset itself, not the copy made above.
        canvas.AddComponent<MainMenuScript>().appManager = appPrefab;
        Transform root = canvas.transform;

        menu.necroLogo = Make.Img("MenuLogo", root, Color.white).transform;

        var standalone = Make.Ui("StandaloneLayout", root);
        // The standalone Bonus button calls menu.Bonus directly; the standalone Unlock button gets
        // no action yet, because the popup it opens is built further down.
        var bonusStandalone = Make.Btn("BonusStandalone", standalone.transform, "Terry's Dream", menu.Bonus).gameObject;
        var unlockStandalone = Make.Btn("UnlockStandalone", standalone.transform, "Unlock full game").gameObject;

        var mobile = Make.Ui("MobileLayout", root);
        // Each mobile entry gets a hidden Cursor child, and the six objects go to menuItemsMobile
        // in this order at the end.
        var continueItem = MenuItem("Continue", mobile.transform, "Continue", menu.Continue);
        var newGameItem = MenuItem("NewGame", mobile.transform, "New Game", menu.CheckNewGameConfirmation);
        var bonusItem = MenuItem("Bonus", mobile.transform, "Terry's Dream", menu.Bonus);
        var unlockItem = MenuItem("Unlock", mobile.transform, "Unlock full game");
        var optionsItem = MenuItem("Options", mobile.transform, "Options", menu.OpenOptionsScreen);
        var quitItem = MenuItem("Quit", mobile.transform, "Quit", menu.Quit);

        var lives = Make.Ui("Lives", root);
        // What the scene shows until the game sets them (it does not while there is no save): the
        // initial lives of the settings, and no clock.
        Text livesX = Make.Label("LivesX", lives.transform, "x 5");
        Text livesCount = Make.Label("LivesCount", lives.transform, "5");
        Text clockText = Make.Label("LivesClock", lives.transform, "");
        // The clock label starts disabled, and LivesSystemClock sits on the label's own object.
        clockText.enabled = false;
        var clock = clockText.gameObject.AddComponent<LivesSystemClock>();

        var side = Make.Ui("SideButtons", root);
        var signed = Make.Ui("SignedButtons", root);
        Make.Btn("Leaderboard", signed.transform, "Leaderboard", menu.OpenLeaderboard);
        var notSigned = Make.Ui("NotSignedButtons", root);
        Make.Btn("SignIn", notSigned.transform, "Sign in", menu.OpenLogin);

        var arrow = Make.Img("MenuArrow", root, Color.white);

        var dialog = Make.Ui("ConfirmationDialog", root);
        Make.Label("ConfirmationText", dialog.transform, "Start a new game? The saved game will be lost.");
        var confirmationStandalone = Make.Ui("ConfirmationStandalone", dialog.transform);
        var confirmationMobile = Make.Ui("ConfirmationMobile", dialog.transform);
        Button yes = Make.Btn("ConfirmNewGame", confirmationMobile.transform, "Yes", menu.NewGame);
        // No plays the cancel clip and hides the dialog; Yes starts the new game.
        Button no = Make.Btn("CancelNewGame", confirmationMobile.transform, "No", menu.PlayCancelClip, () => dialog.SetActive(false));
        // Only these two cursors are kept, for confirmationCursorList; MenuItem does not return
        // the cursors it makes.
        Transform yesCursor = Cursor(yes.gameObject);
        Transform noCursor = Cursor(no.gameObject);
        // Hidden after its buttons and cursors exist.
        dialog.SetActive(false);

        // The menu passes its confirm clip here, where the in-game options screen gets the accept
        // clip.
        OptionsScreen options = SharedScreens.Options(root, selectionClip, confirmClip);

        // Declared first so the close lambda can name it; the lambda reads it only when invoked,
        // after the assignment has finished.
        LivesStoreController store = null;
        store = SharedScreens.Store("StoreScreen", root, canvas, new UnityEvent(), () => store.gameObject.SetActive(false));
        // The side Store button plays the accept sound, then shows the store.
        Make.Btn("Store", side.transform, "Lives store", menu.PlayAcceptSFX, () => store.gameObject.SetActive(true));

        Image curtain = null;
        var showCurtain = new UnityEvent();
        showCurtain.AddListener(() => curtain.gameObject.SetActive(true));
        // Unlike in the in-game scene, the two follow-up actions are null here.
        UnlockUIManager unlock = SharedScreens.Unlock(root, showCurtain, null, null);
        // Now that the popup exists, both unlock entries open it through Initialize.
        unlockItem.GetComponent<Button>().onClick.AddListener(unlock.Initialize);
        unlockStandalone.GetComponent<Button>().onClick.AddListener(unlock.Initialize);

        // Last, so it is drawn over everything else.
        curtain = Make.Img("BlackCourtain", root, Color.black);

        // The member names are strings and must match MainMenuUiManager's members exactly.
        Make.Set(menu, "standaloneVerticalLayout", standalone);
        Make.Set(menu, "bonusItemStandalone", bonusStandalone);
        Make.Set(menu, "mobileVerticalLayout", mobile);
        Make.Set(menu, "bonusItemMobile", bonusItem);
        Make.Set(menu, "menuItemsMobile", new[] { continueItem, newGameItem, bonusItem, unlockItem, optionsItem, quitItem });
        menu.confirmationDialog = dialog;
        menu.confirmationStandalone = confirmationStandalone;
        menu.confirmationMobile = confirmationMobile;
        menu.blackCourtain = curtain;
        menu.arrow = arrow.transform;
        Make.Set(menu, "mainIntroClip", Make.Clip("main_intro"));
        Make.Set(menu, "menuSelectionClip", selectionClip);
        Make.Set(menu, "menuConfirmClip", confirmClip);
        Make.Set(menu, "menuAcceptClip", acceptClip);
        Make.Set(menu, "unlockItem", unlockItem);
        Make.Set(menu, "unlockItemStandalone", unlockStandalone);
        Make.Set(menu, "sideButtons", side);
        Make.Set(menu, "signedBottonButtons", signed);
        Make.Set(menu, "notSignedBottonButtons", notSigned);
        Make.Set(menu, "optionScreen", options);
        Make.Set(menu, "confirmationCursorList", new[] { yesCursor, noCursor });
        Make.Set(menu, "livesCounterText", new[] { livesX, livesCount });
        Make.Set(menu, "livesClock", clock);
    }

    /// <summary>A menu button with its "Cursor" child.</summary>
    private static GameObject MenuItem(string name, Transform parent, string label, params UnityAction[] onClick)
    {
        Button button = Make.Btn(name, parent, label, onClick);
        Cursor(button.gameObject);
        return button.gameObject;
    }

    /// <summary>
    /// The cursor image starts inactive; its Transform is returned for the callers that keep it.
    /// </summary>
    private static Transform Cursor(GameObject item)
    {
        var cursor = Make.Img("Cursor", item.transform, Color.white);
        cursor.gameObject.SetActive(false);
        return cursor.transform;
    }
}
