// Stand-in for the Unity engine's AudioClip and AudioSource (UnityEngine): silent, but they keep time, written for this project.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int samples;
        private int frequency;

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are not kept, so this clip has no channel count,
            // unlike Unity's AudioClip.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>Plays on unscaled time: isPlaying while looping, or until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1f;
        [NonSerialized] private bool playing;
        [NonSerialized] private double playedAt;
        [NonSerialized] private double oneShotUntil = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                double now = Time.unscaledTimeAsDouble;
                bool main = playing && clip != null && (loop || now - playedAt < clip.length);
                return main || now < oneShotUntil;
            }
        }

        public void Play()
        {
            playing = true;
            playedAt = Time.unscaledTimeAsDouble;
        }

        public void Stop()
        {
            playing = false;
            oneShotUntil = -1;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, where it scales the one-shot's
        /// volume; here a one-shot only moves forward the time until which isPlaying reads true.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                oneShotUntil = Math.Max(oneShotUntil, Time.unscaledTimeAsDouble + clip.length);
            }
        }
    }
}
