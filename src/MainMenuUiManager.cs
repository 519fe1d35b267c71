/*
 * Drives the main menu: it always shows the mobile layout, hides bonus and purchase entries
 * according to unlock state, and fades the black curtain image away once save data and any Unity
 * splash screen are ready. A lives counter and clock are kept in step with the SaveData held by
 * the ApplicationManager singleton. Store and reward handlers change that SaveData, save it
 * through the PlatformManager, and then refresh the counter and the first menu item in the save
 * callback. The optionSelected flag is set when buttons are locked, and while it is set, later
 * menu actions return early.
 */
using System.Collections.Generic;
using Cat.LogSystem;
using Cat.SingletonPattern;
using Cat.PlataformUtils;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#pragma warning disable 618

public class MainMenuUiManager : MonoBehaviour, IPurchaseStore
{
	
	private static readonly CatLog<MainMenuUiManager> Log = new CatLog<MainMenuUiManager>();

    public Transform necroLogo;

    [SerializeField] private GameObject standaloneVerticalLayout;
    [SerializeField] private GameObject bonusItemStandalone;
    
    [SerializeField] private GameObject mobileVerticalLayout;
    [SerializeField] private GameObject bonusItemMobile;
    [SerializeField] private GameObject[] menuItemsMobile;
    public GameObject[] menuItems;
    
    /// <summary>
    /// Active subset of menuItems, rebuilt by ClearUnusedMenuItens; HideCursors walks it.
    /// </summary>
    private List<GameObject> menuItemsList;

    public GameObject confirmationDialog;
    public GameObject confirmationStandalone;
    public GameObject confirmationMobile;
    public Button confirmationDialogCancelButton;
    public Image blackCourtain;
    public Transform arrow;



    [SerializeField]
    private AudioClip mainIntroClip;

    [SerializeField]
    private AudioClip menuSelectionClip;

    [SerializeField]
    private AudioClip menuConfirmClip;

    [SerializeField]
    private AudioClip menuAcceptClip;

    [SerializeField]
    private GameObject unlockItem;
    
    [SerializeField]
    private GameObject unlockItemStandalone;
    
    [SerializeField]
    private GameObject resetUnlockItem;
    
    [SerializeField]
    private GameObject sideButtons;

    [SerializeField]
    private GameObject signedBottonButtons;

    [SerializeField]
    private GameObject notSignedBottonButtons;
    

    /// <summary>
    /// Set by MakeAllBtnsNonInteractable and cleared by MakeAllBtnsInteractable; while true,
    /// NewGame, Continue, Bonus, Quit and OpenOptionsScreen return at once, so one menu choice
    /// cannot fire twice.
    /// </summary>
    private bool optionSelected = false;
    private int selectedItemIndex = 0;

    private int selectedConfirmationItem = 0;
    private float lastBtnPress;
    private bool canHandleInput = false;
    /// <summary>
    /// True when there is no save or it has no current level; set through CheckIfNewGame, it
    /// decides whether CheckNewGameConfirmation starts at once or asks first.
    /// </summary>
    private bool newGame;

    [SerializeField]
    private OptionsScreen optionScreen;

    public Ease startFadeEaseType = Ease.OutSine;
    public float startFadeDuration = 4f;

    [SerializeField]
    private Transform[] confirmationCursorList;

    /// <summary>
    /// Needs at least two entries: index 0 gets the "x N" form and index 1 the bare number.
    /// </summary>
    [SerializeField]
    private Text[] livesCounterText;

    [SerializeField]
    private GameObject livesStoreScreen;

    [SerializeField]
    private LivesSystemClock livesClock;

    private Button[] mobilePauseButtons;


    private void Awake()
    {
        
        // The mobile item set always replaces whatever menuItems held, and only the mobile layout
        // and confirmation stay active, so every later index into menuItems refers to mobile
        // items.
        menuItems = menuItemsMobile;

        standaloneVerticalLayout.SetActive(false);
        mobileVerticalLayout.SetActive(true);
        confirmationStandalone.SetActive(false);
        confirmationMobile.SetActive(true);
        mobilePauseButtons = mobileVerticalLayout.GetComponentsInChildren<Button>();
        Singleton<AddsManager>.instance.ShowSplash();
        
    }

    private void OnLifeRecharged(){
        SaveData saveData = Singleton<ApplicationManager>.instance.SaveData;
        UpdateLivesText(saveData.currentLives, saveData.infiniteLives || saveData.temporaryInfiniteLives);

        // Counts as having lives when there is no save at all, more than zero lives, or either
        // infinite flag; this is the same rule _SetContinueButtonState uses.
        bool hasLives = Singleton<ApplicationManager>.instance.SaveData == null ||
            Singleton<ApplicationManager>.instance.SaveData.currentLives > 0 ||
            Singleton<ApplicationManager>.instance.SaveData.temporaryInfiniteLives ||
            Singleton<ApplicationManager>.instance.SaveData.infiniteLives;

        menuItems[0].GetComponent<Button>().interactable = hasLives;


    }

	private void Start()
	{
        Time.timeScale = 1;
        // The curtain starts opaque black, so nothing shows until StartFadeOut clears it.
        blackCourtain = GameObject.Find("BlackCourtain").GetComponent<Image>();
        blackCourtain.color = Color.black;

        // Drops the logo 0.1 units, then tweens it back up by 0.1 over 1.5 seconds; SetLoops(-1,
        // Yoyo) repeats this without end, so it bobs between y-0.1 and its scene y.
        necroLogo.position = necroLogo.position.WithY(necroLogo.transform.position.y - 0.1f);

        necroLogo.DOMoveY(necroLogo.transform.position.y + 0.1f, 1.5F).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        bonusItemMobile.SetActive(GameSettings.IsBonusUnlocked);
        bonusItemStandalone.SetActive(GameSettings.IsBonusUnlocked);
        if(GameSettings.IsGameUnlocked){
            ClearBuyButtons();
        }
        // Runs after the unlock checks, so entries just hidden are left out of menuItemsList; it
        // also runs before CheckIfNewGame, so an entry hidden there is still in the list.
        ClearUnusedMenuItens();
        Destroy(arrow.gameObject);
        arrow = null;

        Singleton<SoundManager>.instance.PlayMusicTheme(mainIntroClip);

        Log.Debug("Finished starting MainMenu. Will wait load info");

        // Sets loadInfoArrived, so the WaitInfo coroutine started next finds it already true and goes
        // on at once.
        CheckIfNewGame();

        Timing.RunCoroutine(WaitInfo());

        // Resends the stored best time when the last submit was recorded as not sent (0); both
        // keys must exist, since GetInt on a missing key returns 0 and would match.
        if (PlayerPrefs.HasKey("SentLeaderboard") && PlayerPrefs.HasKey("BestTime") 
            && PlayerPrefs.GetInt("SentLeaderboard") == 0){
            Singleton<PlatformManager>.instance.SaveLeaderboardScore(PlayerPrefs.GetInt("BestTime"));
        }
	}

    /// <summary>
    /// Shows the signed-in row or the signed-out row, never both; either reference may be unset and
    /// is then skipped.
    /// </summary>
    private void EnableBottomButtons(bool signed){
        if(signedBottonButtons != null){
            signedBottonButtons.SetActive(signed);
            
        }
        if(notSignedBottonButtons != null){
            notSignedBottonButtons.SetActive(!signed);
        }
    }

    private void CheckIfNewGame(){
        SaveData data = Singleton<ApplicationManager>.instance.SaveData;
        // Local that shadows the field; SetContinueButtonSate below copies it into the field.
        bool newGame =  data == null || data.currLevel == null;

        if(data != null){
            UpdateLivesText(data.currentLives, data.infiniteLives || data.temporaryInfiniteLives);
        }

        this.SetContinueButtonSate(newGame);
        
        loadInfoArrived = true;
    }

    private void UpdateLivesText(ushort lives, bool infiniteLives){
        if(!infiniteLives){
            this.livesCounterText[0].text = string.Format("x {0}", lives);
            this.livesCounterText[1].text = string.Format("{0}", lives);
            // The clock shows only while lives are below what GetMaxLivesWonFreely returns for the
            // collectible count, e.g. 3 lives against 5 shows it, and 5 against 5 hides it.
            livesClock.SetClockVisible(lives < NecroSettings.SETTINGS.GetMaxLivesWonFreely(Singleton<ApplicationManager>.instance.SaveData.collectibleCount));
        }else{
            // Infinite lives hide the side buttons and the clock and show dashes in place of a
            // count.
            sideButtons.SetActive(false);
            livesClock.SetClockVisible(false);
            this.livesCounterText[0].text = string.Format("x --");
            this.livesCounterText[1].text = string.Format("--");
        }

        
    }

    private bool loadInfoArrived = false;

    /// <summary>
    /// Polls each frame until CheckIfNewGame sets loadInfoArrived, then either waits for Unity's
    /// splash screen or starts the fade straight away.
    /// </summary>
    private IEnumerator<float> WaitInfo(){
        while(!loadInfoArrived){
            yield return 0;
        }

        Log.Debug("Load info arrived");

        if(PlatformUtils.UnitySplashScreenEnabled){
            Timing.RunCoroutine(WaitSplashFinish());
        }else{
            StartFadeOut(SetupCursor);
        }
    }

    private IEnumerator<float> WaitSplashFinish(){
        Log.Debug("Waiting for SplashScreen");
        // Checks once per frame; the fade starts only after the splash has finished.
        while(!SplashScreen.isFinished){
            yield return Timing.WaitForOneFrame;
        }

        Log.Debug("SplashFinished, fade out blackCourtain");

        StartFadeOut(SetupCursor);
    }
    

    public void ResetUnlock(){
        // Clears the unlock flag, hides the mobile bonus item, shows the unlock item again, and
        // re-enables the mobile buttons.
        GameSettings.IsGameUnlocked = false;
        bonusItemMobile.SetActive(false);
        unlockItem.SetActive(true);
        MakeAllBtnsInteractable();
    }

    private void FullGameAcquired(){
    }

    private void ClearBuyButtons(){
        unlockItem.SetActive(false);
        unlockItemStandalone.SetActive(false);
        ClearUnusedMenuItens();
    }

    private void ClearUnusedMenuItens(){
        // Keeps only entries whose own activeSelf is true, so an entry active itself but under an
        // inactive parent stays. RemoveAll returns the count dropped: with 5 items and 2 hidden, 3
        // remain, and the selection resets to 0 so it cannot point past the end.
        menuItemsList = new List<GameObject>(menuItems);
        var changed = menuItemsList.RemoveAll(it=> !it.gameObject.activeSelf);

        if(changed > 0){
            selectedItemIndex = 0;
        }
    }

    private void SetupCursor(){
    }

    private void HideCursors(){
        foreach(var it in menuItemsList){
            // Each entry needs a direct child named Cursor; Transform.Find returns null otherwise,
            // and this line would throw.
            it.transform.Find("Cursor").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribes each time the menu is enabled; OnDisable undoes it, for the other singletons only
    /// where they still exist.
    /// </summary>
    private void OnEnable()
    {
        
        Singleton<ApplicationManager>.instance.OnLifeRecharged += OnLifeRecharged;

        IAPPurchaser.OnAcquireFullGame += FullGameAcquired;

        Singleton<PlatformManager>.instance.MainMenuEnabled();
        // calculatedAwayTime lives on the ApplicationManager singleton, so the away-time recharge
        // runs once per that instance rather than on every enable. Because OnEnable runs before
        // Start, the recharged lives are already in place when CheckIfNewGame reads them.
        if(!Singleton<ApplicationManager>.instance.calculatedAwayTime){
            Singleton<ApplicationManager>.instance.calculatedAwayTime = true;
            Singleton<ApplicationManager>.instance.RechargeLifeDuringAwayTime();
            Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(Singleton<ApplicationManager>.instance.SaveData, null);
        }

        // Without an authenticated platform user, the login flow starts, and its callback picks
        // the bottom button row.
        if(Singleton<PlatformManager>.instance.Authenticated){
            EnableBottomButtons(true);
        }else{
            OpenLogin();
        }
    }

    private void OnDisable(){
        if(!Singleton<ApplicationManager>.IsNull()){
            Singleton<ApplicationManager>.instance.OnLifeRecharged -= OnLifeRecharged;
        }
        // The handler is static, so it is removed whether or not an IAPPurchaser singleton exists.
        IAPPurchaser.OnAcquireFullGame -= FullGameAcquired;
        if(!Singleton<PlatformManager>.IsNull()){
            Singleton<PlatformManager>.instance.MainMenuDisabled();
        }
    }

    public void CheckNewGameConfirmation()
    {
        Log.Debug("CheckNewGameConfirmation called");
        // A new game starts without confirmation; otherwise the dialog opens with the first choice
        // selected and the second cursor hidden.
        if (newGame)
        {
            NewGame();
        }
        else
        {
            confirmationCursorList[1].gameObject.SetActive(false);
            confirmationDialog.SetActive(true);
            Singleton<SoundManager>.instance.PlayAndDestroy(menuAcceptClip);
            selectedConfirmationItem = 0;
            
        }
    }

    public void PlayCancelClip(){
        Singleton<SoundManager>.instance.PlayAndDestroy(menuAcceptClip);
    }

    /// <summary>
    /// Always goes from opaque black to clear over one second; Start passes SetupCursor as the
    /// completion.
    /// </summary>
    private void StartFadeOut(System.Action onComplete)
    {
        blackCourtain.color = Color.black;
        FadeCourtain(Color.clear, 1f, Ease.InSine, onComplete);
    }

    public void FlashWhiteAndFadeToBlack(System.Action onComplete){
        // Two steps: FlashWhite holds the curtain white for 0.05 seconds, then it is set white
        // again and faded to black over one second with OutFlash easing before onComplete runs.
        Timing.RunCoroutine(FlashWhite(Color.white, 0.05F, ()=>{
            blackCourtain.color = Color.white;
            FadeCourtain(Color.black, 1f, Ease.OutFlash, onComplete);
        }));
    }

    IEnumerator<float> FlashWhite(Color color, float duration, System.Action onComplete)
    {
        if (blackCourtain == null)
        {
            blackCourtain = GameObject.Find("BlackCourtain").GetComponent<Image>();
        }
        // DOKill(false) stops any running tween on the curtain without jumping it to its end
        // value, so a fade in progress cannot overwrite the color set next.
        blackCourtain.DOKill(false);

        blackCourtain.color = color;
        yield return Timing.WaitForSeconds(duration);
        if(onComplete != null){
            onComplete();
        }
    }

    /// <summary>
    /// The curtain is looked up by name if the reference is gone; onComplete may be null and is
    /// then skipped.
    /// </summary>
    private void FadeCourtain(Color color, float duration = 0.0f, Ease easeFunction = Ease.InSine, System.Action onComplete = null)
    {
        if (blackCourtain == null)
        {
            blackCourtain = GameObject.Find("BlackCourtain").GetComponent<Image>();
        }
        blackCourtain.DOKill(false);

        blackCourtain.DOColor(color, duration).SetEase(easeFunction).OnComplete(()=>{
            if(onComplete != null){
                onComplete();
            }
        });
    }

    public void OnVideoWatched(){
        ApplicationManager appMan = Singleton<ApplicationManager>.instance;
        SaveData saveData = appMan.SaveData;
        // Without a save, a fresh SaveData is created; it becomes the ApplicationManager's save
        // only in the callback, after PlatformSaveLoad.Save reports completion.
        if(saveData == null){
            saveData = new SaveData();
        }
        // NecroSettings decides the new count from the current lives and the collectible count.
        saveData.currentLives = NecroSettings.SETTINGS.AddLives(saveData.currentLives, saveData.collectibleCount);

        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, () =>{
            Singleton<ApplicationManager>.instance.SaveData = saveData;

            this.UpdateLivesText(saveData.currentLives, saveData.infiniteLives || saveData.temporaryInfiniteLives);
            // Re-enables menuItems[0]; if SetContinueButtonSate dropped the first entry for a new
            // game, this is the entry that followed it.
            this.menuItems[0].GetComponent<Button>().interactable = true;
            
        });


    }

    public void BuyLives(int lives){
        ApplicationManager appMan = Singleton<ApplicationManager>.instance;
        SaveData saveData = appMan.SaveData;
        if(saveData == null){
            saveData = new SaveData();
        }
        // The compound add converts back to ushort and wraps in the default unchecked context,
        // e.g. 65530 lives plus 10 gives 4; a negative argument subtracts the same way.
        saveData.currentLives += (ushort)lives;

        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, () =>{
            Singleton<ApplicationManager>.instance.SaveData = saveData;

            this.UpdateLivesText(saveData.currentLives, saveData.infiniteLives || saveData.temporaryInfiniteLives);
            this.menuItems[0].GetComponent<Button>().interactable = true;
        });

        // Set right after starting the save rather than in its callback, so time runs again
        // whether or not the save has finished.
        Time.timeScale = 1;
    }

    public void RemoveAdds(int lives){
   		ApplicationManager appMan = Singleton<ApplicationManager>.instance;
        SaveData saveData = appMan.SaveData;
        if(saveData == null){
            saveData = new SaveData();
        }
        saveData.currentLives += (ushort)lives;
        // Same flow as BuyLives, and it also sets hideAdds in the saved data.
        saveData.hideAdds = true;

        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, () =>{
            Singleton<ApplicationManager>.instance.SaveData = saveData;

            this.UpdateLivesText(saveData.currentLives, saveData.infiniteLives || saveData.temporaryInfiniteLives);
            this.menuItems[0].GetComponent<Button>().interactable = true;
        });

        Time.timeScale = 1;
    }

    public void GetTemporaryInfiniteLife(){
        ApplicationManager appMan = Singleton<ApplicationManager>.instance;
        SaveData saveData = appMan.SaveData;
        if(saveData == null){
            saveData = new SaveData();
        }
        // Only the flag changes; UpdateLivesText is passed true, so the counter shows dashes and
        // the side buttons and clock hide once the save completes.
        saveData.temporaryInfiniteLives = true;
        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, () =>{
            Singleton<ApplicationManager>.instance.SaveData = saveData;

            this.UpdateLivesText(saveData.currentLives, true);
            this.menuItems[0].GetComponent<Button>().interactable = true;
        });

        Time.timeScale = 1;
    }

    public void GetInfiniteLife(){
        ApplicationManager appMan = Singleton<ApplicationManager>.instance;
        SaveData saveData = appMan.SaveData;
        if(saveData == null){
            saveData = new SaveData();
        }
        // Same flow as the temporary case, but sets the infiniteLives flag.
        saveData.infiniteLives = true;
        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, () =>{
            Singleton<ApplicationManager>.instance.SaveData = saveData;

            this.UpdateLivesText(saveData.currentLives, true);
            this.menuItems[0].GetComponent<Button>().interactable = true;
        });

        Time.timeScale = 1;
    }

    

    /// <summary>
    /// Stores the flag and sets the first entry's state; for a new game, it then drops index 0 from
    /// menuItems, e.g. [A, B, C] becomes [B, C], so later menuItems[0] lookups hit the former
    /// second entry. menuItemsList is not rebuilt here.
    /// </summary>
    public void SetContinueButtonSate(bool newGame)
    {
        this.newGame = newGame;
        _SetContinueButtonState();
        if(this.newGame){
            var itens = new GameObject[menuItems.Length - 1];
            System.Array.Copy(menuItems, 1, itens, 0, itens.Length);
            menuItems = itens;
        }
    }
    private void _SetContinueButtonState(){

        bool hasLives = Singleton<ApplicationManager>.instance.SaveData == null ||
            Singleton<ApplicationManager>.instance.SaveData.currentLives > 0 ||
            Singleton<ApplicationManager>.instance.SaveData.temporaryInfiniteLives ||
            Singleton<ApplicationManager>.instance.SaveData.infiniteLives;

        // Hidden when there is no game to continue, and clickable only with lives or an
        // infinite-lives flag.
        menuItems[0].SetActive(!newGame);
        menuItems[0].GetComponent<Button>().interactable = hasLives;
    }

    public void NewGame()
    {
        // MakeAllBtnsNonInteractable below sets optionSelected, so any later click returns here
        // until MakeAllBtnsInteractable clears it.
        if (optionSelected) { return; }
        Singleton<SoundManager>.instance.PlayAndDestroy(menuConfirmClip);
        Singleton<ApplicationManager>.instance.StartNewGame();
        MakeAllBtnsNonInteractable();
        // Hides both the standalone and mobile layouts, so no menu item stays visible after a
        // choice.
        DisableButtons();
        Singleton<SoundManager>.instance.StopMusicTheme();
    }


    public void Quit()
    {
        if (optionSelected) { return; }

        Singleton<SoundManager>.instance.PlayAndDestroy(menuAcceptClip);
        Singleton<ApplicationManager>.instance.QuitGame();
        MakeAllBtnsNonInteractable();
        DisableButtons();
    }

    public void Continue()
    {
        if (optionSelected) { return; }
        Singleton<SoundManager>.instance.PlayAndDestroy(menuConfirmClip);
        Singleton<ApplicationManager>.instance.ContinueGame();
        MakeAllBtnsNonInteractable();
        DisableButtons();
        Singleton<SoundManager>.instance.StopMusicTheme();

    }


    public void Bonus()
    {
        if (optionSelected) { return; }
        Singleton<SoundManager>.instance.PlayAndDestroy(menuConfirmClip);
        Singleton<ApplicationManager>.instance.StartTerrysDream();
        MakeAllBtnsNonInteractable();
        DisableButtons();
        Singleton<SoundManager>.instance.StopMusicTheme();
    }

    private void DisableButtons()
    {
        standaloneVerticalLayout.SetActive(false);
        mobileVerticalLayout.SetActive(false);
    }

    /// <summary>
    /// Each call shows the pointer and restarts the tagged coroutine, so the cursor hides 3 seconds
    /// after the most recent call rather than the first.
    /// </summary>
    private void HandleMouseCursorVisibility()
    {
        Cursor.visible = true;
        Timing.KillCoroutines("cursor-visibility");
        Timing.RunCoroutine(WaitAndHideMouseCursor(), "cursor-visibility");
    }

    private IEnumerator<float> WaitAndHideMouseCursor()
    {
        yield return Timing.WaitForSeconds(3.0f);
        Cursor.visible = false;
    }

    public void MakeAllBtnsNonInteractable()
    {
        // Only active buttons under the mobile layout are found, since GetComponentsInChildren
        // skips inactive objects by default; standalone buttons are not touched.
        Button[] mButtons = mobileVerticalLayout.GetComponentsInChildren<Button>();
        foreach (Button btn in mButtons)
        {
            btn.interactable = false;
        }
        optionSelected = true;
    }

    public void MakeAllBtnsInteractable()
    {
        Debug.LogWarning("XXX MakeAllBtnsInteractable");

        Button[] mButtons = mobileVerticalLayout.GetComponentsInChildren<Button>();
        foreach (Button btn in mButtons)
        {
            btn.interactable = true;
        }
        optionSelected = false;
    }

    public void PlayAcceptSFX()
    {
        Singleton<SoundManager>.instance.PlayAndDestroy(menuAcceptClip);
    }


    public void OpenLogin(){
        // The callback gets the login result: success shows the signed-in bottom row, and failure
        // shows the signed-out one.
        Social.localUser.Authenticate((success) =>
        {
            EnableBottomButtons(success);
            if(!success){
                Debug.Log("Failed to authenticate");
            }
        });
    }

    public void OpenLeaderboard(){
        
        // The leaderboard opens only for an authenticated user; otherwise the call does nothing.
        if(Singleton<PlatformManager>.instance.Authenticated){
             Social.ShowLeaderboardUI();
        }
    }

    
    public void OpenOptionsScreen(){
        Debug.LogWarning("OpenOptionsScreen");
        // Uses the same guard as the menu actions, so the options screen cannot open after a
        // choice has locked the buttons.
        if (optionSelected) { return; }
        
        optionSelected = false;
        optionScreen.ToggleOptionsMenuVisibility(true);
    }

    

    /// <summary>
    /// Thin public entry points that forward to the store and reward methods above.
    /// </summary>
    public void SimpleBuyLifes(int lives){
        BuyLives(lives);
    }

    public void RemoveForcedAds(int lives){
        RemoveAdds(lives);
    }

    
    public void TemporaryInifnityLife(){
        GetTemporaryInfiniteLife();
    }

    public void InfinityLife(){
        GetInfiniteLife();
        // Hides the side buttons right away, whereas UpdateLivesText hides them only in the save
        // callback.
        this.sideButtons.SetActive(false);
    }

    public void WatchVideo(){
        OnVideoWatched();
    }

    


}
