using System;
using UnityEngine;

/// <summary>
/// A music theme: the intro plays once, then the loop repeats.
/// </summary>
[Serializable]
public class IntroLoopSoundData
{
    public AudioClip Intro;
    public AudioClip Loop;
}
