/*
 * Tests of the splash, main menu, new game, continue, bonus and quit, driven frame by frame
 * through Host, followed by the save rules they depend on: the queued write, the power-up rebuild
 * from checkpoint progress, the final save and a field-by-field round trip of the save file.
 * WaitFor runs up to 60 frames per second of budget until its condition holds and fails with
 * "timed out" otherwise; WaitLoaded runs one frame and then polls LevelManager.isLoadingLevel.
 * StartAtMenu opens the MainMenu scene without the splash. LevelState turns a level's doors,
 * notes, DVDs and torches into sorted text, so two level states can be compared as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 6: splash, main menu, new game, continue, bonus, quit, the save file and the level flow,
/// then the save rules they rest on.
/// </summary>
public class MenuAndSaveTests : GameTest
{
    [Fact]
    public void Splash_fades_its_images_in_turn_then_opens_the_menu()
    {
        // Timeline: at 1 s the first logo is fully shown and the second hidden; at 2.25 s the
        // first is gone and the second is mid-fade with no menu yet; at 3.25 s the second is fully
        // shown, then the menu loads and the splash canvas is removed.
        Host.Start("Splash");
        Image first = GameObject.Find("SplashLogo1").GetComponent<Image>();
        Image second = GameObject.Find("SplashLogo2").GetComponent<Image>();
        Host.Wait(1f);
        Assert.Equal(1f, first.color.a, 2);
        Assert.Equal(0f, second.color.a, 2);
        Host.Wait(1.25f);
        Assert.Equal(0f, first.color.a, 2);
        Assert.InRange(second.color.a, 0.05f, 0.95f);
        Assert.Null(Find<MainMenuUiManager>());
        Host.Wait(1f);
        Assert.Equal(1f, second.color.a, 2);
        WaitFor(() => Find<MainMenuUiManager>() != null);
        Assert.Null(GameObject.Find("SplashCanvas"));
        NoErrors();
    }

    [Fact]
    public void First_launch_hides_Continue_and_New_Game_starts_at_once()
    {
        // With no save, there is no Continue or Bonus, and 5 lives sit at the cap, so no clock is
        // shown.
        StartToMenu();
        string screen = Screen();
        Assert.DoesNotContain("Button Continue", screen);
        Assert.DoesNotContain("Button Bonus", screen);
        Assert.Contains("Text LivesX: x 5\n", screen);
        Assert.DoesNotContain("LivesClock", screen);

        // The store adds to the lives a new game starts with: the video keeps the cap of 5.
        Tap("Store");
        // The video cannot go past the cap of 5, while buying adds 5 to reach 10; New Game then
        // keeps those 10 lives.
        Tap("WatchVideo");
        Host.Wait(0.5f);
        Assert.Contains("Text LivesX: x 5\n", Screen());
        Tap("BuyLives");
        Host.Wait(0.5f);
        Assert.Contains("Text LivesX: x 10\n", Screen());
        Tap("StoreScreenClose");
        Tap("NewGame");
        // Without a save there is nothing to overwrite, so no confirmation is asked and loading
        // starts at once.
        Assert.DoesNotContain("ConfirmationText", Screen());
        Assert.True(Singleton<LevelManager>.instance.isLoadingLevel);
        WaitLoaded();
        Assert.Equal("Level2", Singleton<LevelManager>.instance.currLevelName);
        Assert.Equal(10, Singleton<GameManager>.instance.CurrentLives);
        NoErrors();
    }

    [Fact]
    public void Menu_shows_lives_and_clock_fades_in_plays_music_and_recharges_away_time_once()
    {
        WriteSave(new SaveData { currLevel = "Level2", currentLives = 2 });
        // The clock start is stored as UTC ticks in a string, 2.5 hours back; those hours take the
        // lives from 2 to 4, and the clock shows between 29 and 30 minutes left.
        PlayerPrefs.SetString("LifeClockStart", (DateTime.UtcNow - TimeSpan.FromHours(2.5)).Ticks.ToString());
        Host.Start("Splash");
        WaitFor(() => Find<MainMenuUiManager>() != null);
        Image curtain = GameObject.Find("BlackCourtain").GetComponent<Image>();
        // The black curtain is opaque on the first menu frame and has faded out after 1.5 seconds.
        Host.RunFrame();
        Assert.True(curtain.color.a > 0.9f);
        Host.Wait(1.5f);
        Assert.Equal(0f, curtain.color.a, 2);

        string screen = Screen();
        Assert.Contains("Button Continue", screen);
        Assert.Contains("Text LivesX: x 4", screen);
        Assert.Contains("Text LivesCount: 4", screen);
        Assert.Matches(@"Text LivesClock: 00:(29|30):\d\d", screen);
        Assert.Contains("Music main_intro", screen);
        Assert.Contains("Button SignIn", screen);
        Assert.DoesNotContain("Button Leaderboard", screen);
        Assert.Equal(4, ReadSave().currentLives);

        // Back in the menu in the same run, the away time is not counted again.
        PlayerPrefs.SetString("LifeClockStart", (DateTime.UtcNow - TimeSpan.FromHours(2.5)).Ticks.ToString());
        Tap("Continue");
        WaitLoaded();
        Singleton<LevelManager>.instance.LoadMainMenu();
        Host.Wait(2f);
        Assert.Contains("Text LivesX: x 4", Screen());
        NoErrors();
    }

    [Fact]
    public void New_game_over_a_save_asks_first_then_plays_the_intro_into_play_at_spawner_1()
    {
        WriteSave(new SaveData { currLevel = "Level2", currentLives = 3 });
        StartToMenu();
        // With a save present, New Game asks first; cancelling starts no load.
        Tap("NewGame");
        Assert.Contains("Text ConfirmationText", Screen());
        Tap("CancelNewGame");
        Assert.DoesNotContain("ConfirmationText", Screen());
        Assert.False(Singleton<LevelManager>.instance.isLoadingLevel);

        Tap("NewGame");
        Tap("ConfirmNewGame");
        // Wherever Common puts the player, the new game moves him to spawner 1.
        WaitFor(() => Find<PlayerController>() != null);
        // The player is moved away before the load ends, so finding him at PlayerSpawner1
        // afterwards shows the new game placed him there.
        Find<PlayerController>().transform.position = new Vector3(7f, 0f, 0f);
        WaitLoaded();
        Assert.Equal("Level2", Singleton<LevelManager>.instance.currLevelName);
        Assert.Equal(GameObject.Find("PlayerSpawner1").transform.position, Find<PlayerController>().transform.position);
        Host.Wait(2f);
        string screen = Screen();
        // The new game keeps the 3 lives from the save, and the intro slides start with no pause
        // button.
        Assert.Contains("Text HudLives: 3", screen);
        Assert.Contains("Text IntroSlides1Text", screen);
        Assert.DoesNotContain("Button PauseButton", screen);
        // The in-game UI enabled again during the slides still offers no pause.
        GameObject ui = Find<UIManager>().gameObject;
        // Switching the UI object off and on re-runs its enable logic, which must still keep the
        // pause button hidden during the slides.
        ui.SetActive(false);
        ui.SetActive(true);
        Assert.DoesNotContain("Button PauseButton", Screen());

        // Pressing Return moves the slides on: the second slide shows within 4 seconds, and 6
        // seconds later the intro is over and pause is offered.
        Host.Hold(KeyCode.Return);
        Host.Wait(0.1f);
        Host.Release(KeyCode.Return);
        Host.Wait(4f);
        Assert.Contains("Text IntroSlides2Text", Screen());
        Host.Wait(6f);
        screen = Screen();
        Assert.DoesNotContain("IntroSlides", screen);
        Assert.Contains("Button PauseButton", screen);
        NoErrors();
    }

    [Fact]
    public void Continue_after_a_checkpoint_and_a_restart_restores_the_level()
    {
        NewGameToPlay();
        Transform player = Find<PlayerController>().transform;
        float noteX = GameObject.Find("Note1").transform.position.x;
        // The player walks right past Note1 and stops for a second, then walks on until checkpoint
        // 10 is reached, with a 20 second limit.
        Host.Hold(KeyCode.RightArrow);
        WaitFor(() => player.position.x >= noteX);
        Host.Release(KeyCode.RightArrow);
        Host.Wait(1f);
        Host.Hold(KeyCode.RightArrow);
        WaitFor(() => Singleton<GameManager>.instance.LastCheckpoint == 10, 20f);
        Host.Release(KeyCode.RightArrow);
        // What the checkpoint committed: doors, notes, DVDs left, torches.
        string committed = LevelState();
        Assert.Contains(" open", committed);
        Assert.Contains(" read", committed);
        Assert.Contains(" lit", committed);
        Assert.Equal(PowerUpLevels.BalletSuit, Find<PlayerController>().PupLevel);
        // One more frame lets the checkpoint's queued write reach the file before it is read.
        Host.RunFrame();
        SaveData saved = ReadSave();
        Assert.Equal(10, saved.lastCheckpoint);

        // After a restart, Continue must rebuild exactly the committed snapshot and the saved
        // player x.
        Restart();
        Tap("Continue");
        WaitLoaded();
        Host.Wait(1.5f);
        Assert.Equal("Level2", Singleton<LevelManager>.instance.currLevelName);
        Assert.Equal(committed, LevelState());
        player = Find<PlayerController>().transform;
        Assert.Equal(saved.perLevelSaveDataDictionary["Level2"].playerPosition.x, player.position.x, 3);
        // Zombies near the restored player wake, the others are switched off.
        foreach (ZombieBehaviour zombie in Singleton<InteractionsManager>.instance.levelEntities.zombies)
        {
            // Zombies within 8 units of the player have both the isActive flag and their
            // GameObject on; all others have both off.
            bool near = Vector3.Distance(zombie.transform.position, player.position) <= 8f;
            Assert.Equal(near, zombie.isActive);
            Assert.Equal(near, zombie.gameObject.activeSelf);
        }
        // Checkpoint 10 of 20 is past 37% of the game: suit, glove and jetpack.
        Assert.Equal((PowerUpLevels)7, Find<PlayerController>().PupLevel);
        // Continue starts with 5 lives.
        Assert.Equal(5, Singleton<GameManager>.instance.CurrentLives);
        Assert.Contains("Music level2_loop", Screen());
        NoErrors();
    }

    [Fact]
    public void Bonus_when_unlocked_loads_Level7_with_its_intro()
    {
        // With the BonusUnlocked pref set, the menu offers Bonus.
        PlayerPrefs.SetInt("BonusUnlocked", 1);
        StartToMenu();
        Tap("Bonus");
        WaitLoaded();
        Host.Wait(2f);
        Assert.Equal("Level7", Singleton<LevelManager>.instance.currLevelName);
        // The bonus level opens with its own intro slides, and the pause button appears after 8
        // seconds.
        Assert.Contains("Text TerrysIntroSlides1Text: Terry is dreaming.", Screen());
        Host.Wait(8f);
        Assert.Contains("Button PauseButton", Screen());
        NoErrors();
    }

    [Fact]
    public void Quit_ends_the_program()
    {
        StartToMenu();
        // Quit sets Host.QuitRequested and leaves no menu on screen.
        Assert.False(Host.QuitRequested);
        Tap("Quit");
        Assert.True(Host.QuitRequested);
        Assert.DoesNotContain("Button NewGame", Screen());
    }

    [Fact]
    public void Save_and_quit_writes_through_the_queue_and_the_next_start_loads_it()
    {
        NewGameToPlay();
        Host.Hold(KeyCode.RightArrow);
        // Walking right until Dvd101 disappears collects that one DVD.
        WaitFor(() => GameObject.Find("Dvd101") == null);
        Host.Release(KeyCode.RightArrow);
        Tap("PauseButton");
        Tap("PauseQuit");
        IPlatformSaveLoadHandler io = Singleton<PlatformManager>.instance.PlatformSaveLoad;
        // PauseQuit only queues the save: the handler is busy and the file does not exist until
        // the next frame writes it.
        Assert.True(io.IsBusy());
        Assert.Null(ReadSave());
        Host.RunFrame();
        SaveData saved = ReadSave();
        Assert.Equal("Level2", saved.currLevel);
        Assert.Equal(new[] { 101 }, saved.perLevelSaveDataDictionary["Level2"].collectiblesCollected);
        Host.Wait(2f);
        Assert.Contains("Button Continue", Screen());

        Restart();
        // On the next start, the loaded save counts the one DVD collected.
        Assert.Equal(1, Singleton<ApplicationManager>.instance.SaveData.collectibleCount);
        Assert.Contains("Button Continue", Screen());
        NoErrors();
    }

    [Fact]
    public void LoadLevel_by_number_and_name_with_the_loading_camera_refuses_a_second_load_then_back_to_menu()
    {
        NewGameToPlay();
        LevelManager levels = Singleton<LevelManager>.instance;
        GameObject loading = Singleton<LoadingCamera>.instance.gameObject;
        Assert.False(loading.activeSelf);

        // Level 7 is picked by its whole number, not by a name that holds a 7.
        levels.levelsDictionary["Level17"] = default;
        // LoadLevel(7) switches the loading camera on; the LoadLevel("Level2") that follows during
        // the load is refused with a logged error, so Level7 ends up as the only one loaded.
        levels.LoadLevel(7);
        NoErrors();
        Assert.True(loading.activeSelf);
        Assert.True(loading.GetComponent<Camera>().enabled);
        levels.LoadLevel("Level2");
        Assert.Contains(Log, l => l.StartsWith("[Error] [LevelManager]") && l.Contains("while already loading level"));
        WaitLoaded();
        Assert.False(loading.activeSelf);
        Assert.Equal("Level7", levels.currLevelName);
        Assert.True(SceneManager.GetSceneByName("Level7").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Level2").isLoaded);

        // Loading by name with a destination spawner also goes through the loading camera and
        // unloads Level7.
        levels.LoadLevel("Level2", destinationSpawner: 1);
        Assert.True(loading.activeSelf);
        WaitLoaded();
        Assert.False(loading.activeSelf);
        Assert.Equal("Level2", levels.currLevelName);
        Assert.True(SceneManager.GetSceneByName("Level2").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Level7").isLoaded);

        // A destroyed loading camera is no longer called by the level events.
        UnityEngine.Object.Destroy(loading);
        Host.RunFrame();
        // Going back to the menu removes the GameManager and plays the menu music.
        levels.LoadMainMenu();
        Assert.False(loading.activeSelf);
        Host.Wait(2f);
        Assert.NotNull(Find<MainMenuUiManager>());
        Assert.Null(Find<GameManager>());
        Assert.Contains("Music main_intro", Screen());
    }

    [Theory]
    [InlineData("Level2", 3, 0, null, 0, 0)]        // 15%: below every band
    [InlineData("Level2", 4, 0, null, 0, 1)]        // 18-30%: suit
    [InlineData("Level2", 4, 0, "Level3", 1, 3)]    // a broken tile in Level2-6 adds the glove
    [InlineData("Level2", 4, 0, "Level7", 1, 1)]    // one in Level7 does not
    [InlineData("Level2", 6, 16, null, 0, 19)]      // 30-37%: suit and glove added to what is saved
    [InlineData("Level2", 6, 16, "Level5", 5, 19)]
    [InlineData("Level2", 6, 16, "Level5", 103, 7)] // a Level5 key tile: exactly suit, glove, jetpack
    [InlineData("Level2", 8, 16, null, 0, 7)]       // from 37%: set to 7
    [InlineData("Level2", 8, 8, null, 0, 15)]       // keeping the armor
    [InlineData("Level7", 8, 0, null, 0, 0)]        // Level7 has bands of its own
    [InlineData("Level7", 15, 0, null, 0, 1)]
    [InlineData("Level7", 16, 0, null, 0, 7)]
    [InlineData("Level7", 17, 0, null, 0, 15)]
    [InlineData("Level7", 18, 0, null, 0, 31)]
    public void Continue_rebuilds_the_power_ups_from_progress(string level, int checkpoint, int saved, string tileLevel, int tile, int expected)
    {
        // The current level gets an entry with the player at x = 1; a tile level different from it
        // gets an entry at x = 0, and a tile in the current level reuses its entry. For example,
        // Level2 at checkpoint 6 with 16 saved and Level5 tile 103 gives exactly 7, dropping the
        // 16.
        var levels = new Dictionary<string, PerLevelSaveData> { [level] = Level(1f) };
        if (tileLevel != null)
        {
            PerLevelSaveData withTile = levels.ContainsKey(tileLevel) ? levels[tileLevel] : Level(0f);
            withTile.brokenSolidTiles = new[] { tile };
            levels[tileLevel] = withTile;
        }
        WriteSave(new SaveData { currLevel = level, currentLives = 5, lastCheckpoint = checkpoint, powerUpLevel = saved, perLevelSaveDataDictionary = levels });
        StartAtMenu();
        Tap("Continue");
        WaitLoaded();
        Assert.Equal((PowerUpLevels)expected, Find<PlayerController>().PupLevel);
        PupBaseBehaviour pickup = Singleton<InteractionsManager>.instance.levelEntities.pup;
        // The suit pickup stays active only while the suit bit (1) of the rebuilt value is clear.
        if (pickup != null && pickup.pup_type == PUP_TYPE.BalletSuit)
        {
            // The level's suit pickup counts as taken once the suit bit is set.
            Assert.Equal((expected & 1) == 0, pickup.gameObject.activeSelf);
        }
        NoErrors();
    }

    [Fact]
    public void FinalSave_stores_Level2_and_the_fixed_final_position_whatever_the_level()
    {
        PlayerPrefs.SetInt("BonusUnlocked", 1);
        StartAtMenu();
        Tap("Bonus");
        WaitLoaded();
        // FinalSave queues its write even from Level7; once written, currLevel is Level2, and
        // every level from 2 to 7 holds the position (25.2, -1) with a default camera state.
        Singleton<InteractionsManager>.instance.FinalSave();
        Assert.True(Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy());
        Host.RunFrame();
        SaveData saved = ReadSave();
        Assert.Equal("Level2", saved.currLevel);
        for (int i = 2; i <= 7; i++)
        {
            PerLevelSaveData level = saved.perLevelSaveDataDictionary["Level" + i];
            Assert.Equal(25.2f, level.playerPosition.x, 3);
            Assert.Equal(-1f, level.playerPosition.y, 3);
            Assert.Equal(default(CameraStateData), level.currCameraState);
        }
        NoErrors();
    }

    [Fact]
    public void Every_save_field_survives_the_file_and_the_next_start()
    {
        // Every field gets a value different from its default, so a field lost on the way fails
        // AssertSameFields instead of matching by chance.
        var camera = new CameraStateData { position = new SerializableV2(5f, 6f), orthoSize = 7f };
        var level = new PerLevelSaveData
        {
            litTorches = new[] { 1 }, playerPosition = new SerializableV2(1.5f, -2f), beatenSeqDoorIds = new[] { 2 },
            beatenLockedDoorIds = new[] { 3 }, beatenZombieIds = new[] { 4 }, notesRead = new[] { 5 }, goldenNotesRead = new[] { 6 },
            collectiblesCollected = new[] { 7 }, autosavesUsed = new[] { 8 }, brokenSolidTiles = new[] { 9 },
            activeJumpBubbles = new[] { 10 }, beatenAutoFireballs = new[] { 11 }, activeFireballTilesId = new[] { 12 },
            activeFireballTilesData = new[] { new MovingFireballSaveData { id = 12, time = 0.25f } },
            activeZombiesPos = new[] { new ActiveZombieSaveData { id = 13, position = new SerializableV2(3f, 4f) } },
            uncommitedDeadZombieIds = new[] { 14 }, currCameraState = camera,
            lastQuickRespawner = new QuickRespawnerData { currentRespawnPos = new SerializableV2(8f, 9f), cameraState = camera, playerFacingDirection = MOVE_DIR.LEFT, levelName = "Level3" },
        };
        var data = new SaveData
        {
            currLevel = "Level3", currentLives = 4, collectibleCount = 6, lastCheckpoint = 7, powerUpLevel = 5,
            notesShown = 8, deathCount = 9, playTime = 10.5f, logoShown = true, infiniteLives = true,
            temporaryInfiniteLives = true, hideAdds = true, currentMusicTheme = "level3_intro",
            perLevelSaveDataDictionary = new Dictionary<string, PerLevelSaveData> { ["Level3"] = level },
        };
        StartAtMenu();
        bool written = false;
        IPlatformSaveLoadHandler io = Singleton<PlatformManager>.instance.PlatformSaveLoad;
        // The callback runs only once the queued write is done on the next frame.
        io.Save(data, () => written = true);
        Assert.True(io.IsBusy());
        Host.RunFrame();
        Assert.True(written);

        Restart();
        SaveData loaded = Singleton<ApplicationManager>.instance.SaveData;
        // The dictionary is skipped by AssertSameFields, so its one level entry is compared on its
        // own.
        AssertSameFields(data, loaded);
        AssertSameFields(level, loaded.perLevelSaveDataDictionary["Level3"]);
    }

    private static void AssertSameFields<T>(T expected, T actual)
    {
        // Reflection visits the public fields of T, so a field added to the save types is checked
        // here without any change.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Dictionary<string, PerLevelSaveData>))
            {
                continue;
            }
            object value = field.GetValue(expected);
            // The expected value must differ from the type's default (a new instance for value
            // types, null otherwise), so a field left unset in the fixture fails here.
            Assert.NotEqual(field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null, value);
            Assert.Equal(value, field.GetValue(actual));
        }
    }

    /// <summary>
    /// The doors, notes, DVDs and torches of the level as the player sees them (golden notes show
    /// only while the player is in their zone).
    /// </summary>
    private static string LevelState()
    {
        var lines = new List<string>();
        // Golden notes are left out because they show only while the player is in their zone.
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<DoorBehaviour>().Select(d => d.name + (d.IsOpen ? " open" : " closed")));
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<NotesBehaviour>().Where(n => !(n is NotesGoldenBehaviour)).Select(n => n.name + (n.wasRead ? " read" : " unread")));
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<CollectibleScript>().Select(c => c.name + " there"));
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<TorchBehaviour>().Select(t => t.name + (t.IsLit ? " lit" : " out")));
        // Ordinal sorting makes the text independent of the order in which FindObjectsOfType
        // returns objects.
        lines.Sort(StringComparer.Ordinal);
        return string.Join("\n", lines);
    }

    private static PerLevelSaveData Level(float playerX)
    {
        return new PerLevelSaveData
        {
            playerPosition = new SerializableV2(playerX, 0f),
            activeFireballTilesData = new MovingFireballSaveData[0],
        };
    }

    /// <summary>The menu scene on its own, as it opens after the splash.</summary>
    private static void StartAtMenu()
    {
        Host.Start("MainMenu");
        // Half a second lets the menu wake and read the save before the test taps anything.
        Host.Wait(0.5f);
    }

    private static void WaitLoaded()
    {
        // One frame runs before polling, then WaitFor waits until isLoadingLevel is false.
        Host.RunFrame();
        WaitFor(() => !Singleton<LevelManager>.instance.isLoadingLevel);
    }

    private static void WaitFor(Func<bool> condition, float seconds = 10f)
    {
        // The budget is seconds × 60 frames, so the default 10 seconds allows 600 frames; the
        // assert after the loop checks the condition once more.
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
        {
            Host.RunFrame();
        }
        Assert.True(condition(), "timed out");
    }
}
