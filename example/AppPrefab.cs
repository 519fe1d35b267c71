using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The application prefab: one object holding the managers that live through every scene, the
/// touch buttons and the loading camera.
/// </summary>
internal static class AppPrefab
{
    private static GameObject prefab;

    /// <summary>
    /// The one prefab asset the scenes refer to, made by the first scene that needs it.
    /// </summary>
    internal static GameObject Get()
    {
        if (prefab == null)
        {
            prefab = Create();
        }
        return prefab;
    }

    private static GameObject Create()
    {
        var go = new GameObject("ApplicationManager");
        go.AddComponent<PlatformManager>();
        go.AddComponent<LocalizationManager>();
        go.AddComponent<SoundManager>();
        go.AddComponent<IAPPurchaser>();
        go.AddComponent<AddsManager>();
        var levelManager = go.AddComponent<LevelManager>();
        var applicationManager = go.AddComponent<ApplicationManager>();

        // The on-screen controls of the levels, switched on and off by the application manager.
        var touchButtons = Make.Ui("TouchButtons", go.transform);
        Make.Img("TouchLeft", touchButtons.transform, Color.white);
        Make.Img("TouchRight", touchButtons.transform, Color.white);
        touchButtons.SetActive(false);
        Make.Set(applicationManager, "touchButtons", touchButtons);

        // The camera shown while a level loads. It stays subscribed to the level events for the
        // program's life, so it lives here, with the objects that outlive scene loads.
        var loadingCamera = Make.Go("LoadingCamera", go.transform);
        loadingCamera.AddComponent<Camera>();
        loadingCamera.AddComponent<LoadingCamera>();

        var levels = new List<LevelDic>();
        for (int level = 2; level <= 7; level++)
        {
            levels.Add(new LevelDic { levelName = "Level" + level });
        }
        levelManager.levels = levels.ToArray();

        Host.MakePrefab(go);
        return go;
    }
}
