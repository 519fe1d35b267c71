using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the in-game state (lives, counters, pause) and the references to the in-game UI, the
/// player and the camera.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// As long as the death letterbox stays up.
    /// </summary>
    private const float RespawnDelay = 1f;

    [SerializeField] private UIManager uiManager;
    [SerializeField] private PlayerController playerController;
    [SerializeField] private CameraController cameraController;
    [SerializeField] private PopupScreenController popupScreenController;
    [SerializeField] private AudioClip doorOpenClip;

    public QuickRespawnerData currQuickRespawnerData;

    private ushort _currentLives;
    private bool _infiniteLife;
    private bool _temporaryInfiniteLife;
    private bool _canPause = true;
    private bool _gameOver;

    public UIManager UIManager
    {
        get { return uiManager; }
    }

    public PlayerController PlayerController
    {
        get { return playerController; }
    }

    public CameraController CameraController
    {
        get { return cameraController; }
    }

    /// <summary>
    /// The in-game lives counters follow every change.
    /// </summary>
    public ushort CurrentLives
    {
        get { return _currentLives; }
        set
        {
            _currentLives = value;
            popupScreenController.SetTotalLives(value, HasInfiniteLife());
        }
    }

    public int DvdsCollected { get; set; }
    public int NotesShown { get; set; }
    public int LastCheckpoint { get; set; }
    public float playTime { get; set; }
    public int deathCounter { get; set; }
    public bool logoShown { get; set; }

    /// <summary>
    /// Either kind of infinite life, also one read from the save, turns the in-game lives counters
    /// into the infinite display.
    /// </summary>
    public bool InfiniteLife
    {
        get { return _infiniteLife; }
        set
        {
            _infiniteLife = value;
            popupScreenController.OnInfiniteLife();
        }
    }

    public bool TemporaryInfiniteLife
    {
        get { return _temporaryInfiniteLife; }
        set
        {
            _temporaryInfiniteLife = value;
            popupScreenController.OnInfiniteLife();
        }
    }

    public bool HideAdds { get; set; }

    public bool paused { get; private set; }

    public bool CanPause
    {
        set { _canPause = value; }
    }

    public bool GameOver
    {
        set { _gameOver = value; }
    }

    private void OnEnable()
    {
        PlayerController.OnPlayerDies += OnPlayerDies;
    }

    private void OnDisable()
    {
        PlayerController.OnPlayerDies -= OnPlayerDies;
    }

    /// <summary>
    /// Play time counts only while the game runs unpaused; the pause key opens the pause menu.
    /// </summary>
    private void Update()
    {
        if (paused || _gameOver)
        {
            return;
        }

        playTime += Time.deltaTime;

        if (Singleton<ApplicationManager>.instance.Input.Pause.WasPressed)
        {
            PauseGame(true, true, 0f);
        }
    }

    /// <summary>
    /// Pauses at the given time scale: 0 freezes the game, 1 keeps it running while paused (as
    /// during a level load). With checkCanPause it refuses, returning false, while pausing is
    /// disabled or the game is over.
    /// </summary>
    public bool PauseGame(bool showPauseMenu, bool checkCanPause, float timeScale)
    {
        if (checkCanPause && (!_canPause || _gameOver))
        {
            return false;
        }

        paused = true;
        Time.timeScale = timeScale;

        if (showPauseMenu)
        {
            uiManager.ShowPause();
        }
        return true;
    }

    public void UnpauseGame(bool restoreTimeScale)
    {
        paused = false;

        if (restoreTimeScale)
        {
            Time.timeScale = 1f;
        }
    }

    public bool HasInfiniteLife()
    {
        return InfiniteLife || TemporaryInfiniteLife;
    }

    public void CallRatePopup(bool unpause)
    {
        PauseGame(false, false, 0f);
        uiManager.ratePopUp.SetActive(true);
        uiManager.ratePopUp.GetComponent<RatePopup>().unpause = unpause;
    }

    public void PlayDoorOpenAudio()
    {
        Singleton<SoundManager>.instance.PlayAndDestroy(doorOpenClip);
    }

    public void SetPlayerPosition(Vector3 position)
    {
        playerController._transform.position = position;
    }

    public void CenterCamera(Vector3 position)
    {
        cameraController.CenterCamera(position);
    }

    public void SetPlayerPupLevel(int pupLevel)
    {
        playerController.PupLevel = (PowerUpLevels)pupLevel;
    }

    /// <summary>
    /// Zombies parented under the game manager do not belong to the level that was just loaded.
    /// </summary>
    public void DestroyChildZombies()
    {
        foreach (ZombieBehaviour zombie in GetComponentsInChildren<ZombieBehaviour>(true))
        {
            Destroy(zombie.gameObject);
        }
    }

    /// <summary>
    /// A death costs a life unless lives are infinite, and always counts in deathCounter.
    /// </summary>
    private void OnPlayerDies()
    {
        deathCounter++;

        if (!HasInfiniteLife() && CurrentLives > 0)
        {
            CurrentLives--;
        }

        StartCoroutine(RespawnPlayer());
    }

    /// <summary>
    /// Respawns at the quick-respawn point once the death letterbox has shown; (0,0) means no
    /// point is set yet, so spawner 1 is used. With no life left the game pauses on the no-life
    /// popup, which calls the rate popup after it once enough deaths have passed in a game not
    /// rated yet.
    /// </summary>
    private IEnumerator RespawnPlayer()
    {
        yield return new WaitForSeconds(RespawnDelay);

        Vector3 position;
        if (currQuickRespawnerData.currentRespawnPos.x == 0 && currQuickRespawnerData.currentRespawnPos.y == 0)
        {
            position = Singleton<InteractionsManager>.instance.GetPlayerSpawner(1);
            cameraController.CenterCamera(position);
        }
        else
        {
            position = (Vector3)currQuickRespawnerData.currentRespawnPos;
            cameraController.cameraStateData = currQuickRespawnerData.cameraState;
        }

        Singleton<InteractionsManager>.instance.ResetZombies();
        playerController.Respawn(position);

        if (!HasInfiniteLife() && CurrentLives == 0)
        {
            PauseGame(false, false, 0f);
            popupScreenController.ShowNoLifePopup(!Singleton<ApplicationManager>.instance.ratedGame && deathCounter >= NecroSettings.SETTINGS.LivesCountToCallRatePopup);
        }
    }
}
