/*
 * Exercises the options screen through the game test harness. Each test seeds PlayerPrefs before
 * the screen opens, then drives it by tapping named objects, sliding sliders or holding keys.
 * Results are read back from the rendered Screen() text, from PlayerPrefs, and from private fields
 * fetched by reflection. OpenMenuOptions is the shared way in for many tests, while the pause and
 * language tests reach options through a started game. Most tests finish with NoErrors to check
 * the log.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 7: the options screen from the main menu and the pause menu, the volume sliders, the
/// toggles, the language carousel, and keyboard navigation doing nothing on this mobile build.
/// </summary>
public class OptionsTests : GameTest
{
    /// <summary>
    /// Leaves the game on the main menu with options open, then waits 0.1 s of game time before any
    /// assertion reads the screen.
    /// </summary>
    private void OpenMenuOptions()
    {
        StartToMenu();
        Tap("Options");
        Host.Wait(0.1f);
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so this reports whether a named object is
    /// currently active in the scene.
    /// </summary>
    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Reads a private instance field by reflection. A wrong name makes GetField return null, so
    /// GetValue throws and the test fails. A wrong T throws on the cast.
    /// </summary>
    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private static AudioSource SfxSource()
    {
        // Picks the SoundManager's single non-looping AudioSource as the effects source. Single
        // throws if there are none or several.
        return Find<SoundManager>().GetComponents<AudioSource>().Single(s => !s.loop);
    }

    [Fact]
    public void OptionsOpenFromTheMainMenuWithTheMobileButtons()
    {
        StartToMenu();
        // Before the tap the slider is absent, so the later Contains checks prove the tap opened
        // options.
        Assert.DoesNotContain("Slider MusicVolume", Screen());

        Tap("Options");
        Host.Wait(0.1f);
        string screen = Screen();
        Assert.Contains("Text OptionsTitle: Options", screen);
        Assert.Contains("Slider MusicVolume = 1", screen);
        Assert.Contains("Button OptionsClose", screen);
        // The mobile layout offers a close button and no back item.
        Assert.DoesNotContain("OptionsBack", screen);

        Tap("OptionsClose");
        Assert.DoesNotContain("OptionsTitle", Screen());
        // Host.Tap returns false once the close button is gone, which shows the screen really
        // closed.
        Assert.False(Host.Tap("OptionsClose"));
        Tap("Options");
        Assert.Contains("Button OptionsClose", Screen());
        NoErrors();
    }

    [Fact]
    public void ClosingOptionsInThePauseMenuSelectsItsSecondItem()
    {
        NewGameToPlay();
        Tap("PauseButton");
        Host.Wait(0.5f);
        // On opening, the pause menu marks Resume as selected.
        Assert.True(Shown("ResumeArrow"));

        Tap("PauseOptions");
        Host.Wait(0.1f);
        string screen = Screen();
        Assert.Contains("Text OptionsTitle: Options", screen);
        Assert.Contains("Button OptionsClose", screen);
        Assert.DoesNotContain("OptionsBack", screen);

        Tap("OptionsClose");
        Assert.DoesNotContain("OptionsTitle", Screen());
        Assert.Contains("Button Resume", Screen());
        // After options close, the marker sits on the options entry rather than returning to
        // Resume.
        Assert.True(Shown("PauseOptionsArrow"));
        Assert.False(Shown("ResumeArrow"));
        NoErrors();
    }

    [Fact]
    public void VolumesStartFromStorageAreStoredPlayedAtAndSurviveARestart()
    {
        // The keys are stored before the menu starts, so the screen and music must take their
        // starting values from storage.
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        PlayerPrefs.SetFloat("SfxVolume", 0.4f);
        OpenMenuOptions();
        Assert.Contains("Music main_intro (volume 0.5)", Screen());
        Assert.Contains("Slider MusicVolume = 0.5", Screen());
        Assert.Contains("Slider SFXVolume = 0.4", Screen());

        Assert.True(Host.Slide("MusicVolume", 0.3f));
        Assert.True(Host.Slide("SFXVolume", 0.6f));
        // Sliding writes through to storage at once. The stored key is "SfxVolume" while the
        // slider is named "SFXVolume".
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("SfxVolume"));
        Assert.Contains("Music main_intro (volume 0.3)", Screen());
        // Tapping Store is expected to play the effects source at the stored 0.6.
        Tap("Store");
        Assert.True(SfxSource().isPlaying);
        Assert.Equal(0.6f, SfxSource().volume);

        // After Restart, both volumes apply before options is even opened.
        Restart();
        Assert.Contains("Music main_intro (volume 0.3)", Screen());
        Assert.Equal(0.6f, SfxSource().volume);
        Tap("Options");
        Assert.Contains("Slider MusicVolume = 0.3", Screen());
        Assert.Contains("Slider SFXVolume = 0.6", Screen());
        NoErrors();
    }

    [Theory]
    [InlineData("Vsync", "Vsync", typeof(VsyncToggleHandler))]
    [InlineData("Vibration", "TouchVibration", typeof(VibrationToggleHandler))]
    [InlineData("ThumbControl", "ThumbControl", typeof(ThumbControlToggleHandler))]
    public void TogglesStartFromStorageStoreAChangeAndSwapTheirSprite(string toggle, string key, System.Type handlerType)
    {
        // Each stored against its default: vsync and vibration default to on, thumb control to off.
        bool stored = toggle == "ThumbControl";
        // Trace for Vibration: stored is false, so TouchVibration is 0 and the screen shows "off".
        // One tap gives "on", stores 1 and swaps in onImage. A second tap restores 0 and offImage.
        PlayerPrefs.SetInt(key, stored ? 1 : 0);
        OpenMenuOptions();
        var go = GameObject.Find(toggle);
        // The handler is looked up by the InlineData type, so Field can read its private sprite
        // fields.
        object handler = go.GetComponent(handlerType);
        Image image = go.GetComponent<Image>();
        Assert.Contains("Toggle " + toggle + (stored ? " on" : " off"), Screen());

        Tap(toggle);
        Assert.Contains("Toggle " + toggle + (stored ? " off" : " on"), Screen());
        Assert.Equal(stored ? 0 : 1, PlayerPrefs.GetInt(key));
        // Assert.Same compares references, so the Image must hold the exact sprite the handler
        // keeps.
        Assert.Same(Field<Sprite>(handler, stored ? "offImage" : "onImage"), image.sprite);

        Tap(toggle);
        Assert.Equal(stored ? 1 : 0, PlayerPrefs.GetInt(key));
        Assert.Same(Field<Sprite>(handler, stored ? "onImage" : "offImage"), image.sprite);
        NoErrors();
    }

    [Fact]
    public void VibrationVibratesOnceWhenTurnedOnNotWhenSetFromStorage()
    {
        OpenMenuOptions();
        Assert.Contains("Toggle Vibration on", Screen());
        // Closing and reopening sets the toggle from storage again, and that must not log a heavy
        // vibration.
        Tap("OptionsClose");
        Tap("Options");
        Assert.DoesNotContain(Log, l => l.Contains("Vibration: heavy"));

        // This first tap turns vibration off, so nothing vibrates; the second tap turns it on and
        // logs exactly one.
        Tap("Vibration");
        Assert.DoesNotContain(Log, l => l.Contains("Vibration: heavy"));
        Tap("Vibration");
        Assert.Single(Log, l => l.Contains("Vibration: heavy"));
        Assert.True(GameSettings.TouchVibration);
    }

    [Fact]
    public void LanguageCarouselStoresTheChoiceAndLaterTextsUseIt()
    {
        PlayerPrefs.SetString("Language", "Español");
        OpenMenuOptions();
        Assert.Contains("Text LanguageValue: Español", Screen());
        // From Español one step right gives English, and one step left returns to Español. Each
        // step is stored at once.
        Tap("LanguageRight");
        Assert.Contains("Text LanguageValue: English", Screen());
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        Tap("LanguageLeft");
        Assert.Contains("Text LanguageValue: Español", Screen());
        Assert.Equal("Español", PlayerPrefs.GetString("Language"));
        Tap("OptionsClose");

        // The test waits through the start of a new game and holds RightArrow for 0.75 s. It then
        // expects an in-level text in the stored language.
        Tap("NewGame");
        Host.Wait(25);
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.75f);
        Host.Release(KeyCode.RightArrow);
        Host.Wait(1);
        Assert.Contains("Text Español: La puerta de delante se abre con un interruptor.", Screen());

        Tap("PauseButton");
        Host.Wait(0.5f);
        Assert.Contains("Text PauseDeaths: Muertes: 0", Screen());
        Tap("PauseOptions");
        // The switch back to English made from the pause menu shows only after resuming and
        // pausing again.
        Tap("LanguageRight");
        Tap("OptionsClose");
        Tap("Resume");
        Host.Wait(0.5f);
        Tap("PauseButton");
        Host.Wait(0.5f);
        Assert.Contains("Text PauseDeaths: Deaths: 0", Screen());
        Assert.Contains("Text PauseProgress: Progress: 0%", Screen());
        NoErrors();
    }

    [Fact]
    public void AnUnknownStoredLanguageShowsNoValueUntilTheFirstStep()
    {
        PlayerPrefs.SetString("Language", "Klingon");
        OpenMenuOptions();
        // An unmatched stored language shows an empty value, hence the line break right after the
        // colon.
        Assert.Contains("Text LanguageValue: \n", Screen());
        // The carousel's private index stays at -1 when the stored value matches no entry.
        Assert.Equal(-1, Field<int>(Find<UI.InteractionsComponent.OneItemCarousel>(), "index"));

        // The first right step from -1 lands on English and stores it.
        Tap("LanguageRight");
        Assert.Contains("Text LanguageValue: English", Screen());
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        NoErrors();
    }

    [Fact]
    public void KeyboardMenuNavigationDoesNothingOnTheMobileBuild()
    {
        OpenMenuOptions();
        string before = Screen();
        // Each key is held and released for 0.2 s apiece. The screen text must come out identical
        // and the SFX item must never get its arrow.
        foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape })
        {
            Host.Hold(key);
            Host.Wait(0.2f);
            Host.Release(key);
            Host.Wait(0.2f);
        }
        Assert.Equal(before, Screen());
        Assert.False(Shown("SFXVolumeItemArrow"));
        NoErrors();
    }

    [Theory]
    [InlineData(3, 2, 1, 0)]
    [InlineData(3, 0, -1, 2)]
    [InlineData(3, 1, 1, 2)]
    public static void CycleIndexWrapsBothWays(int length, int index, int dir, int expected)
    {
        // Worked cases with length 3: index 2 stepping +1 wraps to 0, index 0 stepping -1 wraps to
        // 2, and index 1 stepping +1 simply gives 2.
        Assert.Equal(expected, MathUtils.CycleIndex(length, index, dir));
    }

    [Theory]
    [InlineData("Vsync", "Vsync")]
    [InlineData("Vibration", "TouchVibration")]
    [InlineData("ThumbControl", "ThumbControl")]
    public void TogglesWriteOnlyOnChange(string toggle, string key)
    {
        OpenMenuOptions();
        Tap("OptionsClose");
        // The key is deleted while options is closed, so reopening sets the toggle from a missing
        // key.
        PlayerPrefs.DeleteKey(key);
        Tap("Options");
        // Opening alone must not write the key.
        Assert.False(PlayerPrefs.HasKey(key));

        // Two taps return the toggle to its start, yet the key now exists, so each real change
        // writes.
        Tap(toggle);
        Tap(toggle);
        Assert.True(PlayerPrefs.HasKey(key));
    }

    [Fact]
    public void VsyncIsStoredAsOneOrZero()
    {
        PlayerPrefs.SetInt("Vsync", 2);
        OpenMenuOptions();
        // Shown as on; the toggle's change on opening already writes it back as 1.
        Assert.Contains("Toggle Vsync on", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("Vsync"));

        Tap("Vsync");
        Assert.Equal(0, PlayerPrefs.GetInt("Vsync"));
        // QualitySettings.vSyncCount follows the toggle as 0 or 1.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Tap("Vsync");
        Assert.Equal(1, PlayerPrefs.GetInt("Vsync"));
        Assert.Equal(1, QualitySettings.vSyncCount);
    }
}
