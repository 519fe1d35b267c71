using System;
using UnityEngine;

/// <summary>
/// Lives for the whole run: holds the loaded save, the menu input, the ways into a game and the
/// lives recovery clock.
/// </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
    private const string NewGameLevel = "Level2";
    private const string TerrysDreamLevel = "Level7";
    private const int FirstSpawner = 1;

    // The wall-clock time (UTC ticks) at which the recovery clock last stood at zero.
    private const string LifeClockStartKey = "LifeClockStart";

    [SerializeField] private GameObject touchButtons;

    /// <summary>
    /// Null when there is no save yet.
    /// </summary>
    public SaveData SaveData { get; set; }

    public InputActions Input { get; private set; }

    /// <summary>
    /// Seconds gathered toward the next life recovery.
    /// </summary>
    public float currentTimeToRecoverLife { get; private set; }

    public bool ratedGame;
    public bool calculatedAwayTime;

    public event Action OnLifeRecharged;

    private float SecondsToRecoverLife
    {
        get { return NecroSettings.SETTINGS.TimeToRecoverLife * 3600; }
    }

    protected override void SingletonAwake()
    {
        base.SingletonAwake();
        Input = new InputActions();
        ratedGame = PlayerPrefs.GetInt("rated", 0) == 1;
        QualitySettings.vSyncCount = GameSettings.Vsync;

        // The main menu reads the save as soon as it wakes, so this first load is worked off at
        // once rather than on the next platform update.
        LoadSaveData();
        Singleton<PlatformManager>.instance.PlatformSaveLoad.RunUpdate();
    }

    /// <summary>
    /// Every level change reads the save again, so the menu and the next level see what was last
    /// written, also by the game itself.
    /// </summary>
    private void OnEnable()
    {
        LevelManager.OnWillChangeLevel += LoadSaveData;
    }

    private void OnDisable()
    {
        LevelManager.OnWillChangeLevel -= LoadSaveData;
    }

    /// <summary>
    /// The clock runs once the away time has been counted, and only outside a level (in a level
    /// GameManager holds the lives): one recovery every TimeToRecoverLife hours, never past the
    /// free cap for the DVD count. Each recovery is saved.
    /// </summary>
    private void Update()
    {
        if (!calculatedAwayTime || !Singleton<GameManager>.IsNull())
        {
            return;
        }

        if (!CanRecoverLife())
        {
            currentTimeToRecoverLife = 0f;
            return;
        }

        if (currentTimeToRecoverLife == 0f)
        {
            StoreLifeClockStart();
        }

        currentTimeToRecoverLife += Time.unscaledDeltaTime;
        if (currentTimeToRecoverLife >= SecondsToRecoverLife)
        {
            currentTimeToRecoverLife = 0f;
            RecoverLife();
            Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(SaveData, null);

            if (OnLifeRecharged != null)
            {
                OnLifeRecharged();
            }
        }
    }

    /// <summary>
    /// Gives the recoveries of the time passed since the clock last stood at zero, in an earlier
    /// run or this one, and carries the rest over into the clock.
    /// </summary>
    public void RechargeLifeDuringAwayTime()
    {
        if (!CanRecoverLife() || !PlayerPrefs.HasKey(LifeClockStartKey))
        {
            return;
        }

        DateTime clockStart = new DateTime(long.Parse(PlayerPrefs.GetString(LifeClockStartKey)), DateTimeKind.Utc);
        double awaySeconds = (DateTime.UtcNow - clockStart).TotalSeconds;
        for (double left = awaySeconds; left >= SecondsToRecoverLife && CanRecoverLife(); left -= SecondsToRecoverLife)
        {
            RecoverLife();
        }

        currentTimeToRecoverLife = CanRecoverLife() ? (float)(awaySeconds % SecondsToRecoverLife) : 0f;
        StoreLifeClockStart();
    }

    public void StartNewGame()
    {
        Singleton<LevelManager>.instance.LoadLevel(NewGameLevel, fromMenu: true, newGame: true, destinationSpawner: FirstSpawner);
    }

    public void ContinueGame()
    {
        Singleton<LevelManager>.instance.LoadLevel(SaveData.currLevel, fromMenu: true);
    }

    public void StartTerrysDream()
    {
        Singleton<LevelManager>.instance.LoadLevel(TerrysDreamLevel, fromMenu: true, newGame: true, destinationSpawner: FirstSpawner);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// A level scene started on its own brings in the shared Common scene around it.
    /// </summary>
    public void StartGameFromLevelScene()
    {
        Singleton<LevelManager>.instance.LoadCommon();
    }

    /// <summary>
    /// Back in the main menu, where there are no touch controls.
    /// </summary>
    public void Reset()
    {
        DisableTouchButtons();
    }

    public void EnableTouchButtons()
    {
        touchButtons.SetActive(true);
    }

    public void DisableTouchButtons()
    {
        touchButtons.SetActive(false);
    }

    private void LoadSaveData()
    {
        Singleton<PlatformManager>.instance.PlatformSaveLoad.Load(saveData => SaveData = saveData);
    }

    private bool CanRecoverLife()
    {
        return SaveData != null && !SaveData.infiniteLives && !SaveData.temporaryInfiniteLives
            && SaveData.currentLives < NecroSettings.SETTINGS.GetMaxLivesWonFreely(SaveData.collectibleCount);
    }

    private void RecoverLife()
    {
        ushort cap = NecroSettings.SETTINGS.GetMaxLivesWonFreely(SaveData.collectibleCount);
        SaveData.currentLives = (ushort)Mathf.Min(SaveData.currentLives + NecroSettings.SETTINGS.amountToRecover, cap);
    }

    private void StoreLifeClockStart()
    {
        long clockStart = DateTime.UtcNow.Ticks - TimeSpan.FromSeconds(currentTimeToRecoverLife).Ticks;
        PlayerPrefs.SetString(LifeClockStartKey, clockStart.ToString());
    }
}
