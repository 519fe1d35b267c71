/*
 * Drives scene changes: the shared "Common" scene is loaded additively once, and each level is
 * loaded additively beside it after the previous level, and the MainMenu scene when coming from
 * the menu, is unloaded. LoadLevel fires OnWillChangeLevel, starts the unload and hands off to
 * WaitForAsyncSceneLoad. That coroutine sets the new scene active, re-enables the Layout children
 * that LevelScript hid, passes the level's entities to InteractionsManager, applies save or
 * new-game state and fires OnLevelLoaded. isLoadingLevel and isLoadingCommon block overlapping
 * loads, and currLevelScene names the scene the next load unloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cat.LogSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pairs a scene with a layout text asset; Start fills levelsDictionary with these, keyed by level
/// name.
/// </summary>
[Serializable]
public struct SceneLayout
{
    public Scene scene;
    public TextAsset layout;

    public SceneLayout(Scene scene, TextAsset layout)
    {
        this.scene = scene;
        this.layout = layout;
    }
}

public class LevelManager : Singleton<LevelManager>
{
    public delegate void OnLevelLoadedAction();
    public static event OnLevelLoadedAction OnLevelLoaded;

    public delegate void OnWillChangeLevelAction();
    public static event OnWillChangeLevelAction OnWillChangeLevel;

    public bool isCommonLoaded = false;
    public bool isLoadingLevel = false;

    /// <summary>
    /// True only between starting the async Common load and its completion; together with
    /// isCommonLoaded it prevents a second additive copy.
    /// </summary>
    private bool isLoadingCommon = false;

#pragma warning disable
    [SerializeField]
    public LevelDic[] levels;
#pragma warning restore

    public Dictionary<string, SceneLayout> levelsDictionary;

    /// <summary>
    /// The scene LoadLevel unloads next. LoadCommon sets it to the scene active at that moment, and
    /// each level load sets it to the new level.
    /// </summary>
    private Scene currLevelScene;
    public string currLevelName = null;

    private static readonly Cat.LogSystem.CatLog<LevelManager> Log = new Cat.LogSystem.CatLog<LevelManager>();
    public static bool InLevelTransition = false;

    /// <summary>
    /// Does nothing if Common is already loaded or loading. The scene active at this point is
    /// recorded as the current level so the first LoadLevel unloads it.
    /// </summary>
    public void LoadCommon()
    {
        if (!isCommonLoaded && !isLoadingCommon)
        {
            if (!SceneManager.GetSceneByName("Scenes/Common").isLoaded)
            {
                AsyncOperation async = SceneManager.LoadSceneAsync("Common", LoadSceneMode.Additive);
                isLoadingCommon = true;

                currLevelScene = SceneManager.GetActiveScene();
                currLevelName = currLevelScene.name;
                StartCoroutine(WaitAndSetLayout(async));
            }
        }
    }

    IEnumerator WaitAndSetLayout(AsyncOperation async)
    {
        // Polls until the async load reports progress 1, meaning finished, before touching objects
        // in the new scene.
        yield return new WaitUntil(() => async.progress == 1);
        isLoadingCommon = false;
        isCommonLoaded = true;
        // LevelScript.Awake deactivates every child of the Layout object; here they are switched
        // back on after Common has finished loading.
        GameObject layout = GameObject.Find("Layout");
        foreach (Transform child in layout.transform)
        {
            child.gameObject.SetActive(true);
        }
        
        // Requires a LevelScript in the loaded scenes; its entity list is handed to
        // InteractionsManager.
        Singleton<InteractionsManager>.instance.levelEntities = FindObjectOfType<LevelScript>().levelEntities;
    }

    /// <summary>
    /// Matches level keys by their digits. levelNr 2 becomes "2", which matches a key such as
    /// "Level2" whose digit characters are exactly "2", but not "Level12", whose digits are "12".
    /// If no key matches, nothing loads.
    /// </summary>
    public void LoadLevel(int levelNr, bool fromMenu = false, bool newGame = false, int destinationSpawner = -1)
    {
        if (isLoadingLevel)
        {
            Log.Error("Something called LoadLevel, while already loading level. Find and fix this!");
            return;
        }

        string levelNrString = "" + levelNr;

        foreach (var key in levelsDictionary.Keys)
        {
            if (key.Where(char.IsDigit).SequenceEqual(levelNrString))
            {
                LoadLevel(key, fromMenu, newGame, destinationSpawner);
            }
        }
    }

    public void LoadLevel(string levelName, bool fromMenu = false, bool newGame = false, int destinationSpawner = -1)
    {
        // Holding Up and Down together at call time skips the Level2 and Level7 intros on a new
        // game; the input is read now, before the coroutine starts waiting.
        bool skipIntro = Singleton<ApplicationManager>.instance.Input.Up.IsPressed 
            && Singleton<ApplicationManager>.instance.Input.Down.IsPressed;
        if (isLoadingLevel)
        {
            Log.Error("Something called LoadLevel, while already loading level. Find and fix this!");
            return;
        }

        if (OnWillChangeLevel != null)
        {
            OnWillChangeLevel();
        }

        AsyncOperation unloadOperation = null;

        // If currLevelScene isn't loaded, no unload is started and the coroutine receives null.
        if (currLevelScene.isLoaded)
        {
            unloadOperation = SceneManager.UnloadSceneAsync(currLevelScene);
        }

        // StartCoroutine runs the coroutine up to its first yield immediately, so isLoadingLevel
        // is already true when this method returns.
        StartCoroutine(WaitForAsyncSceneLoad(unloadOperation, levelName, fromMenu, newGame, destinationSpawner, skipIntro));
        
    }

    public IEnumerator WaitForAsyncSceneLoad(AsyncOperation unloadOperation, string levelName, bool fromMenu, bool newGame = false, int destinationSpawner = -1, bool skipIntro = false)
    {
        Log.Debug("isLoadingLevel true");
        isLoadingLevel = true;

        

        if (unloadOperation != null)
        {
            yield return new WaitUntil(() => unloadOperation.progress == 1);

            // Releases assets the unloaded scene left behind before the next scene adds more.
            FreeMemory();
        }
       
        // Covers a level load that begins without LoadCommon, or after LoadMainMenu cleared
        // isCommonLoaded.
        if(!isLoadingCommon && !isCommonLoaded)
        {
            AsyncOperation commonAsync = SceneManager.LoadSceneAsync("Common", LoadSceneMode.Additive);
            isLoadingCommon = true;
            yield return new WaitUntil(() => commonAsync.progress == 1);

            isLoadingCommon = false;
            isCommonLoaded = true;
        }
        

        if (fromMenu)
        {
            AsyncOperation unloadMainMenu = SceneManager.UnloadSceneAsync("MainMenu");

            yield return new WaitUntil(() => unloadMainMenu.progress == 1);

            FreeMemory();
        }

        AsyncOperation async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);

        //wait for level to load scene
        yield return new WaitUntil(() => async.progress == 1);

        //build params
        currLevelScene = SceneManager.GetSceneByName(levelName);
        currLevelName = levelName;
        // With the level as the active scene, the next LoadLevel can unload it through
        // currLevelScene.
        SceneManager.SetActiveScene(currLevelScene);
        GameObject layout = GameObject.Find("Layout");

        foreach (Transform child in layout.transform)
        {
            child.gameObject.SetActive(true);
        }

        Singleton<GameManager>.instance.PauseGame(false, false, 1f);
        Singleton<InteractionsManager>.instance.levelEntities = FindObjectOfType<LevelScript>().levelEntities;

        // A continued game restores state. Coming from the menu, the saved data is applied first,
        // and PseudoLoad runs in every case that isn't a new game.
        if (!newGame)
        {
            if (fromMenu)
            {
                Singleton<InteractionsManager>.instance.ProcessLoadedSaveData(Singleton<ApplicationManager>.instance.SaveData);

            }

            Singleton<InteractionsManager>.instance.PseudoLoad();

        }
        else
        {

            // New-game lives are the initial lives when there is no save or the save holds 0
            // lives. Otherwise the lives and the infinite-life, temporary-infinite-life and
            // hide-ads flags are all taken from the save.
            SaveData saveData = Singleton<ApplicationManager>.instance.SaveData;
            if (saveData == null)
            {
                Singleton<GameManager>.instance.CurrentLives = NecroSettings.SETTINGS.InitialLives;
            }
            else if (saveData.currentLives == 0)
            {
                Singleton<GameManager>.instance.CurrentLives = NecroSettings.SETTINGS.InitialLives;
            }
            else
            {
                Singleton<GameManager>.instance.CurrentLives = saveData.currentLives;
                Singleton<GameManager>.instance.InfiniteLife = saveData.infiniteLives;
                Singleton<GameManager>.instance.HideAdds = saveData.hideAdds;
                Singleton<GameManager>.instance.TemporaryInfiniteLife = saveData.temporaryInfiniteLives;
            }

            // Level2 and Level7 each open with their own intro unless skipIntro was held.
            if (!skipIntro && currLevelName.Equals("Level2"))
            {
                Singleton<GameManager>.instance.UIManager.ShowIntroZerada();
            }
            else if (!skipIntro && currLevelName.Equals("Level7"))
            {
                Singleton<GameManager>.instance.UIManager.ShowTerryIntroZerada();
            }
            Singleton<InteractionsManager>.instance.ResetPseudoSave();
        }
        // A negative destinationSpawner keeps the scene's default start position.
        if (destinationSpawner >= 0)
        {
            Singleton<InteractionsManager>.instance.SetPlayerStartingPosition(destinationSpawner);
        }
        Singleton<GameManager>.instance.PlayerController.UnlockInput();

        Singleton<GameManager>.instance.DestroyChildZombies();

        // Listeners run with the level fully set up; the loading flags are cleared only after they
        // return.
        if (OnLevelLoaded != null)
        {
            OnLevelLoaded();
        }
        isLoadingLevel = false;
        InLevelTransition = false;
        Log.Debug("isLoadingLevel false");

    }

    /// <summary>
    /// Called after each scene unload: it asks Unity to unload unused assets and then forces a
    /// managed garbage collection.
    /// </summary>
    void FreeMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    
    internal void LoadEndgameCredits()
    {
        SceneManager.LoadSceneAsync("EndingCredits", LoadSceneMode.Additive);
    }

    internal void LoadTerryEndgameCredits()
    {
        // Unloads Level7 by name while the credits scene loads additively.
        SceneManager.UnloadSceneAsync("Level7");
        SceneManager.LoadSceneAsync("EndingCreditsTerrysDream", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Resets for the menu: culling is turned off, listeners are warned, music stops, Common is
    /// unloaded and MainMenu is loaded in Single mode, which replaces every other open scene.
    /// </summary>
    public void LoadMainMenu()
    {
        EntityCuller.cull = false;
        if (OnWillChangeLevel != null)
        {
            OnWillChangeLevel();
        }
        Singleton<SoundManager>.instance.StopMusicTheme();
        isCommonLoaded = false;
        isLoadingLevel = false;
        SceneManager.UnloadSceneAsync("Common");
        AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
        StartCoroutine(WaitForMainMenu(async));
    }

    public IEnumerator WaitForMainMenu(AsyncOperation async)
    {
        // Yielding the AsyncOperation resumes once the menu load completes; isCommonLoaded is
        // cleared again after ApplicationManager.Reset.
        yield return async;

        Singleton<ApplicationManager>.instance.Reset();
        isCommonLoaded = false;

        if (OnLevelLoaded != null)
        {
            OnLevelLoaded();
        }
    }

    /// <summary>
    /// Builds levelsDictionary from the serialized levels array, where a repeated levelName keeps
    /// the last entry. LoadLevel(int) depends on this having run.
    /// </summary>
    protected void Start()
    {
        //build levels dictionary
        levelsDictionary = new Dictionary<string, SceneLayout>();
        currLevelName = currLevelScene.name;

        foreach (LevelDic level in levels)
        {
            levelsDictionary[level.levelName] = level.sceneLayout;
        }
    }
}
