/*
 * Builds the objects that sit beside a level and wires them to each other. Build makes the camera,
 * the player and the manager object, then calls Canvas for the in-game UI. Once Canvas returns the
 * UIManager, and the PopupScreenController through its out parameter, Build hands those and its
 * other references to the GameManager. Canvas first creates every UI object under the canvas root,
 * then fills the UIManager and PopupScreenController members in one block at its end, partly by
 * direct assignment and partly through Make.Set with member names as strings. The options screen
 * and the curtain are needed before they exist, so they are reached through lambdas that read
 * their local variable only when invoked.
 */
using System.Collections.Generic;
using Com.PridadexGames.Runtime.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Common, loaded beside every level: the game manager, the interactions manager, the in-game
/// canvas with UIManager and the popups, the player and the main camera.
/// </summary>
internal static class CommonScene
{
    /// <summary>
    /// The camera and player come first because Canvas needs both, and the GameManager members are
    /// filled only after Canvas has returned the UIManager and the PopupScreenController.
    /// </summary>
    internal static void Build()
    {
        var cameraGo = Make.Go("Main Camera");
        cameraGo.tag = "MainCamera";
        var camera = cameraGo.AddComponent<Camera>();
        camera.orthographicSize = 5f;
        var cameraController = cameraGo.AddComponent<CameraController>();
        cameraGo.AddComponent<ScreenshotController>();

        var player = Make.Go("Player");
        player.tag = "Player";
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var playerBox = player.AddComponent<BoxCollider2D>();
        playerBox.size = new Vector2(0.5f, 1f);
        var playerController = player.AddComponent<PlayerController>();

        var managers = Make.Go("GameManager");
        var gameManager = managers.AddComponent<GameManager>();
        managers.AddComponent<InteractionsManager>();

        UIManager ui = Canvas(camera, playerController, out PopupScreenController popups);

        // The member names are strings, so each must match the GameManager member exactly;
        // renaming a member there means changing the string here.
        Make.Set(gameManager, "uiManager", ui);
        Make.Set(gameManager, "playerController", playerController);
        Make.Set(gameManager, "cameraController", cameraController);
        Make.Set(gameManager, "popupScreenController", popups);
        Make.Set(gameManager, "doorOpenClip", Make.Clip("door_open"));
    }

    private static UIManager Canvas(Camera camera, PlayerController player, out PopupScreenController popups)
    {
        var canvas = Make.Ui("GameCanvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<UIScaler>().camera = camera;
        var ui = canvas.AddComponent<UIManager>();
        Transform root = canvas.transform;
        // These two clips are loaded once and shared by the pause menu data, the options screen
        // and the UIManager.
        AudioClip selectionClip = Make.Clip("menu_selection");
        AudioClip acceptClip = Make.Clip("menu_accept");

        var popupsGo = Make.Ui("Popups", root);
        popups = popupsGo.AddComponent<PopupScreenController>();
        // A plain local copy of the out parameter, used as the target of the popup button actions
        // below.
        PopupScreenController popupController = popups;

        // The HUD: pause button, lives counter and the store shortcut.
        var hud = Make.Ui("Hud", root);
        // The touch pause button does what the pause key does.
        var pauseButton = Make.Btn("PauseButton", hud.transform, "Pause", () => Singleton<GameManager>.instance.PauseGame(true, true, 0f));
        var livesCounter = Make.Ui("LivesCounter", hud.transform);
        // Starts empty; at the end it is paired with the pause menu's lives label in
        // livesCountTexts, so the popup controller gets both counters.
        Text hudLives = Make.Label("HudLives", livesCounter.transform, "");
        Make.Btn("HudStore", livesCounter.transform, "Lives store", popupController.ShowStorePopup);

        // The bar starts inactive; only its goo Image and its Transform are handed to the
        // UIManager.
        var jetpackBar = Make.Inactive(Make.Ui("JetpackBar", root));
        Image jetpackGoo = Make.Img("JetpackGoo", jetpackBar.transform, Color.green);

        var letterbox = Make.Ui("Letterbox", root);
        Image letterboxTop = Make.Img("LetterboxTop", letterbox.transform, Color.black);
        Image letterboxBottom = Make.Img("LetterboxBottom", letterbox.transform, Color.black);

        var checkerboard = Make.Ui("Checkerboard", root);
        Make.Img("CheckerboardFirst", checkerboard.transform, Color.black);
        Make.Img("CheckerboardSecond", checkerboard.transform, Color.black);

        // Dialog and WarpText each get one child Text per language through LanguageTexts.
        var dialog = Make.Inactive(Make.Ui("Dialog", root));
        LanguageTexts(dialog);
        var warp = Make.Ui("WarpText", root);
        LanguageTexts(warp);

        // Power-up hints, one per power-up type, under the PupInfo object UIManager looks for.
        var pupInfo = Make.Ui("PupInfo", root);
        var hints = new List<PupHintTypeImage>();
        // One hint per PUP_TYPE value, in the order Enum.GetValues gives (sorted by underlying
        // value); for BalletSuit this makes PupHintBalletSuit with a PupHintBalletSuitText label.
        foreach (PUP_TYPE type in System.Enum.GetValues(typeof(PUP_TYPE)))
        {
            var hint = Make.Inactive(Make.Ui("PupHint" + type, pupInfo.transform));
            Make.Label("PupHint" + type + "Text", hint.transform, "New power: " + type);
            // Make.Struct takes field-name and value pairs; each hint pairs its enum value with
            // its holder, and the list becomes UIManager.pupHints.
            hints.Add(Make.Struct<PupHintTypeImage>("type", type, "image", hint));
        }

        // Both intro screens finish in ResumeGameFromIntro, while the two ending screens lead to
        // different credits methods.
        SlideScreen intro = Slides(root, "IntroSlides", new[] { "Terry wakes up in a strange place.", "He has to find his way out." }, ui.ResumeGameFromIntro);
        SlideScreen endgame = Slides(root, "EndgameSlides", new[] { "Terry made it out.", "Or did he?" }, ui.ShowEndgameCredits);
        SlideScreen terrysEnd = Slides(root, "TerrysEndSlides", new[] { "Terry wakes up from his dream." }, ui.ShowTerryEndgameCredits);
        SlideScreen terrysIntro = Slides(root, "TerrysIntroSlides", new[] { "Terry is dreaming." }, ui.ResumeGameFromIntro);

        // The pause menu: stats, the mobile buttons and the lives options.
        var pause = Make.Inactive(Make.Ui("PauseMenu", root));
        Text timer = Make.Label("PauseTime", pause.transform, "");
        Text progress = Make.Label("PauseProgress", pause.transform, "");
        Text deaths = Make.Label("PauseDeaths", pause.transform, "");
        Text dvds = Make.Label("PauseDvds", pause.transform, "");
        var standaloneButtons = Make.Ui("PauseStandaloneButtons", pause.transform);
        Button standaloneQuit = Make.Btn("StandaloneQuit", standaloneButtons.transform, "Quit", ui.OnQuitGame);
        Button standaloneGiveUp = Make.Btn("StandaloneGiveUp", standaloneButtons.transform, "Give up", ui.QuitWithoutSave);
        var mobileButtons = Make.Ui("PauseMobileButtons", pause.transform);
        // Still null here; the Options button's lambda captures the variable, not this value, and
        // reads it only when clicked, after SharedScreens.Options has assigned it further down.
        OptionsScreen options = null;
        Button resume = Make.Btn("Resume", mobileButtons.transform, "Resume", ui.ResumeGame);
        Button pauseOptions = Make.Btn("PauseOptions", mobileButtons.transform, "Options", () => options.ToggleOptionsMenuVisibility(true));
        Button mobileQuit = Make.Btn("PauseQuit", mobileButtons.transform, "Save and quit", ui.OnQuitGame);
        Button mobileGiveUp = Make.Btn("PauseGiveUp", mobileButtons.transform, "Give up", ui.QuitWithoutSave);
        Make.Btn("PauseClose", mobileButtons.transform, "Close", ui.ResumeGame);
        // Only Resume, Options and Save and quit become UiMenuItems for the pause menu data; Give
        // up and Close stay outside its item list.
        UiMenuItem resumeItem = SharedScreens.Item(resume.gameObject);
        resumeItem.Button = resume;
        UiMenuItem optionsItem = SharedScreens.Item(pauseOptions.gameObject);
        optionsItem.Button = pauseOptions;
        UiMenuItem quitItem = SharedScreens.Item(mobileQuit.gameObject);
        quitItem.Button = mobileQuit;
        var livesOptions = Make.Ui("PauseLivesOptions", pause.transform);
        Text pauseLives = Make.Label("PauseLives", livesOptions.transform, "");
        Make.Btn("PauseStore", livesOptions.transform, "Lives store", popupController.ShowStorePopup);
        // The button is made without actions because its handler is a UIScreenshot component added
        // to the button's own object, whose TakeScreenshot then becomes the listener.
        var screenshot = Make.Btn("Screenshot", pause.transform, "Screenshot");
        screenshot.onClick.AddListener(screenshot.gameObject.AddComponent<UIScreenshot>().TakeScreenshot);
        // This store-less variant starts inactive while PauseLivesOptions starts active; both are
        // handed to the popup controller.
        var livesOptionsNoStore = Make.Inactive(Make.Ui("PauseLivesOptionsNoStore", pause.transform));
        Make.Label("PauseInfiniteLives", livesOptionsNoStore.transform, "Infinite lives");

        // Built after the pause menu, whose Options button reaches it through the captured
        // variable.
        options = SharedScreens.Options(root, selectionClip, acceptClip);

        // Popups: no lives left, the lives store and the buy-game offer.
        var noLife = Make.Ui("NoLifePopup", popupsGo.transform);
        Make.Label("NoLifeTitle", noLife.transform, "No lives left");
        Text noLifeDeaths = Make.Label("NoLifeDeaths", noLife.transform, "");
        Text noLifeProgress = Make.Label("NoLifeProgress", noLife.transform, "");
        Image progressBar = Make.Img("NoLifeProgressBar", noLife.transform, Color.white);
        Make.Btn("NoLifeStore", noLife.transform, "Lives store", popupController.ShowStorePopup);
        // The Quit button passes two actions: hiding the no-lives popup and quitting through the
        // UIManager.
        Make.Btn("NoLifeQuit", noLife.transform, "Quit", popupController.HideNoLife, ui.OnQuitGame);
        // Hidden only after its children exist, the same start state the other screens get from
        // Make.Inactive.
        noLife.SetActive(false);
        // The store is built under the popups object with the controller's HideScreens and
        // ResumeGame actions; only its GameObject is kept, as storePopUp.
        LivesStoreController store = SharedScreens.Store("StorePopup", popupsGo.transform, popupsGo, new UnityEvent(), popupController.HideScreens, popupController.ResumeGame);
        var buyGame = Make.Inactive(Make.Ui("BuyGamePopup", popupsGo.transform));
        Make.Label("BuyGameText", buyGame.transform, "Get the full game");
        Make.Btn("BuyGameClose", buyGame.transform, "Close", popupController.CloseGameOfferPopup);

        var demo = Make.Inactive(Make.Ui("DemoScreen", root));
        Make.Img("DemoBlack", demo.transform, Color.black);
        Make.Img("DemoLogo", demo.transform, Color.white);
        LanguageTexts(Make.Ui("DemoCredits", demo.transform));

        var dvdsCollected = Make.Inactive(Make.Ui("DvdsCollected", root));
        LanguageTexts(Make.Ui("DvdsCollectedTexts", dvdsCollected.transform));

        var saveIndicator = Make.Ui("SaveIndicator", root);
        Make.Label("SaveIndicatorText", saveIndicator.transform, "Saving...");

        // The RatePopup component sits on the popup object itself, so its two buttons call that
        // component; the popup is hidden once built.
        var rate = Make.Ui("RatePopup", root);
        var ratePopup = rate.AddComponent<RatePopup>();
        Make.Label("RateText", rate.transform, "Enjoying the game? Rate it!");
        Make.Btn("Rate", rate.transform, "Rate", ratePopup.RateGame);
        Make.Btn("RateClose", rate.transform, "Not now", ratePopup.ClosePopUp);
        rate.SetActive(false);

        // Make.Img yields an Image and Make.Inactive works on GameObjects, so each logo goes to
        // its object, is switched off and is fetched back as an Image.
        Image necroLogo = Make.Inactive(Make.Img("NecroLogo", root, Color.white).gameObject).GetComponent<Image>();
        Image terrysLogo = Make.Inactive(Make.Img("TerrysLogo", root, Color.white).gameObject).GetComponent<Image>();
        Image whiteCourtain = Make.Inactive(Make.Img("WhiteCourtain", root, Color.white).gameObject).GetComponent<Image>();

        // Null when the lambda is made and assigned only after the unlock popup, so the event must
        // not fire before the canvas is finished.
        Image curtain = null;
        var showCurtain = new UnityEvent();
        showCurtain.AddListener(() => curtain.gameObject.SetActive(true));
        // Here the unlock popup's two actions return to the main menu, or hide the popup and carry
        // on with the game.
        UnlockUIManager unlock = SharedScreens.Unlock(root, showCurtain, ui.LoadMainMenu, ui.HideUnlockScreenAndContinueGame);

        // Last, so it is drawn over everything else.
        curtain = Make.Img("GameCourtain", root, Color.black);

        // From here every built object is handed over; the Make.Set strings must match the
        // UIManager and PopupScreenController member names exactly.
        ui.dialogBG = dialog;
        Make.Set(ui, "warpTextHolder", warp);
        ui.jetpackGoo = jetpackGoo;
        ui.jetpackBar = jetpackBar.transform;
        ui.playerController = player;
        ui.letterboxTop = letterboxTop;
        ui.letterboxBottom = letterboxBottom;
        Make.Set(ui, "checkerboardParent", checkerboard);
        ui.blackCourtain = curtain;
        ui.whiteCourtain = whiteCourtain;
        ui.necroLogo = necroLogo;
        ui.terrysLogo = terrysLogo;
        ui.saveIndicator = saveIndicator;
        ui.pupHints = hints.ToArray();
        ui.ratePopUp = rate;
        Make.Set(ui, "introSlideScreen", intro);
        Make.Set(ui, "endgameSlideScreen", endgame);
        Make.Set(ui, "terrysEndgameSlideScreen", terrysEnd);
        Make.Set(ui, "terrysIntroSlideScreen", terrysIntro);
        ui.pauseMenu = pause;
        // Resume is both the first menu item and the CancelMenuItem.
        Make.Set(ui, "_pauseMenuData", Make.Struct<UiMenuData>(
            "MenuItems", new[] { resumeItem, optionsItem, quitItem },
            "CancelMenuItem", resumeItem,
            "menuSelectionClip", selectionClip,
            "menuConfirmClip", acceptClip));
        Make.Set(ui, "ingamePauseBtn", pauseButton.gameObject);
        Make.Set(ui, "standalonePauseMenuBtns", standaloneButtons);
        Make.Set(ui, "standaloneQuitBtn", standaloneQuit);
        Make.Set(ui, "standaloneGiveUpBtn", standaloneGiveUp);
        Make.Set(ui, "mobilePauseMenuBtns", mobileButtons);
        Make.Set(ui, "mobileQuitBtn", mobileQuit);
        Make.Set(ui, "mobileGiveUpBtn", mobileGiveUp);
        Make.Set(ui, "optionsScreen", options);
        Make.Set(ui, "unlockFullGamePopup", unlock);
        ui.demoScreen = demo;
        ui.dvdsCollected = dvdsCollected;
        Make.Set(ui, "progress", progress);
        Make.Set(ui, "timer", timer);
        Make.Set(ui, "dvds", dvds);
        Make.Set(ui, "deaths", deaths);
        Make.Set(ui, "menuSelectionClip", selectionClip);
        Make.Set(ui, "acceptMenuClip", acceptClip);

        // Both lives labels go in one array, the HUD one first and the pause menu one second.
        Make.Set(popups, "livesCountTexts", new[] { hudLives, pauseLives });
        Make.Set(popups, "noLifePopUp", noLife);
        Make.Set(popups, "storePopUp", store.gameObject);
        Make.Set(popups, "buyGamePopUp", buyGame);
        Make.Set(popups, "deaths", noLifeDeaths);
        Make.Set(popups, "progress", noLifeProgress);
        Make.Set(popups, "progressBar", progressBar);
        Make.Set(popups, "livesCounter", livesCounter);
        Make.Set(popups, "livesPauseScreenOptions", livesOptions);
        Make.Set(popups, "livesPauseScreenOptionsNoStore", livesOptionsNoStore);
        // The UIManager is returned, and the PopupScreenController leaves through the out
        // parameter.
        return ui;
    }

    /// <summary>
    /// A text shown in the current language: one Text child per language of the localization file,
    /// named after it.
    /// </summary>
    private static void LanguageTexts(GameObject holder)
    {
        // The setup component is added first, then one empty label per language, named "English"
        // and "Español".
        holder.AddComponent<HUDTextLanguageSetup>();
        foreach (string language in new[] { "English", "Español" })
        {
            Make.Label(language, holder.transform, "");
        }
    }

    /// <summary>
    /// A slide screen: the slides are hidden until the screen is shown, and the event wired to what
    /// follows the last one.
    /// </summary>
    private static SlideScreen Slides(Transform parent, string name, string[] texts, UnityAction onFinished)
    {
        // For "IntroSlides" with two texts this makes IntroSlides1 with IntroSlides1Text and
        // IntroSlides2 with IntroSlides2Text, each slide inactive; an empty array gives no slides
        // but still a holder.
        var holder = Make.Ui(name, parent);
        var slides = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            slides[i] = Make.Inactive(Make.Ui(name + (i + 1), holder.transform));
            Make.Label(name + (i + 1) + "Text", slides[i].transform, texts[i]);
        }
        // The holder is hidden too, so nothing shows until the screen is started.
        holder.SetActive(false);
        // Each screen gets its own UnityEvent, so the four screens share no listeners.
        var finished = new UnityEvent();
        finished.AddListener(onFinished);
        // currSlide starts at 0, the first slide.
        return Make.Struct<SlideScreen>("slidesParent", holder, "slides", slides, "OnSlidesFinished", finished, "currSlide", 0);
    }
}
