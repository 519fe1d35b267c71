using UnityEngine;

/// <summary>
/// A checkpoint: touching it sets the quick-respawn point, commits the progress made since the
/// last one and saves. A disposable one is used once.
/// </summary>
public class AutoSaveTriggerScript : MonoBehaviour
{
    public bool isDisposble;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }

        GameManager gameManager = Singleton<GameManager>.instance;
        InteractionsManager interactionsManager = Singleton<InteractionsManager>.instance;
        int uid = GetComponent<C2Object>().Uid;

        gameManager.currQuickRespawnerData.currentRespawnPos = (SerializableV2)gameManager.PlayerController._transform.position;
        gameManager.currQuickRespawnerData.cameraState = gameManager.CameraController.cameraStateData;
        gameManager.currQuickRespawnerData.levelName = Singleton<LevelManager>.instance.currLevelName;
        gameManager.LastCheckpoint = uid;

        interactionsManager.SaveCommitedObjs(checkpoint: true);
        interactionsManager.PseudoSaveAutoSave(uid);
        interactionsManager.SaveGame();
        gameManager.UIManager.ShowSaveIndicator();

        if (isDisposble)
        {
            Destroy(gameObject);
        }
    }
}
