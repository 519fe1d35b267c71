/*
 * A persistent singleton. On wake it sets up save/load and Social authentication, and outside the
 * editor it initialises the platform and service handlers. Each frame, Update forwards to the
 * platform, service and save/load handlers and then to OnRunUpdate subscribers. Update runs even
 * in the editor, where those handlers were never initialised. It also posts play time to a
 * leaderboard and runs coroutines for other code.
 */
using Cat;
using Cat.LogSystem;
using Cat.SaveLoadSystem;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public class PlatformManager : Singleton<PlatformManager>
{
    private static readonly CatLog<PlatformManager> Log = new CatLog<PlatformManager>();

    public IPlatformHandler Plataform = new MobilePlatformHandler();
    public IPlatformDialogHandler PlatformDialog;

    public IPlatformSaveLoadHandler PlatformSaveLoad;
    public IPlatformServiceHandler PlatformService = new KongregatePlatformService();

    public event Action OnRunUpdate;

    public bool Authenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void AuthenticateGameCenter()
    {
        Social.localUser.Authenticate(success =>
        {
            if (!success)
            {
                Debug.Log("Failed to authenticate");
            }
        });
    }

    protected override void SingletonAwake()
    {
        base.SingletonAwake();
        // Keeps the manager alive across scene loads so the handlers keep getting updates.
        DontDestroyOnLoad(this);

        PlatformSaveLoad = new Cat.SaveLoadSystem.SaveLoad();

        AuthenticateGameCenter();

        // Returning here skips Init on the platform and service handlers, while save/load and
        // authentication are already set up.
        if (Application.isEditor)
            return;

        if (Plataform != null)
            Plataform.Init();

        if (PlatformService != null)
            PlatformService.Init();
    }

    void Update()
    {
        if (Plataform != null)
            Plataform.RunUpdate();

        if (PlatformService != null)
            PlatformService.RunUpdate();

        if (PlatformSaveLoad != null)
            PlatformSaveLoad.RunUpdate();

        if (OnRunUpdate != null)
            OnRunUpdate();
    }

    public void MainMenuEnabled()
    {
    }

    public void MainMenuDisabled()
    {
    }

    // Helper function for the "Save Leaderboard Score" button
    public void SaveLeaderboardScore(float playTime)
    {
        if (Authenticated)
        {
            // Play time is reported in milliseconds: 12.5 becomes 12500, and the cast drops any
            // fraction.
            Social.ReportScore((long)(playTime * 1000), "bestTime_necrosphere", success =>
            {
                if (!success)
                {
                    Debug.LogError("Error posting to leaderboard_playtime");
                }
                else
                {
                    // Records in PlayerPrefs that a score submission succeeded.
                    PlayerPrefs.SetInt("SentLeaderboard", 1);
                }
            });
        }
    }

    public void ProxyStartCoroutine(IEnumerator coroutine)
    {
        // The coroutine runs on this persistent object, so scene changes do not stop it.
        StartCoroutine(coroutine);
    }

    public void ProxyStopCoroutine(IEnumerator coroutine)
    {
        // Stopping works only with the same IEnumerator instance that was passed to
        // ProxyStartCoroutine.
        StopCoroutine(coroutine);
    }
}
