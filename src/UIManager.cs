/*
 * Runs the in-game UI. A black full-screen curtain image is faded with DOTween (ignoring time
 * scale) to cover level changes, respawns and slide changes. Slide sequences work like this: a
 * Show method picks a SlideScreen, InitFirstSlide fades the first slide in, and then player input
 * in Update or a 6-second MEC timer calls NextSlide until OnSlidesFinished fires. The shared flags
 * isShowingSlides, canGoNextSlide and waitBeforeNextSlide decide whether a press advances a slide
 * or the pause menu handles it. The class also drives the pause menu and its stats, letterbox
 * bars, power-up hints, dialog and warp text, the jetpack bar, logos and the demo or unlock
 * screens, and it follows player, level and store events between OnEnable and OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cat.LogSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cat.PlataformUtils;
using I2.Loc;
using Com.PridadexGames.Runtime.Unity;
using MovementEffects;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Parent of the dialog text. ShowDialog fills it and turns it on, and HideDialog turns it off.
    /// </summary>
    [Header("Dialog")] public GameObject dialogBG;

    [Header("Dialog")] [SerializeField] private GameObject warpTextHolder;

    /// <summary>
    /// Its fillAmount is the jetpack time left as a fraction of the player's jetpack duration,
    /// clamped to 0..1.
    /// </summary>
    [Header("Jetpack")] public Image jetpackGoo;

    /// <summary>
    /// Moved every UpdateJetpackBar call so that it stays just above the player on screen.
    /// </summary>
    public Transform jetpackBar;

    public PlayerController playerController;

    [Header("Letterbox")] public Image letterboxTop;

    public Image letterboxBottom;

    /// <summary>
    /// The parent of letterboxBottom, found in Awake, so both bars are shown and hidden as one
    /// group.
    /// </summary>
    private GameObject letterboxParent;

    /// <summary>
    /// SetCheckerboard resizes its first two children to fill the screen area outside the camera
    /// viewport, and destroys it when the camera fills the screen.
    /// </summary>
    [Header("Checkerboard")] [SerializeField]
    private GameObject checkerboardParent;

    /// <summary>
    /// Full-screen image whose colour is tweened between clear and black. It is turned off only
    /// when a hide tween completes.
    /// </summary>
    [Header("Misc")] public Image blackCourtain;

    public Image whiteCourtain;

    public Image necroLogo;

    public Image terrysLogo;
    
    public GameObject saveIndicator;

    /// <summary>
    /// Turned into _pupHintsDictionary in Awake; if two entries share a type, the later one wins.
    /// </summary>
    [Header("Pups")] public PupHintTypeImage[] pupHints;

    public GameObject ratePopUp;

    [Header("Intro zerada")] [SerializeField]
    private SlideScreen introSlideScreen;

    [Header("Endgame zerada")] [SerializeField]
    private SlideScreen endgameSlideScreen;

    [Header("Terrys Endgame zerada")] [SerializeField]
    private SlideScreen terrysEndgameSlideScreen;
    
    [Header("Terrys Endgame zerada")] [SerializeField]
    private SlideScreen terrysIntroSlideScreen;

    /// <summary>
    /// Set by each Show slide method before InitFirstSlide. NextSlide, WaitBeforeNextSlide,
    /// ResumeGameFromIntro and LoadTerrysDreamLevel all read it, so one of those Show methods must
    /// run first.
    /// </summary>
    private SlideScreen currentSlideScreen;

    /// <summary>
    /// Stays false for 0.25 s after ShowPause, so the press that opened the pause menu is not also
    /// read as a menu choice.
    /// </summary>
    [Header("Pause")] private bool _canHandlePauseInput = false;
    public GameObject pauseMenu;

    [SerializeField] private UiMenuData _pauseMenuData;

    /// <summary>
    /// Built in Awake from _pauseMenuData. ShowPause selects item 0, and closing the options screen
    /// selects item 1.
    /// </summary>
    private UiMenuHandler _pauseMenuHandler;

    [SerializeField]
    private GameObject ingamePauseBtn;

    [SerializeField]
    private GameObject standalonePauseMenuBtns;

    [SerializeField]
    private Button standaloneQuitBtn;

    [SerializeField]
    private Button standaloneGiveUpBtn;




    [SerializeField]
    private GameObject mobilePauseMenuBtns;

    [SerializeField]
    private Button mobileQuitBtn;

    [SerializeField]
    private Button mobileGiveUpBtn;

    [Header("OptionsScreen")] [SerializeField]
    private OptionsScreen optionsScreen;

    [Header("Unlock Full Game Popup")] [SerializeField]
    private UnlockUIManager unlockFullGamePopup;

    /// <summary>
    /// While true, Update treats any press as a slide advance and skips pause input, and OnEnable
    /// and Reset leave the pause button hidden.
    /// </summary>
    [HideInInspector] public bool isShowingSlides;
    private Dictionary<PUP_TYPE, GameObject> _pupHintsDictionary;
    /// <summary>
    /// Found in Awake as the direct child named "PupInfo"; IsShowingPUPHint reports whether it is
    /// active.
    /// </summary>
    private GameObject pupInfoParent;
    public GameObject demoScreen;
    public GameObject dvdsCollected;

    /// <summary>
    /// The Canvas on this object. Its pixelRect and scaleFactor turn viewport positions into canvas
    /// units for the jetpack bar.
    /// </summary>
    [field: HideInInspector] public Canvas canvas { get; private set; }
    
    private static readonly CatLog<UIManager> Log = new CatLog<UIManager>();
    
    [SerializeField] private Text progress;

    [SerializeField] private Text timer;
    [SerializeField] private Text dvds;
    [SerializeField] private Text deaths;
    public delegate void PupHintAction(PUP_TYPE pupType);
    
    public bool IsShowingPUPHint
    {
        get
        {
            return pupInfoParent.activeSelf;
        }
    }
    /// <summary>
    /// Raised by HidePupHint after player input is given back, with the type of hint that just
    /// closed.
    /// </summary>
    public event PupHintAction OnPupHint;

    private float lastBtnPress = 0.0f;
    /// <summary>
    /// Set true once a slide has finished fading in or the curtain is hidden, and cleared as soon
    /// as the curtain starts fading to black, so presses during a fade do nothing.
    /// </summary>
    private bool canGoNextSlide = false;
    /// <summary>
    /// True for the 10 frames after an accepted press, so repeated presses cannot queue more
    /// advances.
    /// </summary>
    private bool waitBeforeNextSlide = false;
    [SerializeField] private AudioClip menuSelectionClip;
    [SerializeField] private AudioClip acceptMenuClip;

    /// <summary>
    /// Builds lookups and hides overlays before OnEnable runs, because OnEnable and Reset use the
    /// pause handler, the buttons and the curtain.
    /// </summary>
    private void Awake()
    {
        _pauseMenuHandler = new UiMenuHandler(_pauseMenuData);
        optionsScreen.ListenOnClose += OnOptionsScreenClosed;

        _pupHintsDictionary = new Dictionary<PUP_TYPE, GameObject>();
        foreach (var pupHint in pupHints)
        {
            _pupHintsDictionary[pupHint.type] = pupHint.image;
        }

        // Transform.Find with a plain name looks only at direct children; if "PupInfo" is missing,
        // this line throws.
        pupInfoParent = transform.Find("PupInfo").gameObject;
        pupInfoParent.SetActive(false);

        canGoNextSlide = false;
        letterboxParent = letterboxBottom.transform.parent.gameObject;
        letterboxParent.SetActive(false);

        warpTextHolder.gameObject.SetActive(false);
        canvas = GetComponent<Canvas>();

        // Reads the GameManager camera rect, so the GameManager and its camera must already exist
        // when Awake runs.
        SetCheckerboard();

        // The mobile pause buttons are shown and the standalone ones hidden, whatever the
        // platform.
        standalonePauseMenuBtns.SetActive(false);
        mobilePauseMenuBtns.SetActive(true);
        mobilePauseButtons = mobilePauseMenuBtns.GetComponentsInChildren<Button>();
    }


    /// <summary>
    /// Each handler added here must be removed in OnDisable, because static events keep this object
    /// referenced.
    /// </summary>
    private void OnEnable()
    {
        PlayerController.OnPlayerDies += OnPlayerDies;
        PlayerController.OnPlayerRespawn += OnPlayerRespawn;
        LevelManager.OnWillChangeLevel += LevelTransitionBlack;

        IAPPurchaser.OnCloseStorePopup += LoadMainMenu;
        IAPPurchaser.OnAcquireFullGame += HideUnlockScreenAndContinueGame;
        IAPPurchaser.OnUnexpectedError += LoadMainMenu;

        saveIndicator.SetActive(true);
        saveIndicator.SetActive(false);
        // Only the curtain's GameObject is turned on; its colour stays whatever it was.
        blackCourtain.gameObject.SetActive(true);

        if (!isShowingSlides) {
            ingamePauseBtn.SetActive(true);
        }

        // Closes the pause and options menus without unpausing the game.
        Reset(false);
    }

    private void OnDisable()
    {
        PlayerController.OnPlayerDies -= OnPlayerDies;
        PlayerController.OnPlayerRespawn -= OnPlayerRespawn;
        LevelManager.OnWillChangeLevel -= LevelTransitionBlack;

        IAPPurchaser.OnCloseStorePopup -= LoadMainMenu;
        IAPPurchaser.OnAcquireFullGame -= HideUnlockScreenAndContinueGame;
        IAPPurchaser.OnUnexpectedError -= LoadMainMenu;

    }

    /// <summary>
    /// Slides take priority over the pause menu. Pause input is only read after the 0.25 s gate and
    /// while GameManager reports the game as paused.
    /// </summary>
    private void Update()
    {
        if (isShowingSlides) {
            if (Singleton<ApplicationManager>.instance.Input.Any.WasPressed) {
                // A press is accepted only after the current slide has fully appeared and no
                // 10-frame wait is running.
                if (canGoNextSlide && !waitBeforeNextSlide)
                {
                    Log.Warning("NextSlide pressed and valid");
                    StartCoroutine(WaitBeforeNextSlide());
                } 
            }
        }
        else if (_canHandlePauseInput)
        {
            if (Singleton<GameManager>.instance.paused)
            {
                HandlePauseMenuInput();
            }
        }
    }

    public void ShowIntroZerada()
    {
        Log.Warning("Show intro zerada called");
        ingamePauseBtn.SetActive(false);
        currentSlideScreen = introSlideScreen;
        InitFirstSlide();
    }

    /// <summary>
    /// Destroys the slide parent of the current screen, so that screen cannot be shown again after
    /// this.
    /// </summary>
    public void ResumeGameFromIntro()
    {
        Log.Warning("XXXXXXXXXXXXXXXXXXXXResumeGameFromIntro");
        currentSlideScreen.slidesParent.SetActive(false);
        isShowingSlides = false;
        Destroy(currentSlideScreen.slidesParent);
        currentSlideScreen.currSlide = 0;
        isShowingSlides = false;
        ingamePauseBtn.SetActive(true);
    }

    /// <summary>
    /// Sets the curtain to black at once, shows only slide 0, and then fades the curtain to clear
    /// over 1 s after a 0.5 s delay. Only then does ActivateNextSlide allow input and start the
    /// auto timer. The slides array must not be empty, and the other slides are expected to start
    /// inactive.
    /// </summary>
    private void InitFirstSlide()
    {
        ShowBlackCourtain(autoHide: false, time: 0f);
        currentSlideScreen.slidesParent.SetActive(true);
        currentSlideScreen.currSlide = 0;
        currentSlideScreen.slides[currentSlideScreen.currSlide].SetActive(true);
        isShowingSlides = true;
        // Sets black directly because ShowBlackCourtain with time 0 only starts a tween, and the
        // fade below must start from black.
        blackCourtain.color = Color.black;
        Log.Warning("InitFirstSlide start to clear color");
        blackCourtain.DOColor(Color.clear, 1.0f).SetEase(Ease.Linear).OnComplete(ActivateNextSlide).SetUpdate(true).SetDelay(0.5f);
        
    }

    
        
        
    /// <summary>
    /// Each step fades to black, swaps the slides behind the curtain and fades back in. For
    /// example, with 3 slides, going from slide 2 to 3 gives currSlide 3, which is more than 2, so
    /// OnSlidesFinished runs instead. The curtain is then left black for that handler to deal with.
    /// </summary>
    public void NextSlide()
    {
        currentSlideScreen.currSlide++;
        if (currentSlideScreen.currSlide > currentSlideScreen.slides.Length - 1)
        {
            FadeInBlackCourtainSlide(() => { currentSlideScreen.OnSlidesFinished.Invoke(); });
        }
        else
        {
            FadeInBlackCourtainSlide(() => {
                currentSlideScreen.slides[currentSlideScreen.currSlide - 1].SetActive(false);
                currentSlideScreen.slides[currentSlideScreen.currSlide].SetActive(true);
                blackCourtain.DOColor(Color.clear, 1.0f).SetEase(Ease.Linear).SetDelay(0.1f).OnComplete(ActivateNextSlide).SetUpdate(true);
            });
        }
    }

    /// <summary>
    /// Fades to black over 1 s, runs callback behind the curtain, then starts the slides.
    /// canGoNextSlide is set straight after InitFirstSlide, so a press can advance before the first
    /// fade-in ends.
    /// </summary>
    public void ShowEndgameZerada(Action callback)
    {
        currentSlideScreen = endgameSlideScreen;
        FadeInBlackCourtainSlide(() =>
        {
            callback();
            InitFirstSlide();
            canGoNextSlide = true;
        }, 1.0f);
    }

    public void ShowTerryEndZerada()
    {
        ingamePauseBtn.SetActive(false);
        // Stops every sound effect before the ending slides begin.
        Singleton<SoundManager>.instance.StopAllSFX();
        currentSlideScreen = terrysEndgameSlideScreen;
        InitFirstSlide();
    }
    
    public void ShowTerryIntroZerada()
    {
        ingamePauseBtn.SetActive(false);
        currentSlideScreen = terrysIntroSlideScreen;
        InitFirstSlide();
    }

    public void ShowTerryEndgameCredits()
    {
        Singleton<LevelManager>.instance.LoadTerryEndgameCredits();
    }

    public void ShowRatePopUp(bool unpause=true)
    {
    }
    


    /// <summary>
    /// Kills any running "autoslidecor" timer first, so only one auto-advance is ever pending. The
    /// next slide then comes after 6 s unless a press comes first.
    /// </summary>
    private void ActivateNextSlide()
    {
        canGoNextSlide = true;
        Timing.KillCoroutines("autoslidecor");
        Timing.RunCoroutine(AutoSlideTimer(6.0f), Segment.SlowUpdate, "autoslidecor");
    }
    
    /// <summary>
    /// DOKill(false) stops curtain tweens without completing them, so their OnComplete callbacks
    /// (such as ActivateNextSlide) do not fire. The fade always starts from clear, whatever the
    /// curtain showed before.
    /// </summary>
    public void FadeInBlackCourtainSlide(Action onComplete, float duration=0.75f)
    {
        canGoNextSlide = false;
        blackCourtain.gameObject.SetActive(true);
        blackCourtain.DOKill(false);
        blackCourtain.color = Color.clear;
        blackCourtain.DOColor(Color.black, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            onComplete();
        }).SetUpdate(true);
    }

    private IEnumerator<float> AutoSlideTimer(float timeBeforeNextSlide)
    {
        yield return Timing.WaitForSeconds(timeBeforeNextSlide);
        NextSlide();
    }

    /// <summary>
    /// Runs after an accepted press. It cancels the auto timer and blocks input for 10 frames
    /// before advancing.
    /// </summary>
    private IEnumerator<float> WaitBeforeNextSlide()
    {
        Timing.KillCoroutines("autoslidecor");
        waitBeforeNextSlide = true;
        for (int index = 0; index < 10; index++)
        {
            waitBeforeNextSlide = true;
            yield return Timing.WaitForOneFrame;
        }
        waitBeforeNextSlide = false;
        // Advances only if the slides are still visible; ResumeGameFromIntro or
        // LoadTerrysDreamLevel may have hidden them during the wait.
        if (currentSlideScreen.slidesParent.activeSelf)
        {
            NextSlide();
        }
    }

    /// <summary>
    /// Unlike FadeInBlackCourtainSlide, it does not kill running curtain tweens and it starts from
    /// the current colour.
    /// </summary>
    public void ShowBlackCourtain(bool autoHide=true, float time=0.05f, float autoHideDelay=0.0f)
    {
        blackCourtain.gameObject.SetActive(true);
        // Created paused so the OnComplete callback can be attached before the tween starts
        // playing.
        var tween = blackCourtain.DOColor(Color.black, time).SetUpdate(true).SetEase(Ease.InSine).Pause();
        if (autoHide)
        {
            // With the defaults, the curtain reaches black in 0.05 s and then fades back out over
            // 0.3 s.
            tween.OnComplete(() => { HideBlackCourtain(autoHideDelay); });
        }
        tween.Play();
    }

    /// <summary>
    /// After a 1 s fade to clear, it turns the curtain off and allows the slides to advance.
    /// </summary>
    public void HideBlackCourtainIntro()
    {
        blackCourtain.DOColor(Color.clear, 1.0f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnCompleteHideBlackCourtainIntro();
        });
    }
    private void OnCompleteHideBlackCourtainIntro()
    {
        blackCourtain.gameObject.SetActive(false);
        canGoNextSlide = true;
    }

    /// <summary>
    /// canGoNextSlide becomes true as soon as this is called, not when the 0.3 s fade ends.
    /// </summary>
    public void HideBlackCourtain(float delay=0.0f)
    {
        blackCourtain.DOKill(false);
        blackCourtain.DOColor(Color.clear, 0.3f).SetUpdate(true).SetEase(Ease.Linear).SetDelay(delay).OnComplete(() =>
        {
            blackCourtain.gameObject.SetActive(false);
        });
        canGoNextSlide = true;
    }



    private void OnPlayerDies()
    {
        // Shows the letterbox and hides it again after 1 s.
        ShowLetterbox(1f);
    }

    private void OnPlayerRespawn()
    {
        // Flashes black briefly, then fades out.
        ShowBlackCourtain(true);
    }

    /// <summary>
    /// Passes a zero duration to Timer.Countdown with HideDialog, and returns that same zero.
    /// </summary>
    public float ShowDebugDialog(string text)
    {
        var timeText = 0f;
        Timer.Countdown(timeText, HideDialog);
        return timeText;
    }

    public void ShowDialog(int index)
    {
        var szText = LocalizationJsonParser.GetLocalizedText(LocalizationManager.notesDictionary[index]);
        ShowLocalizedText(dialogBG, szText);
    }

    /// <summary>
    /// HUDTextLanguageSetup is set up for the current language first. Then the Text on the first
    /// active child is used, falling back to child 0. The parent needs at least one child with a
    /// Text. The Text is returned so callers can tween it.
    /// </summary>
    private Text ShowLocalizedText(GameObject parent, string text)
    {

        parent.GetComponent<HUDTextLanguageSetup>().Setup(Singleton<LocalizationManager>.instance.Language);
        var textComponent = parent.transform.GetChild(0).GetComponent<Text>();
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.activeSelf)
            {
                textComponent = child.GetComponent<Text>();
                break;
            }
        }

        textComponent.text = text;
        parent.SetActive(true);
        return textComponent;
    }

    public void HideDialog()
    {
        dialogBG.SetActive(false);
    }

    /// <summary>
    /// Locks player input, shows the hint with a 3 s letterbox, and undoes it all after 3 s. A type
    /// with no pupHints entry throws KeyNotFoundException.
    /// </summary>
    public void ShowPupHint(PUP_TYPE pup)
    {
        pupInfoParent.SetActive(true);
        playerController.LockInput();
        _pupHintsDictionary[pup].SetActive(true);
        ShowLetterbox(3);
        ingamePauseBtn.SetActive(false);

        Timer.Countdown(3, () => { HidePupHint(pup); });
    }

    private void HidePupHint(PUP_TYPE pup)
    {
        _pupHintsDictionary[pup].SetActive(false);
        pupInfoParent.SetActive(false);
        playerController.UnlockInput();
        ingamePauseBtn.SetActive(true);

        // Raised only after the hint is hidden and input is unlocked, so subscribers see normal
        // gameplay state.
        if (OnPupHint != null)
        {
            OnPupHint(pup);
        }
    }

    /// <summary>
    /// Disables pausing, fades to black over 0.75 s, then fades the text in over 2 s after a 2 s
    /// delay and out over 2 s. That is about 6.75 s before callback runs. The text tweens follow
    /// Time.timeScale, unlike the curtain tweens, and the curtain is left black here.
    /// </summary>
    public void ShowWarpToEntrance(Action callback)
    {
        warpTextHolder.gameObject.SetActive(true);
        string text = LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.COMIC_WARP_1.ToString().ToLower());
        Text textObj = ShowLocalizedText(warpTextHolder, text);
        ingamePauseBtn.SetActive(false);
        Singleton<GameManager>.instance.CanPause = false;
        FadeInBlackCourtainSlide(() =>
        {
            textObj.DOColor(Color.white, 2.0f).SetDelay(2.0f).OnComplete(() =>
            {
                textObj.DOColor(Color.clear, 2.0f).OnComplete(() =>
                {
                    callback();
                    warpTextHolder.gameObject.SetActive(false);
                    Singleton<GameManager>.instance.CanPause = true;
                    ingamePauseBtn.SetActive(true);
                });
            });
        }, 0.75f);
    }

    /// <summary>
    /// Waits 3 s of scaled time, then until the first frame with any press, then runs callback.
    /// </summary>
    public IEnumerator WaitForPlayerInput(Action callback)
    {
        yield return new WaitForSeconds(3.0f);
        yield return new WaitUntil(() => Singleton<ApplicationManager>.instance.Input.Any.WasPressed);
        callback();
    }


    /// <summary>
    /// Stops a second quit from starting another save while the first is still waiting.
    /// </summary>
    private bool _isQuittingHackDontUse = false;
    public void OnQuitGame()
    {
        if (_isQuittingHackDontUse) {
            return;
        }
        _isQuittingHackDontUse = true;
        
        // The menu is loaded only once the platform save/load reports it is no longer busy.
        Singleton<InteractionsManager>.instance.SaveGame(false);

        StartCoroutine(WaitSaveLoadMainMenu());
    }

    /// <summary>
    /// Hides the slides and fades the curtain out after a 1 s delay while level 7 loads;
    /// currentSlideScreen must be set.
    /// </summary>
    public void LoadTerrysDreamLevel()
    {
        HideBlackCourtain(1f);
        currentSlideScreen.slidesParent.SetActive(false);
        isShowingSlides = false;
        Singleton<LevelManager>.instance.LoadLevel(7, false);
    }

    public void QuitWithoutSave()
    {
        Singleton<LevelManager>.instance.LoadMainMenu();
    }


    private IEnumerator WaitSaveLoadMainMenu()
    {
        yield return new WaitUntil(()=>!Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy());
        Singleton<LevelManager>.instance.LoadMainMenu();
        _isQuittingHackDontUse = false;
    }

    /// <summary>
    /// Undoes ShowPause. Called with false from OnEnable and with true from ResumeGame.
    /// </summary>
    private void Reset(bool canUnpauseGame)
    {
        Cursor.visible = false;

        pauseMenu.SetActive(false);

        optionsScreen.ToggleOptionsMenuVisibility(false);

        if (canUnpauseGame)
        {
            Singleton<GameManager>.instance.UnpauseGame(true);
        }

        // Turns back on the images that ShowPause disabled, so the letterbox and curtain show
        // again during play.
        letterboxTop.enabled = true;
        letterboxBottom.enabled = true;
        blackCourtain.enabled = true;

        playerController.IgnoreNextGroundPoundAudio();

        Singleton<ApplicationManager>.instance.EnableTouchButtons();
        if (!isShowingSlides) {
            ingamePauseBtn.SetActive(true);
        }
        // Zeroes horizontal speed so no movement carries over from before the pause.
        Singleton<GameManager>.instance.PlayerController.normalizedHorizontalSpeed = 0.0f;

        //touch buttons have issues being disabled while a touch is still in a pressed state
        //(sometimes Ended events are ignored from the plugin)
        //disabled all buttons avoid this
        Button[] mobilePauseButtons = mobilePauseMenuBtns.GetComponentsInChildren<Button>();
        foreach (Button curButton in mobilePauseButtons)
        {
            if (curButton.name == "PauseClose")
                continue;
            curButton.interactable = false;
        }
        
        // Checked for null here, while ShowPause uses CharacterInput without a check.
        if(playerController.CharacterInput != null)
            playerController.CharacterInput.Enabled = true;
    }

    /// <summary>
    /// Clears input state before Reset, so the press that closed the menu is not read by gameplay.
    /// </summary>
    public void ResumeGame()
    {
        Singleton<SoundManager>.instance.PlayAndDestroy(acceptMenuClip);
        Singleton<GameManager>.instance.PlayerController.HACKjustUnlockedInput = true;
        Singleton<ApplicationManager>.instance.Input.ClearInputState();
        Reset(true);
    }

    /// <summary>
    /// Only shows the menu. Update handles menu input only while GameManager reports the game as
    /// paused.
    /// </summary>
    internal void ShowPause()
    {
        playerController.CharacterInput.Enabled = false;
        
        Cursor.visible = true;
        optionsScreen.ToggleOptionsMenuVisibility(false);
        pauseMenu.SetActive(true);

        ingamePauseBtn.SetActive(false);

        Singleton<ApplicationManager>.instance.DisableTouchButtons();

        //touch buttons have issues being re-enabled while a touch is still in a pressed state
        //(sometimes Ended events are ignored from the plugin)
        //re-enabled all buttons avoid this
        Button[] mobilePauseButtons = mobilePauseMenuBtns.GetComponentsInChildren<Button>();
        foreach (Button curButton in mobilePauseButtons)
        {
            curButton.interactable = true;
        }

        letterboxTop.enabled = false;
        letterboxBottom.enabled = false;
        blackCourtain.enabled = false;

        timer.text = Utils.FormatTime(Singleton<GameManager>.instance.playTime, LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_TIMER.ToString().ToLower()));
        // The progress label is localized, so the text reads like "<label>: 42%".
        progress.text = string.Format("{0}: {1}%", LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.CREDITS_PROGRESS.ToString().ToLower()), NecroSettings.SETTINGS.GetProgress(Singleton<GameManager>.instance.LastCheckpoint));

        deaths.text = string.Format("{0}: {1}", LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_DEATH.ToString().ToLower()), Singleton<GameManager>.instance.deathCounter);

        // The localized text is itself the format string and must hold a {0} for the DVD count.
        dvds.text = string.Format(LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_DVDS.ToString().ToLower()), Singleton<GameManager>.instance.DvdsCollected);


        // In both builds, the give-up button is hidden and the quit button is shown.
        if (!PlatformUtils.IsMobileBuild)
        {
            standaloneGiveUpBtn.gameObject.SetActive(false);
            standaloneQuitBtn.gameObject.SetActive(true);
            standaloneQuitBtn.enabled = true;
        }
        else
        {
            mobileGiveUpBtn.gameObject.SetActive(false);
            mobileQuitBtn.gameObject.SetActive(true);
            mobileQuitBtn.enabled = true;
        }


        _pauseMenuHandler.SelectMenuItem(0, false);

        _canHandlePauseInput = false;
        Timing.RunCoroutine(WaitBeforeCanHandlePauseInput(), Segment.SlowUpdate);
    }

    private IEnumerator<float> WaitBeforeCanHandlePauseInput()
    {
        yield return Timing.WaitForSeconds(0.25f);
        _canHandlePauseInput = true;
    }

    /// <summary>
    /// While the options screen is open, it gets the input and the pause menu is left alone.
    /// </summary>
    private void HandlePauseMenuInput()
    {
        if (optionsScreen.gameObject.activeInHierarchy)
        {
            return;
        }

        if (pauseMenu.activeInHierarchy)
        {
            _pauseMenuHandler.HandleInput();
        }
    }

    private void OnOptionsScreenClosed()
    {
        _pauseMenuHandler.SelectMenuItem(1, false);
    }

    /// <summary>
    /// Runs when the full game is bought. It hides the curtain and popup and moves the player 0.8
    /// units along x. Because the position is stored through a Vector2, z is set to 0.
    /// </summary>
    public void HideUnlockScreenAndContinueGame()
    {
        HideBlackCourtain();
        unlockFullGamePopup.gameObject.SetActive(false);
        Vector2 newPos = Singleton<GameManager>.instance.PlayerController._transform.position;
        newPos.x += 0.8f;
        Singleton<GameManager>.instance.PlayerController._transform.position = newPos;
        ingamePauseBtn.SetActive(true);
    }


    /// <summary>
    /// Kills any pending hide first, so a new call replaces the old timer. The bars fade from clear
    /// to black in 0.1 s. A hideTime of 0 leaves them shown until hidden some other way.
    /// </summary>
    public void ShowLetterbox(float hideTime = 0f)
    {
        MovementEffects.Timing.KillCoroutines("hide-letterbox");
        letterboxParent.SetActive(true);

        letterboxTop.DOKill(false);
        letterboxBottom.DOKill(false);

        letterboxTop.gameObject.SetActive(true);
        letterboxTop.color = Color.clear;
        letterboxTop.DOBlendableColor(Color.black, 0.1f);

        letterboxBottom.gameObject.SetActive(true);
        letterboxBottom.color = Color.clear;
        letterboxBottom.DOBlendableColor(Color.black, 0.1f);

        if (hideTime > 0f)
        {
            MovementEffects.Timing.RunCoroutine(HideLetterbox(hideTime), "hide-letterbox");
        }
    }

    /// <summary>
    /// After hideTime, both bars fade over 0.2 s. The shared parent is turned off when the bottom
    /// bar's fade completes.
    /// </summary>
    public IEnumerator<float> HideLetterbox(float hideTime)
    {
        yield return MovementEffects.Timing.WaitForSeconds(hideTime);
        letterboxTop.DOBlendableColor(Color.clear, 0.2f).OnComplete(() => { letterboxTop.gameObject.SetActive(false); });
        letterboxBottom.DOBlendableColor(Color.clear, 0.2f).OnComplete(() =>
        {
            letterboxBottom.gameObject.SetActive(false);
            letterboxParent.SetActive(false);
        });
    }

    public void DeactivateJetpackBar()
    {
        jetpackBar.gameObject.SetActive(false);
    }

    public void ActivateJetpackBar()
    {
        jetpackBar.gameObject.SetActive(true);
        UpdateJetpackBarPosition();
    }

    /// <summary>
    /// Worked example: a point at viewport (0.75, 0.5) becomes (0.25, 0) after centring. On a
    /// 1920×1080 canvas that is (480, 0); with camera rect height 1 and scaleFactor 2 it becomes
    /// (240, 0) in the parent's local space.
    /// </summary>
    private void UpdateJetpackBarPosition()
    {
        if (jetpackBar.gameObject.activeSelf)
        {
            // The point is 0.32 units above the player in the player's own space, so it follows
            // the player's rotation and scale.
            var pos = playerController.transform.TransformPoint(Vector3.up * 0.32f);
            var viewportPos = Singleton<GameManager>.instance.CameraController.Camera.WorldToViewportPoint(pos);
            viewportPos -= 0.5f * Vector3.one;
            viewportPos.z = 0.0f;
            var rect = canvas.pixelRect;
            viewportPos.x *= rect.width;
            viewportPos.y *= rect.height;

            // Dividing by 1/height is the same as multiplying y by the camera rect height.
            viewportPos.y /= 1.0f / Singleton<GameManager>.instance.CameraController.Camera.rect.height;
            jetpackBar.transform.localPosition = viewportPos / canvas.scaleFactor;
        }
    }

    public void UpdateJetpackBar(float jetpackTimer)
    {
        UpdateJetpackBarPosition();
        // For example, 0.75 s left of a 1.5 s duration gives a fill of 0.5; a negative timer gives
        // 0.
        jetpackGoo.fillAmount = Mathf.Clamp01(jetpackTimer / playerController.jetpackDuration);
    }

    /// <summary>
    /// Pans the camera, fades the logo in over 1 s, holds it for 2 s, fades it out over 1 s, then
    /// HideLogo destroys it. Each logo can therefore be shown only once.
    /// </summary>
    private void ShowLogo(Image logo)
    {
        Singleton<GameManager>.instance.CameraController.EnterCameraPanner(new Vector2(0.0f, 0.64f));
        logo.gameObject.SetActive(true);
        logo.color = Color.clear;
        logo.DOColor(Color.white, 1.0f).OnComplete(() =>
        {
            Timer.Countdown(2.0f, () => logo.DOColor(Color.clear, 1.0f).SetEase(Ease.Linear).OnComplete(() => HideLogo(logo)));
        });
    }

    internal void ShowNecroLogo()
    {
        ShowLogo(necroLogo);
    }

    internal void ShowTerrysLogo()
    {
        ShowLogo(terrysLogo);
    }

    private void HideLogo(Image logo)
    {
        Destroy(logo.gameObject);
        Singleton<GameManager>.instance.CameraController.ExitCameraPanner();
    }

    /// <summary>
    /// Ends play and locks input. Child 0 of demoScreen must be the black Image and child 2 the
    /// language-setup text holder. After 2 s, the curtain covers the switch to the unlock popup.
    /// </summary>
    internal void ShowDemoScreen()
    {
        demoScreen.SetActive(true);
        ingamePauseBtn.SetActive(false);
        Singleton<GameManager>.instance.PlayerController.LockInput();
        Singleton<GameManager>.instance.GameOver = true;
        var blackScreen = demoScreen.transform.GetChild(0).GetComponent<Image>();
        var creditsText = demoScreen.transform.GetChild(2);
        string text = LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_ENDING_THANKS.ToString().ToLower());
        creditsText.GetComponent<HUDTextLanguageSetup>().Setup(Singleton<LocalizationManager>.instance.Language);
        var textComponent = creditsText.transform.GetChild(0).GetComponent<Text>();
        foreach (Transform child in creditsText.transform)
        {
            if (child.gameObject.activeSelf)
            {
                textComponent = child.GetComponent<Text>();
                break;
            }
        }
        textComponent.text = text;
        blackScreen.color = Color.clear;
        textComponent.color = Color.clear;
        blackScreen.DOColor(Color.black, 1.0f);
        textComponent.DOColor(Color.white, 1.0f);
        StartCoroutine(WaitAndShowUnlockScreen());
    }

    private IEnumerator WaitAndShowUnlockScreen()
    {
        yield return new WaitForSeconds(2.0f);
        // The curtain is left black here; HideUnlockScreenAndContinueGame hides it.
        FadeInBlackCourtainSlide(() =>
        {
            demoScreen.SetActive(false);
            unlockFullGamePopup.Initialize();
        });
    }

    /// <summary>
    /// Also runs when the store popup is closed or the store reports an unexpected error.
    /// </summary>
    public void LoadMainMenu()
    {
        Singleton<LevelManager>.instance.LoadMainMenu();
    }

    internal void ShowDvdsCollected()
    {
        string text = LocalizationJsonParser.RetrieveLocalizedHUDText(HUDTextMap.MENU_DVDS.ToString().ToLower());
        HUDTextLanguageSetup textLanguageSetup = dvdsCollected.GetComponentInChildren<HUDTextLanguageSetup>(true);
        textLanguageSetup.Setup(Singleton<LocalizationManager>.instance.Language);
        var textComponent = textLanguageSetup.transform.GetChild(0).GetComponent<Text>();
        foreach (Transform child in textLanguageSetup.transform)
        {
            if (child.gameObject.activeSelf)
            {
                textComponent = child.GetComponent<Text>();
                break;
            }
        }
        textComponent.text = string.Format(text, Singleton<GameManager>.instance.DvdsCollected);

        dvdsCollected.SetActive(true);
        // Called by name after 3 s; the method below checks for null because the object may have
        // been destroyed in that time.
        Invoke("HideDvdsCollected", 3f);
    }

    private void HideDvdsCollected()
    {
        if (dvdsCollected != null)
            dvdsCollected.SetActive(false);
    }

    public void ShowSaveIndicator()
    {
        saveIndicator.SetActive(true);
        Timer.Countdown(1f, () =>
        {
            saveIndicator.SetActive(false);
        });
    }

    public void ShowEndgameCredits()
    {
        Singleton<LevelManager>.instance.LoadEndgameCredits();
    }
    
    /// <summary>
    /// Anchors the first two children of checkerboardParent over the area outside the camera rect.
    /// For example, with rect y = 0.1 and height 0.8, child 1 covers 0 to 0.1 and child 0 starts at
    /// 0.9. If both height and width are below 1, only the height case is handled.
    /// </summary>
    public void SetCheckerboard()
    {
        var cameraRect = Singleton<GameManager>.instance.CameraController.Camera.rect;
        if (!Mathf.Approximately(cameraRect.height, 1.0f))
        {
            var horizontalChecker = checkerboardParent.transform.GetChild(0).GetComponent<RectTransform>();
            horizontalChecker.anchorMin = new Vector2(0.0f, 1.0f - cameraRect.y);
            horizontalChecker.offsetMin = Vector2.zero;
            var horizontalCheckerTop = checkerboardParent.transform.GetChild(1).GetComponent<RectTransform>();
            horizontalCheckerTop.anchorMax = new Vector2(1.0f, cameraRect.y);
        }
        else if (!Mathf.Approximately(cameraRect.width, 1.0f))
        {
            // Pillarbox case: child 0 spans 0 to x on the left, and child 1 spans 1 − x to 1 on
            // the right.
            var verticalChecker = checkerboardParent.transform.GetChild(0).GetComponent<RectTransform>();
            verticalChecker.anchorMin = Vector2.zero;
            verticalChecker.anchorMax = new Vector2(cameraRect.x, 1.0f);
            var verticalCheckerRight = checkerboardParent.transform.GetChild(1).GetComponent<RectTransform>();
            verticalCheckerRight.anchorMin = new Vector2(1.0f - cameraRect.x, 0.0f);
            verticalCheckerRight.anchorMax = Vector2.one;
        }
        else
        {
            // The camera fills the screen, so no bars are needed.
            Destroy(checkerboardParent);
        }
    }

    /// <summary>
    /// Fades to white over 5 s, then turns off at once instead of fading back.
    /// </summary>
    public void ActivateWhiteCourtain()
    {
        whiteCourtain.gameObject.SetActive(true);
        whiteCourtain.color = Color.clear;
        whiteCourtain.DOColor(Color.white, 5.0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            whiteCourtain.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Goes black instantly and stays black; something else has to hide it after the level change.
    /// </summary>
    private void LevelTransitionBlack()
    {
        ShowBlackCourtain(autoHide: false, time: 0f);
    }


    //MOBILE PAUSE HACK
    Button[] mobilePauseButtons;
}
