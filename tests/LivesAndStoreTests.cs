/*
 * Tests of the lives counter, the recovery clock, the menu and in-game stores, the reward video,
 * purchases and the rate popup. Each test seeds state by writing a save with SaveWith or
 * WriteSave, or by starting a new game, then taps buttons by name and advances game time with
 * Host.Wait so timers and animations run. Results are read from the text dump returned by Screen()
 * and from the save file read back with ReadSave(). Purchases come back declined with
 * PaymentDeclined unless a test sets FakeStore.Pays to true. The last theories call the
 * NecroSettings lives rules directly, without any scene.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Issue 8: the lives counter and recovery clock, the lives store in the menu and in game, the
/// reward video, purchases answered unpaid (or paid by a test's own call), the rate popup, and
/// the NecroSettings lives rules.
/// </summary>
public class LivesAndStoreTests : GameTest
{
    /// <summary>A save file left by an earlier run.</summary>
    private static void SaveWith(ushort lives, int dvds = 0)
    {
        // The save is written before any scene starts, so the menu reads these lives and this DVD
        // count when it wakes.
        WriteSave(new SaveData { currLevel = "Level2", currentLives = lives, collectibleCount = dvds });
    }

    private static GameObject Go(string name)
    {
        // GameObject.Find only returns active objects, so this gives null for anything hidden or
        // destroyed.
        return GameObject.Find(name);
    }

    [Fact]
    public void MenuClockCountsDownAndRecoversLivesUpToTheCap()
    {
        NecroSettings settings = NecroSettings.SETTINGS;
        float hours = settings.TimeToRecoverLife;
        // TimeToRecoverLife is in hours, so 10f / 3600f recovers one life every 10 seconds; the
        // old value is kept for the finally block, because SETTINGS is shared by every later test.
        settings.TimeToRecoverLife = 10f / 3600f;
        try
        {
            SaveWith(3);
            StartToMenu();
            string screen = Screen();
            Assert.Contains("Text LivesX: x 3\n", screen);
            Assert.Contains("Text LivesCount: 3\n", screen);
            // Right after the menu opens, at most 10 seconds are left on the clock, so the pattern
            // accepts 00:00:00 to 00:00:10.
            Assert.Matches(@"Text LivesClock: 00:00:(0\d|10)\n", screen);

            // One recovery period takes the lives from 3 to 4; the clock stays because 4 is still
            // below the cap of 5 that holds with 0 DVDs.
            Host.Wait(10f);
            Assert.Contains("Text LivesX: x 4\n", Screen());
            Assert.Contains("Text LivesClock: ", Screen());
            Assert.Equal(4, ReadSave().currentLives);

            // 30 seconds would be enough for three lives, but the count stops at the cap of 5 and
            // the clock disappears once it is reached.
            Host.Wait(30f);
            screen = Screen();
            Assert.Contains("Text LivesX: x 5\n", screen);
            Assert.DoesNotContain("LivesClock", screen);
            Assert.Equal(5, ReadSave().currentLives);
            NoErrors();
        }
        finally
        {
            settings.TimeToRecoverLife = hours;
        }
    }

    [Fact]
    public void MenuInfiniteLivesShowDashesWithoutClockOrStore()
    {
        WriteSave(new SaveData { currLevel = "Level2", currentLives = 2, infiniteLives = true });
        StartToMenu();
        string screen = Screen();
        Assert.Contains("Text LivesX: x --\n", screen);
        Assert.Contains("Text LivesCount: --\n", screen);
        Assert.DoesNotContain("LivesClock", screen);
        // Host.Tap returns false when there is no Store button to tap, which shows that infinite
        // lives hide the store.
        Assert.False(Host.Tap("Store"));
    }

    [Fact]
    public void MenuStoreShowsItemsAndGivesLivesAndRewardVideo()
    {
        // 10 DVDs put the save in the band capped at 7, starting from 1 life.
        SaveWith(1, dvds: 10);
        StartToMenu();
        Tap("Store");
        string screen = Screen();
        Assert.Contains("Text StoreScreenMaxLives: Max 7\n", screen);
        Assert.Contains("Text BuyLivesLives: x 5\n", screen);
        Assert.Contains("Text BuyNoAdsLives: x 10\n", screen);
        Assert.Contains("Text WatchVideoReward: x 4\n", screen);
        // The store was not initialized yet when the menu woke: no product, no price.
        Assert.Contains("Text BuyLivesPrice: N/A\n", screen);

        // The video gives 4 lives, so 1 + 4 = 5, below the cap of 7; the indicator grows past 1.1
        // during the reward and is back at scale 1 a second later.
        Tap("WatchVideo");
        Host.Wait(0.3f);
        Assert.True(Go("StoreScreenLivesIndicator").transform.localScale.x > 1.1f);
        Host.Wait(1f);
        Assert.Equal(1f, Go("StoreScreenLivesIndicator").transform.localScale.x);
        Assert.Contains("Text LivesX: x 5\n", Screen());
        Assert.Equal(5, ReadSave().currentLives);

        // Buying gives 5 lives, so 5 + 5 = 10, above the cap of 7: bought lives are not held to
        // the free-lives cap.
        Tap("BuyLives");
        Host.Wait(0.5f);
        Assert.Contains("Text LivesX: x 10\n", Screen());
        Assert.Equal(10, ReadSave().currentLives);
        NoErrors();
    }

    [Fact]
    public void PurchasesAnsweredUnpaidShowTheErrorAndGrantNothing()
    {
        SaveWith(2);
        StartToMenu();
        Tap("Store");
        // The loader shows right after each tap and is gone within half a second, replaced by the
        // decline message; StoreScreenStoreFailOk dismisses it so the next button can be tapped.
        foreach (string button in new[] { "BuyNoAds", "BuyInfiniteLives", "BuyTemporaryInfiniteLives" })
        {
            Tap(button);
            Assert.Contains("StoreScreenPurchaseLoaderText", Screen());
            Host.Wait(0.5f);
            string screen = Screen();
            Assert.DoesNotContain("StoreScreenPurchaseLoaderText", screen);
            Assert.Contains("Text StoreScreenStoreFailText: Error: PaymentDeclined\n", screen);
            Tap("StoreScreenStoreFailOk");
        }

        // A failed restore shows a bare Error with no code and no success text.
        Tap("RestorePurchases");
        Host.Wait(0.5f);
        Assert.Contains("Text StoreScreenStoreFailText: Error\n", Screen());
        Assert.DoesNotContain("RestoreSuccess", Screen());

        // After every declined purchase, the lives, the save and all three flags are as they were.
        Assert.Contains("Text LivesX: x 2\n", Screen());
        SaveData saved = ReadSave();
        Assert.Equal(2, saved.currentLives);
        Assert.False(saved.hideAdds || saved.infiniteLives || saved.temporaryInfiniteLives);
    }

    [Fact]
    public void PaidPurchasesGrantRemoveAdsWithLivesAndInfiniteLife()
    {
        SaveWith(2);
        StartToMenu();
        // This is set after the menu loads but before any purchase, so every purchase in this test
        // is paid.
        FakeStore.Pays = true;
        Tap("Store");

        // Removing ads also gives 10 lives: 2 + 10 = 12, and it sets hideAdds in the save.
        Tap("BuyNoAds");
        Host.Wait(0.5f);
        string screen = Screen();
        Assert.DoesNotContain("StoreScreenPurchaseLoaderText", screen);
        Assert.DoesNotContain("StoreScreenStoreFail", screen);
        Assert.Contains("Text LivesX: x 12\n", screen);
        Assert.True(ReadSave().hideAdds);
        Assert.Equal(12, ReadSave().currentLives);

        // With infinite lives, the count shows dashes, BuyLives is still shown but cannot be
        // tapped, and the menu Store button is gone.
        Tap("BuyInfiniteLives");
        Host.Wait(0.5f);
        screen = Screen();
        Assert.Contains("Text LivesX: x --\n", screen);
        Assert.Contains("Button BuyLives (not interactable)", screen);
        Assert.False(Host.Tap("Store"));
        Assert.True(ReadSave().infiniteLives);
        NoErrors();
    }

    [Fact]
    public void InGameStorePausesAndBuyingLivesUpdatesTheLevelAndSaves()
    {
        NewGameToPlay();
        Tap("HudStore");
        // Opening the in-game store stops time and sets paused; closing it below restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Singleton<GameManager>.instance.paused);
        string screen = Screen();
        // A new game has 0 DVDs, so the in-game store shows the cap of 5.
        Assert.Contains("Text StorePopupMaxLives: Max 5\n", screen);
        // The store had initialized by the time the level woke: the product is there, with the
        // stand-in's empty price.
        Assert.Contains("Text PopupBuyLivesPrice: \n", screen);

        // 5 + 5 = 10 lives; the HUD text, GameManager.CurrentLives and the save all agree.
        Tap("PopupBuyLives");
        Host.Wait(0.5f);
        Assert.Contains("Text HudLives: 10\n", Screen());
        Assert.Equal(10, Singleton<GameManager>.instance.CurrentLives);
        Assert.Equal(10, ReadSave().currentLives);

        Tap("StorePopupClose");
        Assert.DoesNotContain("StorePopup", Screen());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Singleton<GameManager>.instance.paused);
        NoErrors();
    }

    [Fact]
    public void InGameInfiniteLifeShowsDashesAndSwapsPauseOptionsAlsoAfterContinue()
    {
        NewGameToPlay();
        FakeStore.Pays = true;
        Tap("HudStore");
        Tap("PopupBuyInfiniteLives");
        Host.Wait(0.5f);
        // The HUD text is read directly from its component, under the GameCanvas path.
        Transform hudLives = Go("GameCanvas").transform.Find("Hud/LivesCounter/HudLives");
        Assert.Equal("--", hudLives.GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(ReadSave().infiniteLives);
        Tap("StorePopupClose");
        // Once the popup is closed, infinite lives leave no lives counter on the screen.
        Assert.DoesNotContain("HudLives", Screen());

        // The pause menu shows the infinite-lives line instead of its store button.
        Tap("PauseButton");
        string screen = Screen();
        Assert.Contains("Text PauseInfiniteLives: Infinite lives\n", screen);
        Assert.DoesNotContain("PauseStore", screen);

        // Quitting to the menu and continuing reloads the level, and the counter and pause options
        // still follow infinite lives after the reload.
        Tap("PauseQuit");
        Host.Wait(8f);
        Tap("Continue");
        Host.Wait(10f);
        Assert.DoesNotContain("HudLives", Screen());
        Tap("PauseButton");
        Assert.Contains("Text PauseInfiniteLives: Infinite lives\n", Screen());
        NoErrors();
    }

    /// <summary>Dies with the last life, then opens the store from the no-life popup and closes it.</summary>
    private static void RunOutOfLivesAndCloseTheStore()
    {
        // With one life left, Die uses the last life; 1.1 seconds gives the no-life popup time to
        // appear before its store is opened.
        Singleton<GameManager>.instance.CurrentLives = 1;
        Find<PlayerController>().Die();
        Host.Wait(1.1f);
        Tap("NoLifeStore");
        Tap("StorePopupClose");
    }

    [Fact]
    public void RatePopupFollowsTheNoLifePopupOnceTheDeathsReachTheSettingUntilRated()
    {
        NewGameToPlay();
        // The counter starts two below the setting: after the first death no rate popup follows,
        // and after the second it does.
        Singleton<GameManager>.instance.deathCounter = NecroSettings.SETTINGS.LivesCountToCallRatePopup - 2;
        RunOutOfLivesAndCloseTheStore();
        Assert.DoesNotContain("RateText", Screen());

        RunOutOfLivesAndCloseTheStore();
        Assert.Contains("Text RateText: ", Screen());
        // Rating stores rated = 1 in PlayerPrefs, closes the popup and opens a URL, which shows in
        // the log.
        Tap("Rate");
        Assert.Equal(1, PlayerPrefs.GetInt("rated", 0));
        Assert.DoesNotContain("RateText", Screen());
        Assert.Contains(Log, l => l.StartsWith("[Log] OpenURL: "));

        // Once rated, the popup no longer follows deaths, and after Restart the rated state is
        // read back into ApplicationManager.ratedGame.
        RunOutOfLivesAndCloseTheStore();
        Assert.DoesNotContain("RateText", Screen());
        Restart();
        Assert.True(Singleton<ApplicationManager>.instance.ratedGame);
        NoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClosingTheRatePopupUnpausesUnlessToldNot(bool unpause)
    {
        NewGameToPlay();
        // Closing unpauses only when CallRatePopup was given true; in both cases no rated key is
        // written, and the popup's unpause field reads true afterwards.
        Singleton<GameManager>.instance.CallRatePopup(unpause);
        Tap("RateClose");
        Assert.DoesNotContain("RateText", Screen());
        Assert.Equal(!unpause, Singleton<GameManager>.instance.paused);
        Assert.Equal(unpause ? 1f : 0f, Time.timeScale);
        Assert.False(PlayerPrefs.HasKey("rated"));
        Assert.True(Find<GameManager>().UIManager.ratePopUp.GetComponent<RatePopup>().unpause);
    }

    // Bands of NecroSettings.json: from 0 DVDs 3 lives won up to 5, from 10 4 up to 7, from 20 5 up to 10.
    [Theory]
    [InlineData(9, 5, 3)]
    [InlineData(10, 7, 4)]
    [InlineData(20, 10, 5)]
    public void FreeLivesFollowTheDvdBands(int dvds, int max, int won)
    {
        // 9 DVDs is still below the band starting at 10, so the first band applies.
        Assert.Equal(max, NecroSettings.SETTINGS.GetMaxLivesWonFreely(dvds));
        Assert.Equal(won, NecroSettings.SETTINGS.GetTotalLivesWonFreely(dvds));
    }

    [Theory]
    [InlineData(0, 0, 3)]
    [InlineData(3, 0, 5)]
    [InlineData(1, 20, 6)]
    [InlineData(6, 0, 6)]
    public void AddLivesGivesTheBandsLivesUpToItsCapAndKeepsMore(int lives, int dvds, int expected)
    {
        // Worked cases: 0 lives + 3 = 3; 3 lives + 3 = 6, capped to 5; 1 life with 20 DVDs + 5 =
        // 6, below the cap of 10; 6 lives is already above the cap of 5 and stays 6.
        Assert.Equal(expected, NecroSettings.SETTINGS.AddLives((ushort)lives, dvds));
    }

    [Fact]
    public void LivesCountIsAnUshortThatBuyingWrapsPast65535()
    {
        // 65534 + 5 = 65539, which wraps past the ushort maximum of 65535 to 65539 − 65536 = 3.
        SaveWith(65534);
        StartToMenu();
        Assert.Contains("Text LivesX: x 65534\n", Screen());
        Tap("Store");
        Tap("BuyLives");
        Host.Wait(0.5f);
        Assert.Contains("Text LivesX: x 3\n", Screen());
        Assert.Equal(3, ReadSave().currentLives);
    }
}
