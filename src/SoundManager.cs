using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music theme on one looping source and the effects as one-shots on another, at the
/// volumes in GameSettings.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource musicSource;
    private AudioSource sfxSource;

    /// <summary>
    /// The theme as it was started (the intro for an intro and loop pair); null when none plays.
    /// </summary>
    public AudioClip CurrentMusicThemeClip { get; private set; }

    protected override void SingletonAwake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        sfxSource = gameObject.AddComponent<AudioSource>();
        UpdateVolumes();
    }

    public void UpdateVolumes()
    {
        musicSource.volume = GameSettings.InternalMusicVolume;
        sfxSource.volume = GameSettings.InternalSfxVolume;
    }

    public void PlayMusicTheme(AudioClip clip)
    {
        PlayMusicTheme(clip, null);
    }

    /// <summary>
    /// Plays the intro, then the loop over and over. A theme that is already playing goes on
    /// undisturbed.
    /// </summary>
    public void PlayMusicTheme(AudioClip intro, AudioClip loop)
    {
        if (intro == CurrentMusicThemeClip)
        {
            return;
        }

        StopMusicTheme();
        CurrentMusicThemeClip = intro;
        musicSource.clip = intro;
        musicSource.Play();

        if (loop != null)
        {
            StartCoroutine(PlayLoopAfterIntro(intro.length, loop));
        }
    }

    private IEnumerator PlayLoopAfterIntro(float introLength, AudioClip loop)
    {
        // Music keeps its pace while the game is paused.
        yield return new WaitForSecondsRealtime(introLength);
        musicSource.clip = loop;
        musicSource.Play();
    }

    public void StopMusicTheme()
    {
        StopAllCoroutines();
        musicSource.Stop();
        CurrentMusicThemeClip = null;
    }

    /// <summary>
    /// Plays the clip once; a null clip plays nothing.
    /// </summary>
    public void PlayAndDestroy(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        sfxSource.PlayOneShot(clip);
    }

    public void StopAllSFX()
    {
        sfxSource.Stop();
    }
}
