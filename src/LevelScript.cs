/*
 * Runs in each level scene. It hides all Layout children until LevelManager re-enables them after
 * loading and initializes DOTween. If no ApplicationManager exists, it spawns one and starts the
 * game from this scene.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class LevelScript : MonoBehaviour
{
    public GameObject applicationManagerPrefab;
    public LevelEntities levelEntities;
    public IntroLoopSoundData levelTheme;

    private void Awake()
    {
        GameObject layout = GameObject.Find("Layout");
        foreach (Transform child in layout.transform)
        {
            child.gameObject.SetActive(false);
        }

        DOTween.Init();

        ApplicationManager manager = FindObjectOfType<ApplicationManager>();
        if (!manager)
        {
            Instantiate(applicationManagerPrefab);
            Singleton<ApplicationManager>.instance.StartGameFromLevelScene();
        }
    }
}
