/*
 * Shows a countdown to the next free life: TimeToRecoverLife is converted from hours to seconds,
 * and ApplicationManager's currentTimeToRecoverLife is subtracted each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LivesSystemClock : MonoBehaviour
{
    private Text text;
    private ApplicationManager applicationManagerCache;
    private TimeSpan timeSpan;
    private float timeToRecoverLife;
    private int livesLimitToWinFreely;

    private void Awake()
    {
        timeToRecoverLife = NecroSettings.SETTINGS.TimeToRecoverLife * 3600;
        text = GetComponent<Text>();
        applicationManagerCache = Singleton<ApplicationManager>.instance;
        // Fractions are truncated: with 1 hour (3600 s) and currentTimeToRecoverLife at 1200.5,
        // the result is 2399 s, shown as 00:39:59.
        timeSpan = TimeSpan.FromSeconds((int)(timeToRecoverLife - applicationManagerCache.currentTimeToRecoverLife));
        text.text = timeSpan.ToString();
    }

    private void Update()
    {
        timeSpan = TimeSpan.FromSeconds((int)(timeToRecoverLife - applicationManagerCache.currentTimeToRecoverLife));
        text.text = timeSpan.ToString();
    }

    public void SetClockVisible(bool isVisible)
    {
        text.enabled = isVisible;
    }
}
