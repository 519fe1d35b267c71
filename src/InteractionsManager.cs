/*
 * Tracks per-level progress for a platformer and applies it to the scene's doors, zombies,
 * fireballs, torches, notes, collectibles, breakable tiles, autosaves and power-up pickup.
 * Progress is kept in dictionaries that map a level name to a list of object ids. Gameplay calls
 * either record ids straight into these dictionaries or put them in pending "ToCommit" lists;
 * SaveCommitedObjs later merges the pending lists and OnPlayerRespawn discards them. SaveGame and
 * FinalSave turn the dictionaries into a SaveData with one PerLevelSaveData for each key from
 * Level2 to Level7, while ProcessLoadedSaveData does the reverse, rebuilding the dictionaries and
 * restoring the loaded level, and PseudoLoad reapplies the in-memory dictionaries to a freshly
 * loaded scene. Most methods read the current level name from LevelManager and scene objects from
 * levelEntities, so both must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class InteractionsManager : Singleton<InteractionsManager>
{
    /// <summary>
    /// Per-level save data from the last ProcessLoadedSaveData call. When it is set, SaveGame and
    /// FinalSave write their entries into this same dictionary object, so keys they do not rebuild
    /// survive from the loaded save.
    /// </summary>
    [SerializeField]
    private Dictionary<string, PerLevelSaveData> loadedLevelData;

    /// <summary>
    /// Raised at the end of ProcessLoadedSaveData, and only when the save held data for the current
    /// level, after the scene, player, counters and music have been restored.
    /// </summary>
    public static event OnLoadGameAction OnLoadGame;

    /// <summary>
    /// Scene object arrays (doors, zombies, fireballs, torches, notes, spawners, pickup) that
    /// nearly every method indexes without first checking levelEntities itself for null.
    /// </summary>
    public LevelEntities levelEntities;

    /// <summary>
    /// Committed progress: each dictionary maps a level name to the ids of objects already beaten,
    /// used or collected there. These are what the save methods write out, and what PseudoLoad and
    /// the reset methods treat as permanent.
    /// </summary>
    public Dictionary<string, List<int>> beatenLockedDoorsId;
    public Dictionary<string, List<int>> beatenSeqDoorsId;
    public Dictionary<string, List<int>> notesRead;
    public Dictionary<string, List<int>> dvdsCollected;
    public Dictionary<string, List<int>> torchesLit;
    public Dictionary<string, List<int>> brokenSolidTiles;
    public Dictionary<string, List<int>> usedAutosaves;
    
    /// <summary>
    /// Golden notes are kept apart from notesRead, and PseudoLoad restores them from this list
    /// against the golden notes found in the scene.
    /// </summary>
    public Dictionary<string, List<int>> goldenNotesRead;

    /// <summary>
    /// Zombie ids here are final kills. Deaths first go to deadZombiesToCommit and only move here
    /// on a commit with checkpoint true.
    /// </summary>
    public Dictionary<string, List<int>> deadZombies;
    /// <summary>
    /// These two hold objects that are switched on rather than beaten: jump bubble ids and moving
    /// fireball tile ids.
    /// </summary>
    public Dictionary<string, List<int>> activeJumpBubbles;

    /// <summary>
    /// Filled directly by PseudoSaveAutoFireball when SetAutofireballState stops a fireball, with
    /// no pending stage.
    /// </summary>
    public Dictionary<string, List<int>> beatenAutoFireballs;
    public Dictionary<string, List<int>> activeMovingFireballs;

    /// <summary>
    /// Pending progress for the current attempt. SaveCommitedObjs moves the current level's lists
    /// into the matching committed dictionaries, and OnPlayerRespawn clears them, so a death before
    /// a save undoes these doors and kills.
    /// </summary>
    public Dictionary<string, List<int>> beatenLockedDoorsToCommit;
    public Dictionary<string, List<int>> beatenSeqDoorsIdToCommit;
    public Dictionary<string, List<int>> deadZombiesToCommit;

    public delegate void OnLoadGameAction();


    void Start()
    {
        DOTween.Init();
    }


    void OnEnable()
    {
        // Subscribes to the static respawn event. The matching unsubscribe in OnDisable stops the
        // static event from holding a reference to a disabled manager.
        PlayerController.OnPlayerRespawn += OnPlayerRespawn;
    }


    void OnDisable()
    {
        PlayerController.OnPlayerRespawn -= OnPlayerRespawn;
    }


    /// <summary>
    /// Called for a locked-door switch. It opens every door the switch controls, queues doorId as a
    /// pending commit, then marks the switch used.
    /// </summary>
    internal void OpenLockedDoor(int doorId, ref DoorSwitch doorSwitch)
    {
        for (int i = 0; i < doorSwitch.doorsToOpen.Count; i++)
        {
            // Each entry of doorsToOpen is cast directly to DoorLockedBehaviour, so a door of any
            // other type makes the cast throw InvalidCastException.
            DoorLockedBehaviour door = (DoorLockedBehaviour)doorSwitch.doorsToOpen[i];
            door.Unlock();
            door.Open(forceEvent: false);
        }

        // The door sound only plays when the switch is visible, so switches off screen open their
        // doors silently.
        if (doorSwitch.IsVisible) 
            Singleton<GameManager>.instance.PlayDoorOpenAudio();

        // This is only pending. OnPlayerRespawn clears beatenLockedDoorsToCommit, so the door
        // stays open across a respawn only if SaveCommitedObjs runs first.
        CommitSaveLockedDoor(doorId);
        doorSwitch.UnlockDoor(commit: true);
    }
    
    /// <summary>
    /// Sequential doors open after their switches are hit in order. Each door's lastDoorSwitch
    /// holds the seqOrder it expects next. A matching switch advances the counter and is marked
    /// used, and once the counter passes switchAmount the door opens and its own doorId, not the
    /// doorId argument, is queued for commit. Example: switchAmount 3, counter 3, switch with
    /// seqOrder 3 pressed: the counter becomes 4, 4 - 1 == 3, so the door unlocks.
    /// </summary>
    internal void OpenSequentialDoor(int doorId, ref DoorSeqSwitch doorSeqSwitch)
    {
        for (int i = 0; i < doorSeqSwitch.doorsToOpen.Count; i++)
        {
            DoorSeqBehaviour door = (DoorSeqBehaviour)doorSeqSwitch.doorsToOpen[i];
            if (door.lastDoorSwitch == doorSeqSwitch.seqOrder)
            {
                // The counter is advanced before the completion test, so the test counts this
                // switch.
                door.lastDoorSwitch++;
                doorSeqSwitch.UnlockDoor(commit: true);

                if (door.lastDoorSwitch - 1 == doorSeqSwitch.switchAmount)
                {
                    door.Unlock();
                    door.Open(forceEvent: true);
                    CommitSaveSeqdDoor(door.doorId);
                }                
            }
            else
            {

                // Any switch hit out of order resets the door's expected order and tells the
                // switch it was wrong, so the sequence must start again.
                door.ResetSwitchOrder();
                doorSeqSwitch.WrongSwitch();
            }
        }
    }
    
    /// <summary>
    /// Locks every timed switch paired with a door whose doorId matches. Pairs whose switch is not
    /// a DoorTimedSwitch are skipped by the as-cast.
    /// </summary>
    internal void LockTimedDoorSwitches(int doorId)
    {
        for (int i = 0; i < levelEntities.timedDoorList.Length; i++)
        {
            DoorLockPair doorLockPair = levelEntities.timedDoorList[i];
            if (doorLockPair.door.doorId == doorId)
            {
                DoorTimedSwitch doorSwitch = doorLockPair.doorSwitch as DoorTimedSwitch;
                if (doorSwitch != null)
                {
                    doorSwitch.Lock();
                }
            }
        }
    }

    /// <summary>
    /// Opens all doors of a timed switch. The first flag lets only the first door play its effect
    /// when several open together. Doors that are not DoorTimedBehaviour are unlocked but not
    /// opened. The switch is unlocked with commit false and nothing is queued, so timed doors are
    /// never saved and ResetAllTimedDoors closes them on respawn.
    /// </summary>
    internal void OpenTimedDoor(int doorId, ref DoorTimedSwitch doorSwitch)
    {
        bool first = true;
        for (int i = 0; i < doorSwitch.doorsToOpen.Count; i++)
        {            
            doorSwitch.doorsToOpen[i].Unlock();

            DoorTimedBehaviour door = doorSwitch.doorsToOpen[i] as DoorTimedBehaviour;
            if (door != null)
            {
                door._Open(forceEvent: false, playFX: first);
            }          

            first = false;
        }

        doorSwitch.UnlockDoor(commit: false);
    }


    /// <summary>
    /// Wakes zombies within 8 units of the player and disables the rest, skipping any zombie whose
    /// death is pending in deadZombiesToCommit for the current level. Distance is measured from the
    /// PlayerController's transform. The optional clip plays once, and only if at least one woken
    /// zombie was active and alive beforehand.
    /// </summary>
    internal void ActivateNearbyZombies(Vector3 playerPos, AudioClip awakeFireballClip = null)
    {
        uint countAwokens = 0;

        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        ZombieBehaviour[] _zombies = null;

        if (deadZombiesToCommit != null)
        {
            List<int> uncommitedZombieIdList;
            // TryGetValue leaves the list null when the level has no pending kills, and that case
            // falls through to using every zombie.
            deadZombiesToCommit.TryGetValue(currLevel, out uncommitedZombieIdList);
            if (uncommitedZombieIdList != null)
            {
                // Keeps zombies whose enemyId matches none of the pending ids. For example,
                // pending [4, 9] leaves out zombies 4 and 9.
                _zombies = (from p in levelEntities.zombies
                            where uncommitedZombieIdList.All(p2 => p2 != p.enemyId)
                            select p)
                            .ToArray();
            }
            else
            {
                _zombies = levelEntities.zombies;
            }

        }
        else
        {
            _zombies = levelEntities.zombies;
        }

        if (_zombies != null)
        {
            for (int i = 0; i < _zombies.Length; ++i) 
            {
                ZombieBehaviour zombie = _zombies[i];
                if (zombie != null) 
                {
                    float dist = Vector3.Distance(Singleton<GameManager>.instance.PlayerController.transform.position, zombie.transform.position);
                    if (dist <= 8) 
                    {
                        // Counted before AwakeZombie runs, so it reflects the zombie's state
                        // before waking.
                        if (zombie.gameObject.activeSelf && !zombie.IsDead)
                            ++countAwokens;

                        zombie.AwakeZombie();
                    } else if (dist > 8) {
                        zombie.DisableZombie (); 
                    }
                }
            }
        }

        if (awakeFireballClip != null && countAwokens > 0)
        {
            Singleton<SoundManager>.instance.PlayAndDestroy(awakeFireballClip);
        }
    }

    /// <summary>
    /// Places the player and camera at a given point and starts the level's theme from the scene's
    /// LevelScript. FindObjectOfType returns null when none exists, and the member access that
    /// follows then throws.
    /// </summary>
    internal void SetPlayerStartingPosition(Vector3 pos)
    {
        Singleton<GameManager>.instance.SetPlayerPosition(pos);
        Singleton<GameManager>.instance.CenterCamera(pos);

        LevelScript levelScript = FindObjectOfType<LevelScript>();
        Singleton<SoundManager>.instance.PlayMusicTheme(levelScript.levelTheme.Intro, levelScript.levelTheme.Loop);
    }

    /// <summary>
    /// Places the player at the spawner with the given PlayerSpawnerID and sets camera and
    /// quick-respawn state from it. First throws InvalidOperationException if no spawner has that
    /// id. Offsets are stored in hundredths of a unit, so playerOffsetX 50 puts the player 0.5
    /// units right of the spawner.
    /// </summary>
    internal void SetPlayerStartingPosition(int destinationSpawner)
    {
        PlayerSpawnerData playerSpawner = levelEntities.playerSpawners.First(x => x.PlayerSpawnerID == destinationSpawner);

        Vector3 pos = playerSpawner.transform.position + (Vector3.right * playerSpawner.playerOffsetX) * 0.01f;
        Singleton<GameManager>.instance.SetPlayerPosition(pos);

        // Worked example: CameraStartPos (200, 100) becomes (2, 1), then (1.78, 0.89) after the
        // 0.89 scale, and the camera centres at the player position plus that.
        Vector3 camCenter = playerSpawner.CameraStartPos* 0.01f;
        camCenter *= 0.89f;
        Singleton<GameManager>.instance.CenterCamera(pos + camCenter);

        // After the reset, horizontal camera follow is halted and the x offset is set to the
        // negative of the same scaled x, -1.78 in the example above.
        Singleton<GameManager>.instance.CameraController.ResetCamera();
        Singleton<GameManager>.instance.CameraController.HaltX = true;
        Singleton<GameManager>.instance.CameraController.cameraOffset.x = -(playerSpawner.CameraStartPos.x * 0.01f) * 0.89f;

        // The spawn point becomes the quick-respawn point, along with the camera state after the
        // reset. SaveGame later writes this point as the player position.
        Singleton<GameManager>.instance.currQuickRespawnerData.currentRespawnPos = (SerializableV2)pos;
        Singleton<GameManager>.instance.currQuickRespawnerData.cameraState = Singleton<GameManager>.instance.CameraController.cameraStateData;
        Singleton<GameManager>.instance.currQuickRespawnerData.levelName = Singleton<LevelManager>.instance.currLevelName;
    }

    /// <summary>
    /// Switches auto fireballs within 8 units of the player on or off, ignoring those already
    /// beaten in this level. Turning on lets a fireball chase and plays the clip once for each
    /// fireball newly turned on. Turning off stops any chasing fireball and records it straight
    /// into beatenAutoFireballs with no pending step, so it is excluded from later resets and
    /// destroyed on the next load.
    /// </summary>
    internal void SetAutofireballState(bool active, AudioClip awakeClip)
    {
        List<AutoFireballBehaviour> autos = GetUnsavedAutoFireballs();

        if (autos != null)
        {
            for (int i = 0; i < autos.Count; i++)
            {
                AutoFireballBehaviour fireball = autos[i];
                if (fireball != null)
                {
                    // The radius is measured from the fireball to the PlayerController's
                    // transform.
                    if (Vector3.Distance(fireball.transform.position, Singleton<GameManager>.instance.PlayerController.transform.position) <= 8f)
                    {
                        if (active)
                        {
                            if (!fireball.canChasePlayer)
                            {
                                fireball.canChasePlayer = true;
                                Singleton<SoundManager>.instance.PlayAndDestroy(awakeClip);
                            }
                        }
                        else
                        {
                            if (fireball.canChasePlayer)
                            {
                                fireball.Stop();
                                // The id recorded is the fireball's C2Object Uid, the same id
                                // GetUnsavedAutoFireballs and ProcessLoadedSaveData match against.
                                PseudoSaveAutoFireball(fireball.GetComponent<C2Object>().Uid);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches by reference, marks the zombie beaten and hides it. It neither destroys the zombie
    /// nor records its id, so callers that want it gone follow up with Destroy, as
    /// ProcessLoadedSaveData and PseudoLoad do.
    /// </summary>
    internal void KillZombie(ZombieBehaviour zombie)
    {
        for (int i = 0; i < levelEntities.zombies.Length; ++i)
        {
            ZombieBehaviour auxZombie = levelEntities.zombies[i];
            if (zombie == auxZombie)
            {
                auxZombie.isBeaten = true;
                auxZombie.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the zombies of levelEntities whose ids are not committed as dead for the current
    /// level. The result is always a new list, so callers can iterate it while zombie state
    /// changes.
    /// </summary>
    private List<ZombieBehaviour> GetUnsavedZombies()
    {        
        string currLvl = Singleton<LevelManager>.instance.currLevelName;
        
        List<ZombieBehaviour> zombies;

        if (deadZombies != null)
        {
            List<int> zombieIdList = null;

            deadZombies.TryGetValue(currLvl, out zombieIdList);

            if (zombieIdList == null || zombieIdList.Count == 0)
            {
                zombies = new List<ZombieBehaviour>(levelEntities.zombies);
            }
            else
            {
                // Example: committed dead ids [2, 5] keep every zombie except those with enemyId 2
                // or 5.
                zombies = levelEntities.zombies.Where(p => zombieIdList.All(p2 => p2 != p.enemyId)).ToList();
            }
            
        }
        else
        {
            zombies = new List<ZombieBehaviour>(levelEntities.zombies);
        }

        return zombies;
    }

    /// <summary>
    /// Returns the auto fireballs not committed as beaten in this level. When there are beaten ids,
    /// null entries are filtered out too. When there are none, the result is a copy of the full
    /// array, which may include nulls, so callers check each entry.
    /// </summary>
    private List<AutoFireballBehaviour> GetUnsavedAutoFireballs()
    {

        List<AutoFireballBehaviour> autos = null;

        if (beatenAutoFireballs != null)
        {
            List<int> beatenIds;
            beatenAutoFireballs.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out beatenIds);

            if (beatenIds != null && beatenIds.Count > 0)
            {
                autos = 
                    levelEntities.autoFireballs.Where(p => p != null)// remove null
                                                .Where(p => beatenIds.All(p2 => p2 != p.GetComponent<C2Object>().Uid)) //remove beatenFireballs
                                                .ToList();
            }
        }

        return autos ?? new List<AutoFireballBehaviour>(levelEntities.autoFireballs);
    }

    /// <summary>
    /// Stops only zombies whose isActive flag is set.
    /// </summary>
    internal void StopZombies()
    {
        for (int i = 0; i < levelEntities.zombies.Length; i++)
        {
            ZombieBehaviour zom = levelEntities.zombies[i];

            if (zom != null && zom.isActive)
            {
                zom.Stop();
            }
        }
    }

    /// <summary>
    /// Resets every unbeaten auto fireball. The if (fireball) test uses Unity's object truth check,
    /// which is also false for destroyed fireballs.
    /// </summary>
    internal void ResetAutoFireballs()
    {
        if (levelEntities.autoFireballs != null)
        {
            List<AutoFireballBehaviour> autos = GetUnsavedAutoFireballs();

            if (autos != null)
            {
                for (int i = 0; i < autos.Count; i++)
                {
                    AutoFireballBehaviour fireball = autos[i];

                    if (fireball)
                    {
                        fireball.Reset();
                    }
                }
            }

        }
    }

    /// <summary>
    /// Typed wrappers used when building PerLevelSaveData. Each returns a copy of the level's list,
    /// or null when the dictionary or the level key is missing.
    /// </summary>
    private int[] GetAllDeadZombieIds(string levelName)
    {
        return GetBeatenObjects(levelName, ref deadZombies);
    }

    private int[] GetBeatenSeqDoors(string levelName)
    {
        return GetBeatenObjects(levelName, ref beatenSeqDoorsId);
    }

    private int[] GetBeatenLockedDoors(string levelName)
    {
        return GetBeatenObjects(levelName, ref beatenLockedDoorsId);
    }

    private int[] GetLitTorchesIds(string levelName)
    {
        return GetBeatenObjects(levelName, ref torchesLit);
    }

    private int[] GetUsedAutosaves(string levelName)
    {
        return GetBeatenObjects(levelName, ref usedAutosaves);
    }

    private int[] GetReadNotes(string levelName)
    {
        return GetBeatenObjects(levelName, ref notesRead);
    }

    private int[] GetCollectedCollectibles(string levelName)
    {
        return GetBeatenObjects(levelName, ref dvdsCollected);
    }
    
    private int[] GetReadGoldenNotes(string levelName)
    {
        return GetBeatenObjects(levelName, ref goldenNotesRead);
    }

    private int[] GetBrokenSolidTiles(string levelName)
    {
        return GetBeatenObjects(levelName, ref brokenSolidTiles);
    }

    private int[] GetBeatenAutoFireballs(string levelName)
    {
        return GetBeatenObjects(levelName, ref beatenAutoFireballs);
    }

    private int[] GetActiveJumpBubbles(string levelName)
    {
        return GetBeatenObjects(levelName, ref activeJumpBubbles);
    }

    /// <summary>
    /// Returns a fresh array, so the saved data does not share the live list. Null, not an empty
    /// array, means there is no record.
    /// </summary>
    private int[] GetBeatenObjects(string levelName, ref Dictionary<string, List<int>> beatenObjs)
    {
        if (beatenObjs == null)
        {
            return null;
        }
        List<int> objsIdList;
        beatenObjs.TryGetValue(levelName, out objsIdList);
        if (objsIdList == null)
        {
            return null;
        }
        return objsIdList.ToArray();
    }

    /// <summary>
    /// Queues every remaining zombie as a pending kill and destroys it, then commits with
    /// checkpoint true so the ids move into deadZombies and the next save writes them.
    /// </summary>
    internal void WipeZombies()
    {
        for (int i = 0; i < levelEntities.zombies.Length; ++i)
        {
            ZombieBehaviour auxZombie = levelEntities.zombies[i];

            // Unity's overloaded null test on gameObject skips zombies that were already
            // destroyed.
            if (auxZombie != null && auxZombie.gameObject != null)
            {
                CommitSaveZombie(auxZombie.enemyId, auxZombie);
                Destroy(auxZombie.gameObject);
            }
        }

        SaveCommitedObjs(checkpoint: true);
    }

    #region SAVE&LOAD
    /// <summary>
    /// Applies a loaded SaveData. It rebuilds the in-memory dictionaries from every level and
    /// adjusts powerUpLevel from checkpoint progress. When the save has an entry for the current
    /// level, it also restores that level's doors, torches, zombies, autosaves, tiles, jump
    /// bubbles, fireballs, respawn point, player, camera, game counters and music before raising
    /// OnLoadGame. A null saveData does nothing.
    /// </summary>
    public void ProcessLoadedSaveData(SaveData saveData)
    {
        if (saveData != null)
        {
            string currentLevelName = Singleton<LevelManager>.instance.currLevelName;

            Dictionary<string, PerLevelSaveData> perLevelDict = saveData.perLevelSaveDataDictionary;
            // Kept so that SaveGame and FinalSave later write into the same dictionary object.
            loadedLevelData = perLevelDict;
            if (perLevelDict != null)
            {
                // Cleared first because LoadSinglePseudoDic only adds a level key that is missing,
                // so stale entries would otherwise win over the loaded ones.
                ClearPseudoSaveDics();
                LoadPseudoDics(perLevelDict);
            }

            int checkpoint = saveData.lastCheckpoint;
            // Progress value the settings return for the last checkpoint. The thresholds below
            // compare it against fixed percentages.
            float levelpercent = NecroSettings.SETTINGS.GetProgress(checkpoint);

            bool liberateGlove = false;
            bool liberateEverything = false;

            // Checks Level2 through Level6, with i running from 2 to 6. Any broken solid tile in
            // any of them sets liberateGlove.
            for (int i = 2; i < 7; i++)
            {
                // Keys take the form Level plus the number, so i = 3 gives Level3, the same form
                // the save loops use.
                var key = "Level" + i.ToString();
                if (perLevelDict != null && perLevelDict.ContainsKey(key))
                {
                    if (perLevelDict[key].brokenSolidTiles != null)
                    {
                        if (perLevelDict[key].brokenSolidTiles.Length > 0)
                        {
                            liberateGlove = true;
                        }
                    }
                }
            }

            // liberateEverything is set when Level5's broken tiles include any of four specific
            // tile uids.
            if (perLevelDict != null && perLevelDict.ContainsKey("Level5"))
            {
                if (perLevelDict["Level5"].brokenSolidTiles != null)
                {
                    if (perLevelDict["Level5"].brokenSolidTiles.Length > 0)
                    {
                        var brokenTiles = perLevelDict["Level5"].brokenSolidTiles;
                        foreach (var item in brokenTiles)
                        {
                            if (item == 90 || item == 103 || item == 108 || item == 1231)
                            {
                                liberateEverything = true;
                            }
                        }
                    }
                }
            }



            // powerUpLevel is a bit set. Outside Level7: at 37 or more it becomes 15 (1|2|4|8) if
            // bit 8 was set, otherwise 7 (1|2|4). From 30 up to 37, bits 1 and 2 are added, or the
            // whole value becomes 7 when liberateEverything is set. From 18 up to 30, bit 1 is
            // added, plus bit 2 when liberateGlove is set. Below 18 it is unchanged. Example: 0 at
            // progress 33 gives 0|3 = 3, or 7 with liberateEverything.
            if (currentLevelName != "Level7")
            {
                if (levelpercent >= 37f)
                {
                    if ((saveData.powerUpLevel & 8) != 0) ///soulbound detected
                    {
                        // Both branches assign rather than OR, so other bits are replaced; for
                        // example, a value of 16 becomes 7.
                        saveData.powerUpLevel = 15; //trust me. i have to do this to keep the powerups
                                                    //in case somebody's savefile has the soulbound pup
                    }
                    else
                        saveData.powerUpLevel = 7;
                }
                else if (levelpercent >= 30f && levelpercent < 37f)
                {
                    saveData.powerUpLevel |= 1 | 2;
                    if (liberateEverything == true)
                    {
                        saveData.powerUpLevel = 7;
                    }
                }
                else if (levelpercent >= 18f && levelpercent < 30f)
                {
                    saveData.powerUpLevel |= 1;
                    if (liberateGlove == true)
                    {
                        saveData.powerUpLevel |= 1 | 2;
                    }
                }

            }
            else
            {
                // In Level7 the bits only grow: 90 or more sets 31 (1|2|4|8|16), 85 adds 1|2|4|8,
                // 79 adds 1|2|4 and 73 adds 1. Below 73 nothing changes.
                if (levelpercent >= 90f)
                {
                    saveData.powerUpLevel = 31;
                }
                else if (levelpercent >= 85f)
                {
                    saveData.powerUpLevel |= 1 | 2 | 4 | 8;
                }
                else if (levelpercent >= 79f)
                {
                    saveData.powerUpLevel |= 1 | 2 | 4;
                }
                else if (levelpercent >= 73f)
                {
                    saveData.powerUpLevel |= 1;
                }
            }

            // Marks this level's pickup as collected if the adjusted value already holds its flag.
            // This runs even when the save has no entry for the current level.
            SetLevelPUPState((PowerUpLevels)saveData.powerUpLevel); /// THIS IS BECAUSE OF THE PUP DISAPPERING UNLESS COLLECTED

            // Everything below runs only when the save has data for the current level, including
            // the GameManager counters, the music and OnLoadGame.
            if (perLevelDict != null && perLevelDict.ContainsKey(currentLevelName))
            {
                PerLevelSaveData currLvlSaveData = perLevelDict[currentLevelName];

                #region loadsaveddata
                // For each torch, every saved lit uid is compared with the torch's C2Object Uid,
                // and matching torches are lit through LoadLightUp.
                if (currLvlSaveData.litTorches != null)
                    foreach (TorchBehaviour aux in levelEntities.torches)
                    {
                        if (aux != null)
                        {
                            for (int i = 0; i < currLvlSaveData.litTorches.Length; i++)
                            {
                                int litId = currLvlSaveData.litTorches[i];

                                if (litId == aux.GetComponent<C2Object>().Uid)
                                {
                                    aux.LoadLightUp();
                                }
                            }
                        }
                    }

                // Beaten sequential and locked doors are forced open and their switches unlocked
                // with commit false, because the ids are already in the committed dictionaries
                // rebuilt above.
                if (levelEntities.seqDoorList != null && currLvlSaveData.beatenSeqDoorIds != null)
                {
                    foreach (DoorLockPair door in levelEntities.seqDoorList)
                    {
                        for (int i = 0; i < currLvlSaveData.beatenSeqDoorIds.Length; i++)
                        {
                            int beatenId = currLvlSaveData.beatenSeqDoorIds[i];

                            if (door.door.doorId == beatenId)
                            {
                                door.door.ForceOpen();
                                door.doorSwitch.UnlockDoor(commit: false);
                            }
                        }
                    }
                }

                if (levelEntities.lockedDoorList != null && currLvlSaveData.beatenLockedDoorIds != null)
                {
                    foreach (DoorLockPair door in levelEntities.lockedDoorList)
                    {
                        for (int i = 0; i < currLvlSaveData.beatenLockedDoorIds.Length; i++)
                        {
                            int beatenId = currLvlSaveData.beatenLockedDoorIds[i];

                            if (door.door.doorId == beatenId)
                            {
                                door.door.ForceOpen();
                                door.doorSwitch.UnlockDoor(commit: false);
                            }
                        }
                    }
                }

                // Committed kills are hidden by KillZombie and then destroyed.
                if (levelEntities.zombies != null)
                {
                    if (currLvlSaveData.beatenZombieIds != null)
                    {
                        foreach (ZombieBehaviour zombie in levelEntities.zombies)
                        {
                            for (int i = 0; i < currLvlSaveData.beatenZombieIds.Length; i++)
                            {
                                int beatenId = currLvlSaveData.beatenZombieIds[i];

                                // Unity's Destroy takes effect at the end of the frame, so the
                                // loop can continue over this zombie. Afterwards the array slot
                                // reads as null through Unity's null test.
                                if (zombie.enemyId == beatenId)
                                {
                                    KillZombie(zombie);
                                    Destroy(zombie.gameObject);
                                }
                            }
                        }
                    }

                    // Pending kills from the save go back into deadZombiesToCommit for this level,
                    // replacing any list there. Those zombies are made inactive and hidden but
                    // kept, so a checkpoint commit can still destroy them or a respawn can clear
                    // the pending list.
                    if (currLvlSaveData.uncommitedDeadZombieIds != null)
                    {
                        //find uncommited dead zombies
                        var targetUncommitedZombies = new List<int>(currLvlSaveData.uncommitedDeadZombieIds);
                        // Called for its side effect of creating deadZombiesToCommit when it is
                        // null, so the indexer assignment below has a dictionary. The list it
                        // returns is replaced straight away.
                        var dicUncommitedZombies = TryGetListFromDictionary(ref deadZombiesToCommit);
                        dicUncommitedZombies = targetUncommitedZombies;

                        deadZombiesToCommit[currentLevelName] = dicUncommitedZombies;

                        foreach (ZombieBehaviour zombie in levelEntities.zombies)
                        {
                            if (zombie != null)
                            {
                                for (int i = 0; i < currLvlSaveData.uncommitedDeadZombieIds.Length; i++)
                                {
                                    int beatenId = currLvlSaveData.uncommitedDeadZombieIds[i];

                                    if (zombie.enemyId == beatenId)
                                    {
                                        zombie.isActive = false;
                                        zombie.gameObject.SetActive(false);
                                    }
                                }
                            }
                        }

                    }

                    // Handles zombies that were alive and awake at save time. Each one's scene
                    // position is kept in initialPosition, the zombie is moved to the saved
                    // position, flagged as moved and woken.
                    if (currLvlSaveData.activeZombiesPos != null)
                    {
                        foreach (ZombieBehaviour zombie in levelEntities.zombies)
                        {
                            if (zombie != null)
                            {
                                for (int i = 0; i < currLvlSaveData.activeZombiesPos.Length; ++i)
                                {
                                    ActiveZombieSaveData activeZombieData = currLvlSaveData.activeZombiesPos[i];
                                    if (zombie.enemyId == activeZombieData.id)
                                    {
                                        zombie.initialPosition = zombie.transform.position;
                                        zombie.transform.position = (Vector3)activeZombieData.position;
                                        zombie.modifiedInitialPos = true;

                                        zombie.AwakeZombie();
                                    }
                                }
                            }
                        }
                    }
                }

                // Used autosave triggers are matched by C2Object Uid. Destroy here removes the
                // AutoSaveTriggerScript component and leaves its GameObject, whereas PseudoLoad
                // destroys the whole object.
                AutoSaveTriggerScript[] autoSavePoints = GameObject.FindObjectsOfType<AutoSaveTriggerScript>();

                if (autoSavePoints != null)
                {
                    if (currLvlSaveData.autosavesUsed != null)
                    {
                        foreach (AutoSaveTriggerScript autoSavePoint in autoSavePoints)
                        {
                            for (int i = 0; i < currLvlSaveData.autosavesUsed.Length; i++)
                            {
                                int beatenId = currLvlSaveData.autosavesUsed[i];
                                if (autoSavePoint.GetComponent<C2Object>().Uid == beatenId)
                                {
                                    Destroy(autoSavePoint);
                                }
                            }
                        }
                    }
                }

                // Breakable tiles are found by tag, and each saved uid destroys the matching tile
                // GameObject.
                GameObject[] solidTileGos = GameObject.FindGameObjectsWithTag("SolidTileBreakable");

                if (solidTileGos != null)
                {
                    if (currLvlSaveData.brokenSolidTiles != null)
                    {
                        foreach (GameObject tile in solidTileGos)
                        {
                            for (int i = 0; i < currLvlSaveData.brokenSolidTiles.Length; i++)
                            {
                                int beatenId = currLvlSaveData.brokenSolidTiles[i];
                                if (tile.GetComponent<C2Object>().Uid == beatenId)
                                {
                                    Destroy(tile);
                                }
                            }
                        }
                    }
                }

                // Jump bubbles match on JumpBehaviour.jumpId rather than C2Object Uid. Every
                // Jump-tagged object needs a JumpBehaviour, or GetComponent returns null and the
                // access throws.
                GameObject[] jumpGos = GameObject.FindGameObjectsWithTag("Jump");

                if (jumpGos != null)
                {
                    if (currLvlSaveData.activeJumpBubbles != null)
                    {
                        foreach (GameObject jump in jumpGos)
                        {
                            for (int i = 0; i < currLvlSaveData.activeJumpBubbles.Length; i++)
                            {
                                int activeId = currLvlSaveData.activeJumpBubbles[i];
                                JumpBehaviour jumpBehaviour = jump.GetComponent<JumpBehaviour>();
                                if (jumpBehaviour.jumpId == activeId)
                                {
                                    jumpBehaviour.Activate();
                                }
                            }
                        }
                    }
                }

                AutoFireballBehaviour[] autoFireballBehaviours = levelEntities.autoFireballs;
                if (autoFireballBehaviours != null)
                {
                    if (currLvlSaveData.beatenAutoFireballs != null)
                    {
                        foreach (AutoFireballBehaviour autoFireball in autoFireballBehaviours)
                        {
                            // C2Object is fetched on every auto fireball, so each one must carry
                            // that component.
                            int uid = autoFireball.GetComponent<C2Object>().Uid;
                            for (int i = 0; i < currLvlSaveData.beatenAutoFireballs.Length; i++)
                            {
                                int beatenId = currLvlSaveData.beatenAutoFireballs[i];
                                if (uid == beatenId)
                                {
                                    Destroy(autoFireball.gameObject);
                                }
                            }
                        }
                    }
                }

                // Moving fireball tiles saved as active get their SineBehaviour enabled and set to
                // the saved time. The assignment inside the if relies on Unity's object truth
                // test, so tiles without a SineBehaviour are skipped.
                FireballTileId[] fireballTileIds = levelEntities.fireballTiles;
                if (fireballTileIds != null)
                {
                    if (currLvlSaveData.activeFireballTilesData != null)
                    {
                        foreach (FireballTileId fireballTileId in fireballTileIds)
                        {
                            if (fireballTileId != null)
                            {
                                int id = fireballTileId.GetComponent<FireballTileId>().id;
                                for (int i = 0; i < currLvlSaveData.activeFireballTilesData.Length; i++)
                                {
                                    MovingFireballSaveData fireballSaveData = currLvlSaveData.activeFireballTilesData[i];
                                    if (fireballSaveData.id == id)
                                    {

                                        SineBehaviour fireballSineBehavior = null;
                                        if (fireballSineBehavior = fireballTileId.GetComponent<SineBehaviour>())
                                        {
                                            fireballSineBehavior.enabled = true;
                                            fireballSineBehavior.SetTime(fireballSaveData.time);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Quick-respawn data is copied field by field into GameManager's current record.
                QuickRespawnerData lastQuickRespawner = currLvlSaveData.lastQuickRespawner;
                Singleton<GameManager>.instance.currQuickRespawnerData.currentRespawnPos = lastQuickRespawner.currentRespawnPos;
                Singleton<GameManager>.instance.currQuickRespawnerData.cameraState = lastQuickRespawner.cameraState;
                Singleton<GameManager>.instance.currQuickRespawnerData.playerFacingDirection = lastQuickRespawner.playerFacingDirection;
                Singleton<GameManager>.instance.currQuickRespawnerData.levelName = lastQuickRespawner.levelName;

                // The player position comes from loadedLevelData, which is the same dictionary as
                // perLevelDict here. The position is pushed out of any overlapping door before the
                // camera is centred and the player placed.
                Vector3 playerPos = (Vector3)loadedLevelData[currentLevelName].playerPosition;
                HandleDoorOverlap(ref playerPos);
                Singleton<GameManager>.instance.CameraController.CenterCamera(playerPos);
                // The saved camera state is applied after CenterCamera has run.
                Singleton<GameManager>.instance.CameraController.cameraStateData = currLvlSaveData.currCameraState;
                Singleton<GameManager>.instance.SetPlayerPosition(playerPos);


                //player pup level
                Singleton<GameManager>.instance.SetPlayerPupLevel(saveData.powerUpLevel);

                //Game save data
                Singleton<GameManager>.instance.LastCheckpoint = saveData.lastCheckpoint;

                // The remaining counters and flags are copied straight from SaveData into
                // GameManager.
                Singleton<GameManager>.instance.CurrentLives = saveData.currentLives;

                Singleton<GameManager>.instance.logoShown = saveData.logoShown;

                Singleton<GameManager>.instance.DvdsCollected = saveData.collectibleCount;

                Singleton<GameManager>.instance.playTime = saveData.playTime;

                Singleton<GameManager>.instance.deathCounter = saveData.deathCount;

                Singleton<GameManager>.instance.TemporaryInfiniteLife = saveData.temporaryInfiniteLives;

                Singleton<GameManager>.instance.InfiniteLife = saveData.infiniteLives;

                Singleton<GameManager>.instance.HideAdds = saveData.hideAdds;

                #endregion


                // Wakes zombies near the restored position after the saved active zombies have
                // been moved. No sound clip is passed.
                ActivateNearbyZombies(playerPos);

                //audio
                if (saveData.currentMusicTheme != null)
                {

                    // For a saved theme whose name ends in "intro", the loop clip is found by
                    // replacing "intro" with "loop" in the name; for example, level2intro pairs
                    // with level2loop. Both load from Resources under Sounds/Level.
                    if (saveData.currentMusicTheme.EndsWith("intro"))
                    {
                        string loopClipName = saveData.currentMusicTheme.Replace("intro","loop");
                        AudioClip intro = (AudioClip)Resources.Load("Sounds/Level/" + saveData.currentMusicTheme);
                        AudioClip loop = (AudioClip)Resources.Load("Sounds/Level/" + loopClipName);

                        Singleton<SoundManager>.instance.PlayMusicTheme(intro, loop);
                    }
                    AudioClip audioClip = (AudioClip)Resources.Load("Sounds/Level/" + saveData.currentMusicTheme);
                    Singleton<SoundManager>.instance.PlayMusicTheme(audioClip);
                }
                else
                {
                    // Without a saved theme, the intro and loop from the scene's LevelScript play.
                    LevelScript levelScript = FindObjectOfType<LevelScript>();
                    Singleton<SoundManager>.instance.PlayMusicTheme(levelScript.levelTheme.Intro, levelScript.levelTheme.Loop);
                }

                if (OnLoadGame != null)
                {
                    OnLoadGame();
                }

            }
        }
    }

    /// <summary>
    /// Moves the player sideways out of a door collider at the given position. It tests a square
    /// area on the Solid and MovingPlatform layers, keeps at most five hits in the buffer, and acts
    /// on the first hit whose name contains Door. Example: width 0.5, player x 10, door centre x
    /// 10.2 with bounds min 9.9. The player is left of the centre, so x becomes 9.9 - 0.25 - 0.01 =
    /// 9.64.
    /// </summary>
    private void HandleDoorOverlap(ref Vector3 playerPos)
    {
        Vector2 bounds = Singleton<GameManager>.instance.PlayerController.BoxCollider.size;

        LayerMask all = LayerMask.GetMask ("Solid") | LayerMask.GetMask ("MovingPlatform");
        all &= ~LayerMask.GetMask("PlayerHitBox");
        all &= ~LayerMask.GetMask("Default");
        Collider2D[] results = new Collider2D[5];

        // The half extent comes from the collider's width and is used for both axes, so the area
        // tested is a square.
        float halfExt = bounds.x * 0.5f;
        Vector2 p1 = new Vector2(playerPos.x - halfExt, playerPos.y - halfExt);
        Vector2 p2 = new Vector2(playerPos.x + halfExt, playerPos.y + halfExt);

        // The non-allocating query leaves unused slots of results null, which is why the loop
        // checks each collider for null.
        int counter = Physics2D.OverlapAreaNonAlloc(p1, p2, results, all);

        if (counter > 0)
        {
            foreach (Collider2D collider in results)
            {
                if (collider != null && collider.name.Contains("Door"))
                {
                    // The side is chosen by comparing with the door's transform x, not its bounds
                    // centre.
                    if (playerPos.x > collider.transform.position.x)
                    {
                        playerPos.x = collider.bounds.max.x + halfExt + 0.01f; //+.01 to fix floating point issues
                        Debug.Log("dir");
                    }
                    else
                    {
                        playerPos.x = collider.bounds.min.x - halfExt - 0.01f;
                        Debug.Log("esq");
                    }
                    // Only the first door found is handled, so a position overlapping two doors is
                    // moved once.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears every progress dictionary that exists, committed and pending alike, and keeps the
    /// dictionary objects themselves.
    /// </summary>
    private void ClearPseudoSaveDics()
    {
        if (torchesLit != null)
        {
            torchesLit.Clear();
        }

        if (beatenLockedDoorsId != null)
        {
            beatenLockedDoorsId.Clear();
        }

        if (beatenSeqDoorsId != null)
        {
            beatenSeqDoorsId.Clear();
        }

        if (notesRead != null)
        {
            notesRead.Clear();
        }

        if (goldenNotesRead != null)
        {
            goldenNotesRead.Clear();
        }

        if (dvdsCollected != null)
        {
            dvdsCollected.Clear();
        }

        if (brokenSolidTiles != null)
        {
            brokenSolidTiles.Clear();
        }

        if (usedAutosaves != null)
        {
            usedAutosaves.Clear();
        }

        if (deadZombies != null)
        {
            deadZombies.Clear();
        }

        if (beatenAutoFireballs != null)
        {
            beatenAutoFireballs.Clear();
        }

        if (activeJumpBubbles != null)
        {
            activeJumpBubbles.Clear();
        }

        if (activeMovingFireballs != null)
        {
            activeMovingFireballs.Clear();
        }

        if (deadZombiesToCommit != null)
        {
            deadZombiesToCommit.Clear();
        }

        if (beatenLockedDoorsToCommit != null)
        {
            beatenLockedDoorsToCommit.Clear();
        }

        if (beatenSeqDoorsIdToCommit != null)
        {
            beatenSeqDoorsIdToCommit.Clear();
        }
    }

    /// <summary>
    /// For each saved level, copies every id array into the matching dictionary under that level's
    /// key. The pending dictionaries are not loaded here. Each level's moving fireball times are
    /// also applied to the current scene's tiles.
    /// </summary>
    private void LoadPseudoDics(Dictionary<string, PerLevelSaveData> perLevelSaveDataDictionary)
    {
        foreach (KeyValuePair<string, PerLevelSaveData> saveData in perLevelSaveDataDictionary)
        {
            LoadSinglePseudoDic(saveData.Key, saveData.Value.litTorches, ref torchesLit);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.beatenLockedDoorIds, ref beatenLockedDoorsId);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.beatenSeqDoorIds, ref beatenSeqDoorsId);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.notesRead, ref notesRead);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.goldenNotesRead, ref goldenNotesRead);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.collectiblesCollected, ref dvdsCollected);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.brokenSolidTiles, ref brokenSolidTiles);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.autosavesUsed, ref usedAutosaves);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.beatenAutoFireballs, ref beatenAutoFireballs);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.beatenZombieIds, ref deadZombies);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.activeJumpBubbles, ref activeJumpBubbles);
            LoadSinglePseudoDic(saveData.Key, saveData.Value.activeFireballTilesId, ref activeMovingFireballs);

            SetMovingFireballPosition(saveData.Value.activeFireballTilesData);
        }
    }

    /// <summary>
    /// Sets the sine time of each current scene fireball tile whose id matches a saved entry.
    /// Unlike the per-level restore, it does not enable the SineBehaviour.
    /// </summary>
    private void SetMovingFireballPosition(MovingFireballSaveData[] activeFireballTilesData)
    {
        foreach (MovingFireballSaveData data in activeFireballTilesData)
        {
            FireballTileId[] fireBallTilesIds = levelEntities.fireballTiles.Where(fb => fb.GetComponent<FireballTileId>().id == data.id).ToArray();
            foreach (FireballTileId id in fireBallTilesIds)
            {

                SineBehaviour fireballSineBehavior = null;
                if (fireballSineBehavior = id.GetComponent<SineBehaviour>())
                {
                    fireballSineBehavior.SetTime(data.time);
                }
            }
        }
    }

    /// <summary>
    /// Adds a level key only when it is absent, storing a copy of the array, or an empty list for
    /// null. An existing list is left as it is. dic is passed by ref so that a null field can be
    /// created here.
    /// </summary>
    private void LoadSinglePseudoDic(string key, int[] value, ref Dictionary<string, List<int>> dic)
    {
        if (dic == null)
        {
            dic = new Dictionary<string, List<int>>();
        }
        List<int> savedList;
        dic.TryGetValue(key, out savedList);
        if (savedList == null)
        {
            // A new List is built, so the dictionary holds its own list separate from the SaveData
            // array.
            List<int> valueToSave = value == null ? new List<int>() : new List<int>(value);
            dic.Add(key, valueToSave);
        }
    }

    /// <summary>
    /// Starts every fireball tile with the given id from its start position. It uses SineBehaviour
    /// when present, and otherwise a SineTween, which also starts its tween.
    /// </summary>
    internal void ActivateFireTiles(int id)
    {
        for (int i = 0; i < levelEntities.fireballTiles.Length; i++)
        {
            FireballTileId fireballId = levelEntities.fireballTiles[i];

            if (fireballId.id == id)
            {

                //attach sine movement
                SineBehaviour fireballSineBehavior = null;
                if (fireballSineBehavior = fireballId.GetComponent<SineBehaviour>())
                {
                    fireballSineBehavior.enabled = true;
                    fireballSineBehavior.GotoStartingPos();
                }
                else
                {
                    SineTween fireballSineTween = null;

                    if (fireballSineTween = fireballId.GetComponent<SineTween>())
                    {
                        fireballSineTween.enabled = true;
                        fireballSineTween.GotoStartingPos();
                        fireballSineTween.DoTween();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds and writes a save like SaveGame, but currLevel is fixed to Level2, every level's
    /// player position to (25.2, -1), and the camera state to its default.
    /// </summary>
    public void FinalSave()
    {
        SaveData saveData = new SaveData();
        // When a save was loaded, its dictionary object is written into, so loadedLevelData
        // already holds these entries after saving.
        Dictionary<string, PerLevelSaveData> perLevelSaveDataDictionary = loadedLevelData != null ? loadedLevelData : new Dictionary<string, PerLevelSaveData>();

        // An empty respawn level name is filled with the current level, so the saved
        // lastQuickRespawner names a level.
        if (string.IsNullOrEmpty(Singleton<GameManager>.instance.currQuickRespawnerData.levelName))
        {
            Singleton<GameManager>.instance.currQuickRespawnerData.levelName = Singleton<LevelManager>.instance.currLevelName;
        }

        saveData.currLevel = "Level2";

        saveData.powerUpLevel = (int)Singleton<GameManager>.instance.PlayerController.PupLevel;

        saveData.collectibleCount = Singleton<GameManager>.instance.DvdsCollected;

        saveData.notesShown = Singleton<GameManager>.instance.NotesShown;

        saveData.logoShown = Singleton<GameManager>.instance.logoShown;

        saveData.deathCount = Singleton<GameManager>.instance.deathCounter;

        saveData.playTime = Singleton<GameManager>.instance.playTime;

        saveData.currentLives = Singleton<GameManager>.instance.CurrentLives;

        saveData.lastCheckpoint = Singleton<GameManager>.instance.LastCheckpoint;

        saveData.infiniteLives = Singleton<GameManager>.instance.InfiniteLife;

        saveData.hideAdds = Singleton<GameManager>.instance.HideAdds;

        saveData.temporaryInfiniteLives = Singleton<GameManager>.instance.TemporaryInfiniteLife;

        if (Singleton<SoundManager>.instance.CurrentMusicThemeClip != null)
        {
            saveData.currentMusicTheme = Singleton<SoundManager>.instance.CurrentMusicThemeClip.name;
        }

        // Commits pending door ids so they appear in the per-level arrays built below. Checkpoint
        // false leaves pending zombie kills pending.
        SaveCommitedObjs(checkpoint: false);

        SerializableV2 finalplayerpos = (SerializableV2)new Vector3 (25.20f, -1f, 0);


        // Writes one entry for each key from Level2 to Level7 inclusive, overwriting any entry
        // with the same key from the loaded dictionary.
        for (int i = 2; i <= 7; i++)
        {
            var key = "Level" + i.ToString();
            PerLevelSaveData data = new PerLevelSaveData()
            {
                litTorches = GetLitTorchesIds(key),
                beatenSeqDoorIds = GetBeatenSeqDoors(key),
                beatenLockedDoorIds = GetBeatenLockedDoors(key),
                beatenZombieIds = GetAllDeadZombieIds(key),
                autosavesUsed = GetUsedAutosaves(key),
                notesRead = GetReadNotes(key),
                goldenNotesRead = GetReadGoldenNotes(key),
                collectiblesCollected = GetCollectedCollectibles(key),
                brokenSolidTiles = GetBrokenSolidTiles(key),
                beatenAutoFireballs = GetBeatenAutoFireballs(key),
                playerPosition = finalplayerpos,
                currCameraState = default(CameraStateData),
                lastQuickRespawner = Singleton<GameManager>.instance.currQuickRespawnerData,
                activeJumpBubbles = GetActiveJumpBubbles(key)
            };
            // Moving fireball data is read from the loaded scene's tiles, and the ids are written
            // into activeFireballTilesId through the out argument.
            data.activeFireballTilesData = GetActiveMovingFireballs(out data.activeFireballTilesId);

            // Active zombie positions and pending kills are stored only for the current level.
            // Other levels get null.
            if (key.Equals(Singleton<LevelManager>.instance.currLevelName))
            {
                //zombies (for now just this level)
                data.activeZombiesPos = GetActiveZombiesPos();

                data.uncommitedDeadZombieIds = GetUncommitedDeadZombies(key);
            }
            else
            {
                data.activeZombiesPos = null;
                data.uncommitedDeadZombieIds = null;
            }
            
            perLevelSaveDataDictionary[key] = data;
        }
        saveData.perLevelSaveDataDictionary = perLevelSaveDataDictionary;

        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, null);
    }

    /// <summary>
    /// Writes a save of the current state. The player position and camera state come from the
    /// quick-respawn record, not the player's live position.
    /// </summary>
    public void SaveGame(bool savePlayerPosOnQuickRespawnerPos = false)
    {
        SaveData saveData = new SaveData();
        Dictionary<string, PerLevelSaveData> perLevelSaveDataDictionary = loadedLevelData != null ? loadedLevelData : new Dictionary<string, PerLevelSaveData>();

        if (string.IsNullOrEmpty(Singleton<GameManager>.instance.currQuickRespawnerData.levelName))
        {
            Singleton<GameManager>.instance.currQuickRespawnerData.levelName = Singleton<LevelManager>.instance.currLevelName;
        }

        saveData.currLevel = Singleton<LevelManager>.instance.currLevelName;

        saveData.powerUpLevel = (int)Singleton<GameManager>.instance.PlayerController.PupLevel;

        saveData.collectibleCount = Singleton<GameManager>.instance.DvdsCollected;

        saveData.notesShown = Singleton<GameManager>.instance.NotesShown;

        saveData.logoShown = Singleton<GameManager>.instance.logoShown;

        saveData.deathCount = Singleton<GameManager>.instance.deathCounter;

        saveData.playTime = Singleton<GameManager>.instance.playTime;

        saveData.currentLives = Singleton<GameManager>.instance.CurrentLives;

        saveData.lastCheckpoint = Singleton<GameManager>.instance.LastCheckpoint;

        saveData.infiniteLives = Singleton<GameManager>.instance.InfiniteLife;

        saveData.hideAdds = Singleton<GameManager>.instance.HideAdds;

        saveData.temporaryInfiniteLives = Singleton<GameManager>.instance.TemporaryInfiniteLife;

        if (Singleton<SoundManager>.instance.CurrentMusicThemeClip != null)
        {
            saveData.currentMusicTheme = Singleton<SoundManager>.instance.CurrentMusicThemeClip.name;
        }

        SerializableV2 playerPos = Singleton<GameManager>.instance.currQuickRespawnerData.currentRespawnPos;
        CameraStateData camState = Singleton<GameManager>.instance.currQuickRespawnerData.cameraState;

        // A respawn position of exactly (0, 0) is treated as unset. The player position then falls
        // back to spawner 1 plus its offset in hundredths, and the camera state to the live one.
        // First throws if no spawner has id 1.
        if (Singleton<GameManager>.instance.currQuickRespawnerData.currentRespawnPos.x == 0 &&
            Singleton<GameManager>.instance.currQuickRespawnerData.currentRespawnPos.y == 0)
        {
            PlayerSpawnerData playerSpawner = levelEntities.playerSpawners.First(x => x.PlayerSpawnerID == 1);
            playerPos = (SerializableV2)(playerSpawner.transform.position + Vector3.right * playerSpawner.playerOffsetX * 0.01f);
            camState = Singleton<GameManager>.instance.CameraController.cameraStateData;
        }

        // Pending door ids are committed before the arrays are built. Pending zombie kills stay
        // pending and are written to uncommitedDeadZombieIds instead.
        SaveCommitedObjs(checkpoint: false);


        for (int i = 2; i <= 7; i++)
        {
            var key = "Level" + i.ToString();
            PerLevelSaveData data = new PerLevelSaveData()
            {
                litTorches = GetLitTorchesIds(key),
                beatenSeqDoorIds = GetBeatenSeqDoors(key),
                beatenLockedDoorIds = GetBeatenLockedDoors(key),
                beatenZombieIds = GetAllDeadZombieIds(key),
                autosavesUsed = GetUsedAutosaves(key),
                notesRead = GetReadNotes(key),
                goldenNotesRead = GetReadGoldenNotes(key),
                collectiblesCollected = GetCollectedCollectibles(key),
                brokenSolidTiles = GetBrokenSolidTiles(key),
                beatenAutoFireballs = GetBeatenAutoFireballs(key),
                playerPosition = playerPos,
                currCameraState = camState,
                lastQuickRespawner = Singleton<GameManager>.instance.currQuickRespawnerData,
                activeJumpBubbles = GetActiveJumpBubbles(key)
            };

            
            data.activeFireballTilesData = GetActiveMovingFireballs(out data.activeFireballTilesId);

            if (key.Equals(Singleton<LevelManager>.instance.currLevelName))
            {
                //zombies (for now just this level)
                data.activeZombiesPos = GetActiveZombiesPos();

                data.uncommitedDeadZombieIds = GetUncommitedDeadZombies(key);
            }
            else
            {
                data.activeZombiesPos = null;
                data.uncommitedDeadZombieIds = null;
            }

            perLevelSaveDataDictionary[key] = data;
        }
        saveData.perLevelSaveDataDictionary = perLevelSaveDataDictionary;

        Singleton<PlatformManager>.instance.PlatformSaveLoad.Save(saveData, null);
    }

    /// <summary>
    /// Returns a copy of the current pending kills for a level, or null when the dictionary is null
    /// or empty or lacks the key.
    /// </summary>
    private int[] GetUncommitedDeadZombies(string levelName)
    {
        if (deadZombiesToCommit != null && deadZombiesToCommit.Count > 0)
        {
            List<int> zombieIdList;
            deadZombiesToCommit.TryGetValue(levelName, out zombieIdList);
            if (zombieIdList != null)
            {
                return zombieIdList.ToArray();
            }
        }
        return null;
    }

    /// <summary>
    /// Records the id and position of every zombie that is non-null, alive and flagged active. The
    /// array is empty when there are none.
    /// </summary>
    private ActiveZombieSaveData[] GetActiveZombiesPos()
    {
        List<ActiveZombieSaveData> data = new List<ActiveZombieSaveData>();
        IEnumerable<ZombieBehaviour> activeZombies = levelEntities.zombies.Where(z => z != null && !z.IsDead && z.isActive);
        foreach (ZombieBehaviour zombie in activeZombies)
        {
            ActiveZombieSaveData activeZombieSaveData;
            activeZombieSaveData.id = zombie.enemyId;
            activeZombieSaveData.position = (SerializableV2)zombie.transform.position;
            data.Add(activeZombieSaveData);
        }
        return data.ToArray();
    }

    /// <summary>
    /// Collects every fireball tile that has an enabled SineBehaviour and a non-zero id. It returns
    /// id and sine time pairs, and through outIds the same ids in the same order.
    /// </summary>
    private MovingFireballSaveData[] GetActiveMovingFireballs(out int[] outIds)
    {
        List<MovingFireballSaveData> data = new List<MovingFireballSaveData>();

        FireballTileId[] fireballTileIds = levelEntities.fireballTiles.Where(fb => fb != null && fb.GetComponent<SineBehaviour>() != null)
                                                                      .Where(fb => fb.GetComponent<FireballTileId>().id != 0 && fb.GetComponent<SineBehaviour>().enabled)
                                                                      .ToArray();
        foreach (FireballTileId fb in fireballTileIds)
        {
            MovingFireballSaveData movingFireball;
            movingFireball.id = fb.id;
            movingFireball.time = fb.GetComponent<SineBehaviour>().GetTime();
            data.Add(movingFireball);
        }

        outIds = fireballTileIds.Select(x => x.id).ToArray();

        return data.ToArray();
    }
    #endregion


    #region Resetting
    /// <summary>
    /// Resets the switch, the door and the switch order of every sequential door not committed as
    /// beaten in the current level.
    /// </summary>
    internal void ResetAllSeqDoorSwitches()
    {
        if (levelEntities.seqDoorList != null)
        {
            List<DoorLockPair> pairs;
            if (beatenSeqDoorsId == null)
            {
                pairs = new List<DoorLockPair>(levelEntities.seqDoorList);
            }
            else
            {
                List<int> seqDoorList;
                beatenSeqDoorsId.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out seqDoorList);

                //Filter seq pairs
                if (seqDoorList != null && seqDoorList.Count > 0)
                {
                    // Pairs whose door id is committed as beaten are left alone, so solved doors
                    // stay open after a respawn.
                    pairs = levelEntities.seqDoorList.Where(x => !seqDoorList.Contains(x.door.doorId)).ToList();
                }
                else
                {
                    pairs = new List<DoorLockPair>(levelEntities.seqDoorList);
                }
            }

            for (int i = 0; i < pairs.Count; i++)
            {
                DoorLockPair pair = pairs[i];
                pair.doorSwitch.Reset();
                pair.door.ResetDoor();

                DoorSeqBehaviour seq = pair.door as DoorSeqBehaviour;

                if (seq != null)
                    seq.ResetSwitchOrder();
            }
        }
    }
    
    /// <summary>
    /// On respawn, everything not committed reverts. Unlocked doors close; unbeaten sequential and
    /// locked doors and their switches reset and their pending ids are dropped; timed doors and
    /// unbeaten auto fireballs reset; and active zombies stop before the pending kills are cleared.
    /// timedDoorList is read without a null check, so it must be an array, possibly empty.
    /// </summary>
    private void OnPlayerRespawn()
    {
        ResetAllUnlockedDoors();

        if(levelEntities.seqDoorList != null)
        {
            ResetAllUnsavedSeqDoors();
            ResetAllSeqDoorSwitches();
        }

        if (levelEntities.lockedDoorList != null)
        {
            ResetAllUnsavedLockedDoors();
        }

        if (levelEntities.timedDoorList.Length > 0)
        {
            ResetAllTimedDoors();
        }

        if (levelEntities.autoFireballs != null && levelEntities.autoFireballs.Length > 0)
        {
            ResetAutoFireballs();
        }

        if (levelEntities.zombies != null && levelEntities.zombies.Length > 0)
        {
            StopZombies();
            ResetAllUnsavedDeadZombies();
        }
    }

    /// <summary>
    /// Clears the list in place, so any other reference to it, such as one returned by
    /// TryGetListFromDictionary, also sees it empty.
    /// </summary>
    private void ResetAllUnsavedDeadZombies()
    {
        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        if (deadZombiesToCommit != null)
        {
            List<int> deadZombieIdList;
            deadZombiesToCommit.TryGetValue(currLevel, out deadZombieIdList);
            if (deadZombieIdList != null)
            {
                deadZombieIdList.Clear();
            }
        }
    }

    /// <summary>
    /// Resets locked doors not committed for the current level, along with their switches, then
    /// drops the pending locked-door ids. For doors that are not DoorLockedBehaviour, only the
    /// switch is reset.
    /// </summary>
    private void ResetAllUnsavedLockedDoors()
    {
        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        List<DoorLockPair> doorPairs;

        if (beatenLockedDoorsId == null || !beatenLockedDoorsId.ContainsKey(currLevel))
        {
            doorPairs = new List<DoorLockPair>(levelEntities.lockedDoorList);
        }
        else
        {
            // The committed list is looked up for each door inside the lambda. The ContainsKey
            // check above guarantees the key exists.
            doorPairs = levelEntities.lockedDoorList.Where(p => beatenLockedDoorsId[currLevel].All(p2 => p2 != p.door.doorId)).ToList();
        }

        for (int i = 0; i < doorPairs.Count; i++)
        {
            DoorLockPair doorPair = doorPairs[i];
            DoorLockedBehaviour doorB = doorPair.door as DoorLockedBehaviour;
            if (doorB != null)
            {
                doorB.ResetDoor();
            }
            doorPair.doorSwitch.Reset();
        }

        if (beatenLockedDoorsToCommit != null)
        {
            List<int> doorIdList;
            beatenLockedDoorsToCommit.TryGetValue(currLevel, out doorIdList);
            if (doorIdList != null && doorIdList.Count > 0)
            {
                doorIdList.Clear();
            }
        }
    }

    /// <summary>
    /// Works like the locked case for sequential doors, and also resets the switches paired with
    /// each door through ResetSeqDoorSwitches and the door's switch order.
    /// </summary>
    private void ResetAllUnsavedSeqDoors()
    {
        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        List<DoorLockPair> doorPairs;

        if (beatenSeqDoorsId == null || !beatenSeqDoorsId.ContainsKey(currLevel))
        {
            doorPairs = new List<DoorLockPair>(levelEntities.seqDoorList);
        }
        else
        {
            doorPairs = levelEntities.seqDoorList.Where(p => beatenSeqDoorsId[currLevel].All(p2 => p2 != p.door.doorId)).ToList();
        }

        for (int i = 0; i < doorPairs.Count; i++)
        {
            DoorLockPair doorPair = doorPairs[i];
            DoorSeqBehaviour seqDoor = doorPair.door as DoorSeqBehaviour;
            if (seqDoor != null)
            {
                seqDoor.ResetDoor();
            }
            doorPair.doorSwitch.Reset();

            //reset seq switches
            ResetSeqDoorSwitches(doorPair.door as DoorSeqBehaviour);

            DoorSeqBehaviour doorSeq = doorPair.door as DoorSeqBehaviour;
            if (doorSeq != null)
            {
                doorSeq.ResetSwitchOrder();
            }
        }


        if (beatenSeqDoorsIdToCommit != null)
        {
            List<int> doorIdList;
            beatenSeqDoorsIdToCommit.TryGetValue(currLevel, out doorIdList);
            if (doorIdList != null && doorIdList.Count > 0)
            {
                doorIdList.Clear();
            }
        }
    }

    /// <summary>
    /// Resets each DoorSeqSwitch paired with the given door, compared by reference. A null door
    /// matches only pairs whose door is null.
    /// </summary>
    internal void ResetSeqDoorSwitches(DoorSeqBehaviour door)
    {
        for (int i = 0; i < levelEntities.seqDoorList.Length; ++i)
        {
            DoorLockPair doorPair = levelEntities.seqDoorList[i];

            if (doorPair.door == door)
            {
                DoorSeqSwitch doorSwitch = doorPair.doorSwitch as DoorSeqSwitch;
                if (doorSwitch != null)
                {
                    doorSwitch.Reset();
                }

            }
        }
    }

    /// <summary>
    /// Resets every timed door and switch without filtering, since timed doors are never committed.
    /// </summary>
    private void ResetAllTimedDoors()
    {
        for (int i = 0; i < levelEntities.timedDoorList.Length; i++)
        {
            DoorLockPair doorPair = levelEntities.timedDoorList[i];
            doorPair.door.ResetDoor();
            doorPair.doorSwitch.Reset();
        }
    }    

    /// <summary>
    /// Force-closes each non-null unlocked door.
    /// </summary>
    private void ResetAllUnlockedDoors()
    {
        for (int i = 0; i < levelEntities.unlockedDoorList.Length; ++i)
        {
            DoorBehaviour auxDoor = levelEntities.unlockedDoorList[i];
            if (auxDoor != null)
            {
                auxDoor.ForceClose();
            }
        }

    }

    /// <summary>
    /// Hides every zombie, then shows again those not committed as dead whose isActive flag is set,
    /// removes each from the pending kill list and resets it. Zombies with isActive false, such as
    /// pending kills hidden at load, stay hidden.
    /// </summary>
    internal void ResetZombies()
    {
        for (int i = 0; i < levelEntities.zombies.Length; ++i)
        {
            ZombieBehaviour zombie = levelEntities.zombies[i];
            if (zombie != null)
            {
                zombie.gameObject.SetActive(false);
            }
        }

        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        List<ZombieBehaviour> zombies = GetUnsavedZombies();

        for (int i = 0; i < zombies.Count; ++i)
        {
            ZombieBehaviour zombie = zombies[i];
            if (zombie != null && zombie.isActive)
            {
                if (!zombie.gameObject.activeSelf)
                    zombie.gameObject.SetActive(true);

                if (deadZombiesToCommit != null && deadZombiesToCommit.Count > 0)
                {
                    List<int> deadZombieIds = null;
                    deadZombiesToCommit.TryGetValue(currLevel, out deadZombieIds);

                    if (deadZombieIds != null && deadZombieIds.Count > 0)
                    {
                        // Removing the id means this zombie's pending kill will not be committed
                        // at the next checkpoint. The reassignment stores the same list object.
                        deadZombieIds.Remove(zombie.enemyId);
                        deadZombiesToCommit[currLevel] = deadZombieIds;
                    }
                }

                zombie.Reset();
            }
        }
    }

    /// <summary>
    /// Returns unsaved active zombies to their positions without changing visibility or pending
    /// kills.
    /// </summary>
    internal void ResetZombiesPosition()
    {
        List<ZombieBehaviour> zombies = GetUnsavedZombies();
        for (int i = 0; i < zombies.Count; ++i)
        {
            ZombieBehaviour zombie = zombies[i];
            if (zombie != null && zombie.isActive)
            {
                zombie.ResetPosition();
            }
        }
    }


    #endregion



    #region Pseudo Commit Management

    /// <summary>
    /// These three queue ids as pending. The ids become permanent only through SaveCommitedObjs,
    /// and a respawn discards them first.
    /// </summary>
    public void CommitSaveSeqdDoor(int uid)
    {
        PseduoSaveObj(uid, ref beatenSeqDoorsIdToCommit);
    }

    public void CommitSaveLockedDoor(int uid)
    {
        PseduoSaveObj(uid, ref beatenLockedDoorsToCommit);
    }

    public void CommitSaveZombie(int enemyId, ZombieBehaviour zombieBehaviour)
    {
        PseduoSaveObj(enemyId, ref deadZombiesToCommit);
    }

    /// <summary>
    /// Returns the current level's list from dic, creating the dictionary and an empty list when
    /// they are missing. The returned list is the stored one, so adding to it updates dic.
    /// </summary>
    private List<int> TryGetListFromDictionary(ref Dictionary<string, List<int>> dic)
    {
        string currLvl = Singleton<LevelManager>.instance.currLevelName;
        if (dic == null)
        {
            dic = new Dictionary<string, List<int>>();
        }
        List<int> savedObjs;
        bool foundObj = dic.TryGetValue(currLvl, out savedObjs);
        if (!foundObj)
        {
            savedObjs = new List<int>();
            dic.Add(currLvl, savedObjs);
        }
        return savedObjs;
    }

    /// <summary>
    /// Moves the current level's pending ids into the committed dictionaries and empties the
    /// pending lists. Locked and sequential doors always move. Zombie kills move only when
    /// checkpoint is true, and those zombies are destroyed as they are committed. Ids are appended
    /// without a duplicate check.
    /// </summary>
    public void SaveCommitedObjs(bool checkpoint)
    {
        string currLvl = Singleton<LevelManager>.instance.currLevelName;
        List<int> savedObjs = null;

        if (beatenLockedDoorsToCommit != null)
        {
            beatenLockedDoorsToCommit.TryGetValue(currLvl, out savedObjs);
            if (savedObjs != null)
            {
                // Nothing happens when the pending list is empty, so no level key is added to the
                // committed dictionary in that case.
                if (beatenLockedDoorsToCommit[currLvl].Count > 0) //if commited obj list isnt empty
                {
                    List<int> list = TryGetListFromDictionary(ref beatenLockedDoorsId);

                    if (list != null)
                    {
                        list.AddRange(beatenLockedDoorsToCommit[currLvl]);
                        beatenLockedDoorsToCommit[currLvl].Clear();
                    }

                    beatenLockedDoorsId[currLvl] = list;
                }
            }
        }

        if (beatenSeqDoorsIdToCommit != null)
        {
            beatenSeqDoorsIdToCommit.TryGetValue(currLvl, out savedObjs);
            if (savedObjs != null)
            {
                if (beatenSeqDoorsIdToCommit[currLvl].Count > 0) //if commited obj list isnt empty
                {
                    List<int> list = TryGetListFromDictionary(ref beatenSeqDoorsId);

                    if (list != null)
                    {
                        list.AddRange(beatenSeqDoorsIdToCommit[currLvl]);
                        beatenSeqDoorsIdToCommit[currLvl].Clear();
                    }

                    beatenSeqDoorsId[currLvl] = list;
                }
            }
        }

        if (checkpoint == true && deadZombiesToCommit != null)
        {
            deadZombiesToCommit.TryGetValue(currLvl, out savedObjs);
            if (savedObjs != null)
            {
                if (deadZombiesToCommit[currLvl].Count > 0) //if commited obj list isnt empty
                {
                    List<int> list = TryGetListFromDictionary(ref deadZombies);

                    if (list != null)
                    {
                        list.AddRange(deadZombiesToCommit[currLvl]);
                        // Zombies are matched by enemyId against the pending list before that list
                        // is cleared.
                        List<ZombieBehaviour> zombies = levelEntities.zombies.Where(z => deadZombiesToCommit[currLvl].Any(z1 => z.enemyId == z1)).ToList();
                        foreach (ZombieBehaviour zombie in zombies)
                        {
                            Destroy(zombie.gameObject);
                        }
                        deadZombiesToCommit[currLvl].Clear();
                    }
                    deadZombies[currLvl] = list;
                }
            }
        }

    }
    #endregion


    //THIS DOES WORK. DON'T TOUCH
    public void PseudoSaveTorches()
    {
        // Scans every TorchBehaviour in the scene and records each lit torch's uid for the current
        // level once, creating the dictionary and list as needed.
        if (torchesLit == null)
        {
            torchesLit = new Dictionary<string, List<int>>();
        }
        List<int> savedTorches;
        torchesLit.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out savedTorches);
        if (savedTorches == null)
        {
            savedTorches = new List<int>();
            torchesLit.Add(Singleton<LevelManager>.instance.currLevelName, savedTorches);
        }

        TorchBehaviour[] torches = FindObjectsOfType<TorchBehaviour>();
        foreach (TorchBehaviour torch in torches)
        {
            if (torch.IsLit && !torchesLit[Singleton<LevelManager>.instance.currLevelName].Contains(torch.GetComponent<C2Object>().Uid))
            {
                torchesLit[Singleton<LevelManager>.instance.currLevelName].Add(torch.GetComponent<C2Object>().Uid);
            }
        }
    }

    /// <summary>
    /// Direct saves: these ids go straight into the committed dictionaries, so a respawn does not
    /// undo them. PseudoSaveSeqDoor writes to beatenSeqDoorsId, not to the pending list that
    /// OpenSequentialDoor uses.
    /// </summary>
    public void PseudoSaveNote(int index)
    {
        PseduoSaveObj(index, ref notesRead);
    }

    public void PseudoSaveGoldenNote(int index)
    {
        PseduoSaveObj(index, ref goldenNotesRead);
    }

    public void PseudoSaveDvd(int uid)
    {
        PseduoSaveObj(uid, ref dvdsCollected);
    }

    public void PseudoSaveTorch(int uid)
    {
        PseduoSaveObj(uid, ref torchesLit);
    }

    public void PseudoSaveAutoSave(int uid)
    {
        PseduoSaveObj(uid, ref usedAutosaves);
    }

    public void PseudoSaveSolidTile(int uid)
    {
        PseduoSaveObj(uid, ref brokenSolidTiles);
    }

    public void PseudoSaveSeqDoor(int uid)
    {
        PseduoSaveObj(uid, ref beatenSeqDoorsId);
    }

    public void PseudoSaveJumpBubble(int jumpId)
    {
        PseduoSaveObj(jumpId, ref activeJumpBubbles);
    }

    public void PseudoSaveAutoFireball(int uid)
    {
        PseduoSaveObj(uid, ref beatenAutoFireballs);
    }


    /// <summary>
    /// Adds uid to the current level's list, creating the dictionary and list when missing. An id
    /// already present is not added again.
    /// </summary>
    private void PseduoSaveObj(int uid, ref Dictionary<string, List<int>> savedObjs)
    {
        string currLevel = Singleton<LevelManager>.instance.currLevelName;

        if(savedObjs == null)
        {
            savedObjs = new Dictionary<string, List<int>>();
        }

        List<int> savedLvlObjs;
        savedObjs.TryGetValue(currLevel, out savedLvlObjs);

        if(savedLvlObjs == null)
        {
            savedLvlObjs = new List<int>();
            savedObjs.Add(currLevel, savedLvlObjs);
        }

        if (!savedObjs[currLevel].Contains(uid))
        {
            savedObjs[currLevel].Add(uid);
        }

    }

    /// <summary>
    /// Drops the listed dictionaries; each is created again when a later call needs it. GC.Collect
    /// then forces a collection.
    /// </summary>
    public void ResetPseudoSave()
    {
        beatenLockedDoorsId = null;
        beatenAutoFireballs = null;
        beatenSeqDoorsId = null;
        beatenSeqDoorsIdToCommit = null;
        beatenLockedDoorsToCommit = null;
        deadZombiesToCommit = null;
        beatenAutoFireballs = null;
        goldenNotesRead = null;
        notesRead = null;
        dvdsCollected = null;
        torchesLit = null;
        activeJumpBubbles = null;
        deadZombies = null;
        torchesLit = null;
        brokenSolidTiles = null;
        activeMovingFireballs = null;
        
        System.GC.Collect();
    }

    #region PseudoObjLoad
    /// <summary>
    /// Forces open every door, and its switch, whose id is recorded for the current level. Nothing
    /// happens when the dictionary is null or the array is empty; a null array throws on Length.
    /// </summary>
    private void PseudoLoadOpenDoors(ref Dictionary<string, List<int>> openDoorList, ref DoorLockPair[] allDoorSwitchPairs)
    {        
        if (openDoorList != null && allDoorSwitchPairs.Length > 0)
        {
            List<int> openedDoors;
            openDoorList.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out openedDoors);
            if (openedDoors != null)
            {
                foreach (DoorLockPair doorPair in allDoorSwitchPairs)
                {
                    foreach (int doorId in openedDoors)
                    {
                        if (doorPair.door.doorId == doorId)
                        {
                            doorPair.door.ForceOpen();
                            // Here the switch is set with ForceOpen, whereas ProcessLoadedSaveData
                            // calls UnlockDoor with commit false.
                            doorPair.doorSwitch.ForceOpen();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks a note read when its index is in the current level's list.
    /// </summary>
    private void PseudoLoadReadNotes(ref Dictionary<string, List<int>> readNotesList, ref NotesBehaviour[] allNotes)
    {
        if (readNotesList != null)
        {
            List<int> readNotes;
            readNotesList.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out readNotes);
            if (readNotes != null)
            {
                foreach (NotesBehaviour note in allNotes)
                {
                    foreach (int noteIndex in readNotes)
                    {
                        if (note.index == noteIndex)
                        {
                            note.loadRead();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the in-memory dictionaries to a freshly loaded scene for the current level. It
    /// opens committed doors, marks notes, golden notes and collectibles, lights torches, removes
    /// used disposable autosaves and broken tiles, destroys committed dead zombies, and hides the
    /// level pickup if the player already owns it.
    /// </summary>
    public void PseudoLoad()
    {
        PseudoLoadOpenDoors(ref beatenLockedDoorsId, ref levelEntities.lockedDoorList);
        PseudoLoadOpenDoors(ref beatenSeqDoorsId, ref levelEntities.seqDoorList);
        
        PseudoLoadReadNotes(ref notesRead, ref levelEntities.notes);
        // Golden notes are found in the scene rather than in levelEntities. The array of the
        // derived type is passed as NotesBehaviour[] through array covariance.
        NotesBehaviour[] goldenNotes = GameObject.FindObjectsOfType<NotesGoldenBehaviour>();
        PseudoLoadReadNotes(ref goldenNotesRead, ref goldenNotes);
        if (dvdsCollected != null)
        {
            CollectibleScript[] collectibleAllList = levelEntities.collectibles;
            List<int> unlockedDvdList;
            dvdsCollected.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out unlockedDvdList);
            if (unlockedDvdList != null)
            {
                foreach (CollectibleScript collectible in collectibleAllList)
                {
                    foreach (int collectibleIndex in unlockedDvdList)
                    {
                        // Collectibles, and torches below, are matched on their C2Object Uid,
                        // which is looked up inside the inner loop.
                        C2Object collectibleC2Object = collectible.GetComponent<C2Object>();
                        int index = collectibleC2Object.Uid;
                        if (index == collectibleIndex)
                        {
                            collectible.loadRead();
                        }
                    }
                }
            }
        }

        if (torchesLit != null)
        {
            TorchBehaviour[] torchesAllList = levelEntities.torches;
            List<int> litTorchesList;
            torchesLit.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out litTorchesList);
            if (litTorchesList != null)
            {
                foreach (TorchBehaviour torch in torchesAllList)
                {
                    foreach (int torchIndex in litTorchesList)
                    {
                        C2Object torchC2Object = torch.GetComponent<C2Object>();
                        int index = torchC2Object.Uid;
                        if (index == torchIndex)
                        {
                            torch.LoadLightUp();
                        }
                    }
                }
            }
        }
        AutoSaveTriggerScript[] autoSaves = GameObject.FindObjectsOfType<AutoSaveTriggerScript>();
        
        if (autoSaves != null && usedAutosaves != null)
        {
            List<int> auxAutoSaveUsed;
            usedAutosaves.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out auxAutoSaveUsed);
            if(auxAutoSaveUsed != null)
            {
                for(int i = 0; i < autoSaves.Length; ++i)
                {
                    // Only triggers flagged isDisposble are removed, and for those the whole
                    // GameObject is destroyed.
                    if (auxAutoSaveUsed.Contains(autoSaves[i].GetComponent<C2Object>().Uid) && autoSaves[i].isDisposble)
                    {
                        Destroy(autoSaves[i].gameObject);
                    }
                }              
            }
        }

        if (brokenSolidTiles != null)
        {
            GameObject[] solidTiles = GameObject.FindGameObjectsWithTag("SolidTileBreakable");
            List<int> brokenTilesList;
            brokenSolidTiles.TryGetValue(Singleton<LevelManager>.instance.currLevelName, out brokenTilesList);
            if (brokenTilesList != null)
            {
                for (int i = 0; i < solidTiles.Length; i++)
                {
                    C2Object auxTileC2Obj = solidTiles[i].GetComponent<C2Object>();
                    if (brokenTilesList.Contains(auxTileC2Obj.Uid))
                    {
                        // Tiles are matched by uid with List.Contains, by the same rule
                        // ProcessLoadedSaveData uses.
                        Destroy(solidTiles[i]);
                    }
                }
            }
        }

        if (deadZombies != null)
        {
            // Adds an empty list for the current level when none is stored, then destroys every
            // zombie whose id is committed as dead.
            List<int> deadZombieIdList = TryGetListFromDictionary(ref deadZombies);
            List<ZombieBehaviour> zombies = levelEntities.zombies.Where(p => deadZombieIdList.Any(p2 => p2 == p.enemyId)).ToList();
            foreach (ZombieBehaviour zombie in zombies)
            {
                KillZombie(zombie);
                Destroy(zombie.gameObject);
            }

        }

        
        // Uses the player's current power-up level, not a saved one.
        SetLevelPUPState(Singleton<GameManager>.instance.PlayerController.PupLevel);

    }

    /// <summary>
    /// Calls PickedUp(false) on the level's pickup when its pup_type matches a flag present in
    /// powerUpLevel. Nothing happens when the level has no pickup.
    /// </summary>
    private void SetLevelPUPState(PowerUpLevels powerUpLevel)
    {
        PupBaseBehaviour levelPup = levelEntities.pup;
        if (levelPup != null)
        {
            if ((powerUpLevel & PowerUpLevels.BalletSuit) != 0 && levelPup.pup_type == PUP_TYPE.BalletSuit)
            {
                levelPup.PickedUp(false);
            }
            if ((powerUpLevel & PowerUpLevels.InvisibleGauntlets) != 0 && levelPup.pup_type == PUP_TYPE.InvisbleGauntlets)
            {
                levelPup.PickedUp(false);
            }
            if ((powerUpLevel & PowerUpLevels.JetPack) != 0 && levelPup.pup_type == PUP_TYPE.JetPack)
            {
                levelPup.PickedUp(false);
            }
            if ((powerUpLevel & PowerUpLevels.ArmoredSuit) != 0 && levelPup.pup_type == PUP_TYPE.Armor)
            {
                levelPup.PickedUp(false);
            }
            if ((powerUpLevel & PowerUpLevels.EndlessJetpack) != 0 && levelPup.pup_type == PUP_TYPE.EndlessJetpack)
            {
                levelPup.PickedUp(false);
            }
        }
    }

    /// <summary>
    /// Returns the position of the spawner with the given id. First throws when no spawner matches.
    /// </summary>
    public Vector3 GetPlayerSpawner(int num)
    {
        return levelEntities.playerSpawners.First(x => x.PlayerSpawnerID == num).transform.position;
    }

    #endregion //end of pseudo objects load
}
