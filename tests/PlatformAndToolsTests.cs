/*
 * Covers platform services, leaderboard resending, culling, the endgame and unlock screens, debug
 * tools and small extension helpers. Some tests run the full game with StartToMenu or
 * NewGameToPlay and advance time with Host.Wait. Others register a minimal scene with
 * Host.RegisterScene and step single frames with Host.RunFrame, or build bare objects with no
 * scene at all. Results come from screen lines, the captured Log list, PlayerPrefs and private
 * fields read by reflection. The environment variable and event listeners are removed in finally
 * blocks so they do not carry into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cat.CatCulling;
using Cat.Extensions;
using DebugUtils;
using Kongregate;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Platform services, leaderboard, culling, the endgame and unlock screens, the debug tools and the
/// small helpers the game leans on.
/// </summary>
public class PlatformAndToolsTests : GameTest
{
    /// <summary>
    /// Reads the UIManager from the GameManager singleton on every access, so it follows whichever
    /// instance is current.
    /// </summary>
    private static UIManager Ui
    {
        get { return Singleton<GameManager>.instance.UIManager; }
    }

    private static bool Shows(string line)
    {
        // Matches whole screen lines only, so "Text X: Y" must be a complete line and not just
        // part of one.
        return Screen().Split('\n').Contains(line);
    }

    private static bool Enabled(string objectName)
    {
        // Find returns null for inactive or missing objects, so this throws in those cases.
        // Otherwise it reports whether the object's SineBehaviour is enabled.
        return GameObject.Find(objectName).GetComponent<SineBehaviour>().enabled;
    }

    // ---- platform ----

    [Fact]
    public void PlatformManagerDrivesItsHandlersThenItsListenersEveryFrame()
    {
        StartToMenu();
        PlatformManager platform = Singleton<PlatformManager>.instance;
        // A save queued between frames is worked off by the handlers before the listeners run.
        var busyWhenListening = new List<bool>();
        // Records IsBusy each time OnRunUpdate fires, that is, after the handlers have run in that
        // frame.
        Action listener = () => busyWhenListening.Add(platform.PlatformSaveLoad.IsBusy());
        platform.OnRunUpdate += listener;
        // Queues a save with a null callback between frames.
        platform.PlatformSaveLoad.Save(new SaveData(), null);
        Host.Wait(0.5f);
        platform.OnRunUpdate -= listener;

        // Half a second is expected to cover 30 listener calls, one per 1/60 s frame. Busy is
        // never seen, so the queued save is finished by the handlers before the listeners run.
        Assert.Equal(30, busyWhenListening.Count);
        Assert.DoesNotContain(true, busyWhenListening);
        NoErrors();
    }

    [Theory]
    [InlineData("424242", "Using game ID from environment: 424242")]
    [InlineData("abc", "Using default game ID: 1000001")]
    public void KongregateGameIdComesFromTheEnvironmentWhenItIsAnId(string value, string expected)
    {
        // An all-digit value is used as the game ID. "abc" falls back to the default 1000001, per
        // the expected log lines.
        Environment.SetEnvironmentVariable("KONGREGATE_GAME_ID", value);
        try
        {
            StartToMenu();
        }
        finally
        {
            Environment.SetEnvironmentVariable("KONGREGATE_GAME_ID", null);
        }
        Assert.Contains("[Log] " + expected, Log);
    }

    [Fact]
    public void KongregateServiceLogsItsEventsAndSubmitsAScore()
    {
        StartToMenu();
        // Clearing the log makes the indexes below count only these events.
        Log.Clear();

        KartridgeBindings.RaiseEvent("user", "{\"id\":7}");
        KartridgeBindings.RaiseEvent("stats", "{}");
        ((KongregatePlatformService)Singleton<PlatformManager>.instance.PlatformService).OnSubmitStat();

        // Expected order: the user event, then an auth token update at index 2, the stats event,
        // and the score submission. Index 1 is not checked, and exactly five lines are expected.
        Assert.Equal("[Log] [Event:user] - {\"id\":7}", Log[0]);
        Assert.Equal("[Log] Updated Game Auth Token: <none>", Log[2]);
        Assert.Equal("[Log] [Event:stats] - {}", Log[3]);
        Assert.StartsWith("[Log] Submitting score: ", Log[4]);
        Assert.Equal(5, Log.Count);
    }

    // ---- leaderboard ----

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void MenuResendsTheStoredBestTimeInMillisecondsAndMarksItSentOnlyWhenAccepted(bool accepted, int sent)
    {
        var posted = new List<long>();
        // The stub records each posted score and answers with the case's accept flag.
        Social.TestLeaderboard = (score, board) =>
        {
            posted.Add(score);
            return accepted;
        };
        PlayerPrefs.SetInt("SentLeaderboard", 0);
        // A stored best time of 83 with the not-sent flag is expected to be posted as 83 × 1000 =
        // 83000.
        PlayerPrefs.SetInt("BestTime", 83);
        StartToMenu();

        Assert.Equal(new long[] { 83000 }, posted);
        // The sent flag becomes 1 only when the post was accepted; otherwise it stays 0.
        Assert.Equal(sent, PlayerPrefs.GetInt("SentLeaderboard"));
    }

    // ---- culling ----

    [Fact]
    public void CullingHackWidensTheCameraThroughTheIntroThenRestoresItAndTheGroupsFollowTheView()
    {
        StartToMenu();
        Tap("NewGame");
        // Four seconds into a new game the camera is widened to size 1000, the game is paused and
        // the tile's sine still runs.
        Host.Wait(4);
        Camera camera = Singleton<GameManager>.instance.CameraController.Camera;
        Assert.Equal(1000f, camera.orthographicSize);
        Assert.True(Singleton<GameManager>.instance.paused);
        Assert.True(Enabled("SineTile1"));

        // By 25 s the size is back to 5, the game is unpaused and the curtain is hidden.
        Host.Wait(21);
        Assert.Equal(5f, camera.orthographicSize);
        Assert.False(Singleton<GameManager>.instance.paused);
        Assert.False(Ui.blackCourtain.gameObject.activeSelf);
        // The moving tile's group left the view; the note's sine follows its own renderer.
        Assert.False(Enabled("SineTile1"));
        Assert.True(Enabled("Note1"));

        // The player and the view moved to the tile, as a respawn moves them.
        var spot = new Vector3(GameObject.Find("SineTile1").transform.position.x, 0f, 0f);
        // Moving both the player and the camera to the tile's x brings it into view. Half a second
        // later its sine runs and the note's stops.
        Singleton<GameManager>.instance.SetPlayerPosition(spot);
        Singleton<GameManager>.instance.CenterCamera(spot);
        Host.Wait(0.5f);
        Assert.True(Enabled("SineTile1"));
        Assert.False(Enabled("Note1"));
        NoErrors();
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void CullableFollowsItsOwnVisibilityUnlessItsGroupManagesIt(bool managed, bool enabledAfterLeaving)
    {
        CullableMonobehaviour cullable = null;
        // A minimal scene with a main-tagged camera and a sprite carrying an Animator and the
        // cullable component.
        Host.RegisterScene("View", () =>
        {
            var camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var go = new GameObject("Cullable");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            cullable = go.AddComponent<CullableMonobehaviour>();
            cullable.ManagedByCullingGroup = managed;
        });
        Host.Start("View");
        Host.RunFrame();

        // After a move to x = 100, an unmanaged cullable disables itself and its Animator. A
        // managed one stays enabled because its group decides.
        cullable.transform.position = new Vector3(100f, 0f, 0f);
        Host.RunFrame();
        Assert.Equal(enabledAfterLeaving, cullable.enabled);
        Assert.Equal(enabledAfterLeaving, cullable.GetComponent<Animator>().enabled);

        cullable.transform.position = Vector3.zero;
        // Back at the origin the component is enabled in both cases.
        Host.RunFrame();
        Assert.True(cullable.enabled);
    }

    // ---- endgame and unlock ----

    [Fact]
    public void EndgameFadesRunsItsCallbackShowsTheSlidesAndEndsInTheCredits()
    {
        NewGameToPlay();
        int calls = 0;
        Ui.ShowEndgameZerada(() => calls++);
        Host.Wait(0.5f);
        // At 0.5 s the fade has not yet run the callback; by 1.1 s it has run once and the first
        // slide shows.
        Assert.Equal(0, calls);

        Host.Wait(0.6f);
        Assert.Equal(1, calls);
        Assert.True(Shows("Text EndgameSlides1Text: Terry made it out."));

        // Twenty seconds later the credits show and the callback still ran only once.
        Host.Wait(20);
        Assert.True(Shows("Text CreditsText: The End"));
        Assert.Equal(1, calls);
        NoErrors();
    }

    [Fact]
    public void TerrysEndShowsItsSlidesThenLeavesLevel7ForItsCredits()
    {
        // Unlocking the bonus puts the Bonus button on the menu; 14 s later a level is loaded.
        PlayerPrefs.SetInt("BonusUnlocked", 1);
        StartToMenu();
        Tap("Bonus");
        Host.Wait(14);
        Assert.NotNull(Find<LevelScript>());

        Ui.ShowTerryEndZerada();
        Host.Wait(1);
        Assert.True(Shows("Text TerrysEndSlides1Text: Terry wakes up from his dream."));

        Host.Wait(10);
        Assert.True(Shows("Text TerrysDreamCreditsText: The End of Terry's Dream"));
        // After the credits no LevelScript remains.
        Assert.Null(Find<LevelScript>());
        NoErrors();
    }

    [Fact]
    public void DemoScreenThanksThePlayerThenOffersTheUnlockWhichStaysUnpaid()
    {
        NewGameToPlay();
        // The demo screen hides the pause button while it thanks the player.
        Ui.ShowDemoScreen();
        Host.Wait(1);
        Assert.True(Shows("Text English: Thanks for playing!"));
        Assert.False(Shows("Button PauseButton"));

        // After 4 s in all the demo screen is inactive and the unlock popup shows.
        Host.Wait(3);
        Assert.False(Ui.demoScreen.activeSelf);
        Assert.True(Shows("Text UnlockFullGameText: Unlock the full game"));
        Tap("UnlockBuy");
        Host.Wait(1);
        // Tapping buy here leaves the game locked and shows no success text.
        Assert.False(GameSettings.IsGameUnlocked);
        Assert.False(Shows("Text UnlockDoneText: Full game unlocked"));

        // Closing the popup returns to the main menu within 3 s.
        Tap("UnlockFullGameClose");
        Host.Wait(3);
        Assert.True(Shows("Button NewGame"));
        NoErrors();
    }

    [Fact]
    public void UnlockPopupShowsTheLoaderThenTimesOutOrReportsTheStoreError()
    {
        StartToMenu();
        Tap("Unlock");
        Assert.True(Shows("Text UnlockLoadingText: Waiting for the store..."));
        Host.Wait(1);
        Assert.True(Shows("Text UnlockFullGameText: Unlock the full game"));

        // A store request that is never answered: the loader locks the buttons, then times out.
        var unlock = Find<UnlockUIManager>();
        // AccessStore starts a request that is never answered; while it is pending, buy cannot be
        // tapped.
        unlock.AccessStore();
        Assert.False(Host.Tap("UnlockBuy"));
        // The timeout text appears between 9.9 s and 10.1 s and replaces the loading text.
        Host.Wait(9.9f);
        Assert.False(Shows("Text UnlockTimeOutText: The store did not answer"));
        Host.Wait(0.2f);
        Assert.True(Shows("Text UnlockTimeOutText: The store did not answer"));
        Assert.False(Shows("Text UnlockLoadingText: Waiting for the store..."));

        // The store's error answer, as the billing service raises it.
        var error = (Action)typeof(IAPPurchaser).GetField("OnUnexpectedError", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Invokes the private static OnUnexpectedError delegate read by reflection; its error text
        // replaces the timeout text.
        error();
        Host.Wait(0.1f);
        Assert.True(Shows("Text UnlockErrorText: The store reported an error"));
        Assert.False(Shows("Text UnlockTimeOutText: The store did not answer"));
        NoErrors();
    }

    // ---- debug tools and helpers ----

    [Fact]
    public void CustomDebugToggleHidesTheCurtainAndNotifiesAndTheCountersRun()
    {
        NewGameToPlay();
        var heard = new List<bool>();
        Action<bool> listener = heard.Add;
        GameCustomDebug.OnCustomDebugToggled += listener;
        try
        {
            // The curtain is shown without auto-hide, so only the debug toggle can hide it.
            Ui.ShowBlackCourtain(autoHide: false, time: 0f);
            Host.Wait(0.1f);
            GameCustomDebug.CustomDebugEnabled = true;
            Host.Wait(0.4f);
        }
        finally
        {
            GameCustomDebug.OnCustomDebugToggled -= listener;
        }
        // Turning debug on notifies the listener exactly once, with true.
        Assert.Equal(new[] { true }, heard);
        Assert.True(GameCustomDebug.CustomDebugEnabled);
        Assert.False(Ui.blackCourtain.gameObject.activeSelf);
        Assert.Contains(Log, l => l.StartsWith("[Error] [GameCustomDebug] CustomDebugToggled:True"));

        Log.Clear();
        GameCustomDebug.PrintAllNotCullableAnimators();
        // Sorting makes the check independent of listing order; only Player and Zombie1 are
        // expected.
        Assert.Equal(new[] { "[Log] Not cullable animator:Player", "[Log] Not cullable animator:Zombie1" }, Log.OrderBy(l => l));
    }

    [Fact]
    public void ScreenshotButtonFindsTheControllerAgainWhenItIsGone()
    {
        NewGameToPlay();
        Tap("PauseButton");
        Host.Wait(0.5f);
        // The first tap caches a controller. Destroy takes effect at the end of the frame, so
        // RunFrame is needed before the second tap has to find the new controller.
        Tap("Screenshot");
        UnityEngine.Object.Destroy(Find<ScreenshotController>());
        var second = new GameObject("SecondScreenshotController").AddComponent<ScreenshotController>();
        Host.RunFrame();
        Tap("Screenshot");

        Assert.Equal(2, Log.Count(l => l.StartsWith("[Log] Screenshot: " + DataDir) && l.EndsWith(".png")));
        var cached = typeof(UIScreenshot).GetField("_screenshotController", BindingFlags.NonPublic | BindingFlags.Instance);
        // The private cache now holds the second controller.
        Assert.Same(second, cached.GetValue(GameObject.Find("Screenshot").GetComponent<UIScreenshot>()));
        NoErrors();
    }

    [Theory]
    [InlineData(1f, 800f, 600f)]
    [InlineData(0.8f, 2050f, 900f)]
    public void UIScalerWidensTheReferenceResolutionOnlyForScreensWiderThan16By9(float rectHeight, float width, float height)
    {
        CanvasScaler scaler = null;
        Host.RegisterScene("Canvas", () =>
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            // With rect height 1 the expected reference stays 800×600; with 0.8 it becomes
            // 2050×900.
            camera.rect = new Rect(0f, 0f, 1f, rectHeight);
            var canvas = new GameObject("Canvas");
            scaler = canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<UIScaler>().camera = camera;
        });
        Host.Start("Canvas");
        Host.RunFrame();
        Assert.Equal(new Vector2(width, height), scaler.referenceResolution);
    }

    [Fact]
    public void OrthographicBoundsFollowSizeAndScreenAspect()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.orthographicSize = 5f;
        camera.transform.position = new Vector3(3f, 2f, -10f);
        // Size 5 gives a height of 10, and the width is the height times the screen aspect.
        // 17.7778 implies a 16:9 screen. The centre keeps the camera's z, and the depth is 0.
        Bounds bounds = camera.OrthographicBounds();
        Assert.Equal(new Vector3(3f, 2f, -10f), bounds.center);
        Assert.Equal(17.7778f, bounds.size.x, 2);
        Assert.Equal(10f, bounds.size.y, 3);
        Assert.Equal(0f, bounds.size.z);
    }

    [Fact]
    public void FullNameIsTheHierarchyPath()
    {
        var root = new GameObject("A");
        var child = new GameObject("B");
        child.transform.SetParent(root.transform);
        var box = child.AddComponent<BoxCollider2D>();
        // FullName joins the names with a leading "/", and a component reports its GameObject's
        // path.
        Assert.Equal("/A", root.FullName());
        Assert.Equal("/A/B", child.FullName());
        Assert.Equal("/A/B", box.FullName());
    }

    [Theory]
    [InlineData(new[] { 1, 5, 9 }, 3, true, new[] { 1, 3, 5, 9 })]
    [InlineData(new[] { 1, 5, 9 }, 5, true, new[] { 1, 5, 9 })]
    [InlineData(new[] { 1, 5, 9 }, 5, false, new[] { 1, 9 })]
    public void CheckpointsStaySortedAndUnique(int[] start, int id, bool add, int[] expected)
    {
        var settings = ScriptableObject.CreateInstance<NecroSettings>();
        settings.checkpoints = start;
        // Worked cases: adding 3 to {1,5,9} inserts it in order, adding an existing 5 changes
        // nothing, and removing 5 leaves {1,9}.
        if (add)
            settings.AddCheckpoint(id);
        else
            settings.RemoveCheckpoint(id);
        Assert.Equal(expected, settings.checkpoints);
    }
}
