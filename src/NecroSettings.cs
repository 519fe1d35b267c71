/*
 * Game-wide settings asset, loaded lazily from Resources. It holds the sorted checkpoint ids used
 * for progress percentages, the store items and a table of DVD-count tiers. AddLives,
 * GetMaxLivesWonFreely and GetTotalLivesWonFreely all choose the tier the same way and read its
 * TotalLives or LivesWon.
 */
using System.Linq;
using UnityEngine;

public class NecroSettings : ScriptableObject
{
    private static NecroSettings INSTANCE;

    /// <summary>
    /// Loads the asset named "NecroSettings" from a Resources folder on first use and reuses it
    /// after that.
    /// </summary>
    public static NecroSettings SETTINGS
    {
        get { if(INSTANCE == null)
            {
                INSTANCE = Resources.Load<NecroSettings>("NecroSettings");
            }

            return INSTANCE; }
    }

    /// <summary>
    /// AddCheckpoint keeps this array sorted and free of duplicates; GetProgress reads each id's
    /// position in this order.
    /// </summary>
    public int[] checkpoints;

    public bool enableLivesSystem = true;

    [HideInInspector]
    public bool LivesPoolEnabled;

    [Header("LivesPool")]
    public ushort InitialLives;
    public int LivesCountToCallRatePopup;

    public StoreItem[] StoreItems;

    public float PercentageToOfferBuyGame = 7;

    [HideInInspector]
    public bool ShowForcedAdds;

    [HideInInspector]
    public bool InfinityLife;
    [Tooltip("Time in hours to recover life")]
    public float TimeToRecoverLife = 1;
    public ushort amountToRecover = 3;

    [HideInInspector]
    public LivesDataPeerDVD[] LivesDataPeerDvd;

    private ushort _dvdNum = 20;

    /// <summary>
    /// Picks the last tier in array order whose DvdsCollected is at most dvdsCollected; if none
    /// qualifies, an all-zero tier applies. Lives above the tier's TotalLives are returned
    /// unchanged; otherwise LivesWon is added and capped at TotalLives. Example: with tier {5, 3,
    /// 10}, 8 lives and 6 DVDs, 8 + 3 = 11, which is capped to 10.
    /// </summary>
    public ushort AddLives(ushort currenLives, int dvdsCollected)
    {
        LivesDataPeerDVD currentLevel = new LivesDataPeerDVD();
        for (int i = 0; i < LivesDataPeerDvd.Length; i++)
        {
            if (LivesDataPeerDvd[i].DvdsCollected <= dvdsCollected)
            {
                currentLevel = LivesDataPeerDvd[i];
            }
        }

        if(currenLives > currentLevel.TotalLives)
        {
            return currenLives;
        }

        currenLives += currentLevel.LivesWon;

        if(currenLives > currentLevel.TotalLives)
        {
            currenLives = currentLevel.TotalLives;
        }

        return currenLives;
    }

    public ushort GetMaxLivesWonFreely(int dvdsCollected)
    {
        LivesDataPeerDVD currentLevel = new LivesDataPeerDVD();
        
        for (int i = 0; i < LivesDataPeerDvd.Length; i++)
        {
            if (LivesDataPeerDvd[i].DvdsCollected <= dvdsCollected)
            {
                currentLevel = LivesDataPeerDvd[i];
            }
        }

        return currentLevel.TotalLives;
    }

    public ushort GetTotalLivesWonFreely(int dvdsCollected)
    {
        LivesDataPeerDVD currentLevel = new LivesDataPeerDVD();

        for (int i = 0; i < LivesDataPeerDvd.Length; i++)
        {
            if (LivesDataPeerDvd[i].DvdsCollected <= dvdsCollected)
            {
                currentLevel = LivesDataPeerDvd[i];
            }
        }

        return currentLevel.LivesWon;
    }

    /// <summary>
    /// Uses the last matching index. With checkpoints [10, 20, 30, 40], id 20 gives (1 + 1) / 4 *
    /// 100 = 50. An unknown id or an empty array gives 0.
    /// </summary>
    public float GetProgress(int checkpointId)
    {
        int index = -1;
        for (int i = 0; i < checkpoints.Length; i++)
        {
            if (checkpointId == checkpoints[i])
            {
                index = i;
            }
        }
    
        if(index < 0)
        {
            return 0;
        }

        return ((float)(index + 1) / checkpoints.Length) * 100;
    }

    public void AddCheckpoint(int id)
    {
        if (checkpoints.Contains(id))
        {
            return;
        }

        // Grows the array by one, appends the id, then sorts so the array stays ordered.
        System.Array.Resize(ref checkpoints, checkpoints.Length + 1);
        checkpoints[checkpoints.Length - 1] = id;
        System.Array.Sort(checkpoints);
    }

    public void RemoveCheckpoint(int id)
    {
        var updateArray = new System.Collections.Generic.List<int>(checkpoints);
        // List.Remove drops only the first match; an absent id leaves the array unchanged.
        updateArray.Remove(id);
        checkpoints = updateArray.ToArray();
    }
    
}

[System.Serializable]
public class StoreItem
{
    public ushort Price;
    public string UnityProductId;
    public short Lives;
}

[System.Serializable]
public class LivesDataPeerDVD
{
    public ushort DvdsCollected;
    public ushort LivesWon;
    public ushort TotalLives;
}
