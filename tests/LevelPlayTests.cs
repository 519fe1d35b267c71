/*
 * Drives Level2 through the test host: each test starts a new game or continues a saved one, moves
 * the player by holding and releasing arrow keys over frames, and then checks the player's x, the
 * screen text, GameManager and InteractionsManager state and the save file. The static properties
 * and helpers look objects up again on every call, so they find the new ones after a Restart or
 * respawn. WalkTo is the common step: it holds one key until the player's x reaches the target or
 * 3000 frames pass. Several tests call InteractionsManager directly to see what is pending, what
 * is committed at a checkpoint and what a respawn undoes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing Level2 with the arrow keys: walking, notes, pickups, doors, checkpoints, death and
/// respawn, pause; and the commit/respawn rules of InteractionsManager they rest on.
/// </summary>
public class LevelPlayTests : GameTest
{
    private static PlayerController Player
    {
        get { return Find<PlayerController>(); }
    }

    private static float X
    {
        get { return Player.transform.position.x; }
    }

    private static GameManager GM
    {
        get { return Singleton<GameManager>.instance; }
    }

    private static InteractionsManager IM
    {
        get { return Singleton<InteractionsManager>.instance; }
    }

    private static float At(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }

    private static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Holds the arrow key towards x until the player reaches it, then lets go.</summary>
    private static void WalkTo(float x)
    {
        // The direction is fixed from the start side. The loop stops at the first frame where X
        // reaches or passes x, so the player can overshoot by one frame's movement. If the player
        // is blocked, for example by a closed door, the loop ends at the 3000-frame cap without
        // failing, and the test checks where the player stopped.
        bool right = x > X;
        KeyCode key = right ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Host.Hold(key);
        for (int i = 0; i < 3000 && (right ? X < x : X > x); i++)
        {
            Host.RunFrame();
        }
        Host.Release(key);
        Host.RunFrame();
    }

    /// <summary>
    /// Both a null dictionary (ResetPseudoSave leaves several at null) and a missing Level2 key
    /// give an empty list, so assertions can compare against an empty list instead of null.
    /// </summary>
    private static List<int> Level2(Dictionary<string, List<int>> dic)
    {
        List<int> list = null;
        if (dic != null)
        {
            dic.TryGetValue("Level2", out list);
        }
        return list ?? new List<int>();
    }

    /// <summary>Stops just short of the hazard, then steps onto it.</summary>
    private static void WalkIntoHazard()
    {
        // WalkTo can overshoot, so it stops 0.8 units short. The 0.1 s hold that follows then
        // steps the player onto the hazard.
        WalkTo(At("Hazard") - 0.8f);
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.1f);
        Host.Release(KeyCode.RightArrow);
    }

    private void NewGameInSpanish()
    {
        // The preference is set before the menu starts, which is why the note and pause-screen
        // assertions match Spanish text.
        PlayerPrefs.SetString("Language", "Español");
        NewGameToPlay();
    }

    [Fact]
    public void WalkingFollowsTheArrowsAndIgnoresThemWhileLocked()
    {
        // This follows the start of NewGameToPlay. Holding right during the next 2 s of the intro
        // must leave the player at x 0, and the further 21 s finish the slides, as NewGameToPlay's
        // 7 + 7 + 7 do.
        StartToMenu();
        Tap("NewGame");
        Host.Wait(4);
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(2);
        Assert.Equal(0f, X, 2);
        Host.Release(KeyCode.RightArrow);
        Host.Wait(21);

        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.5f);
        Host.Release(KeyCode.RightArrow);
        Host.RunFrame();
        float stopped = X;
        // Half a second of holding covers between 1.5 and 2.5 units. After release the player must
        // stay put, with no sliding, and a quarter second left moves it back between 0.5 and 1.5
        // units.
        Assert.InRange(stopped, 1.5f, 2.5f);
        Host.Wait(0.5f);
        Assert.Equal(stopped, X);
        Host.Hold(KeyCode.LeftArrow);
        Host.Wait(0.25f);
        Host.Release(KeyCode.LeftArrow);
        Assert.InRange(X, stopped - 1.5f, stopped - 0.5f);

        // While the game is paused, held arrows must not move the player at all.
        Tap("PauseButton");
        stopped = X;
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.5f);
        Host.Release(KeyCode.RightArrow);
        Assert.Equal(stopped, X);
        NoErrors();
    }

    [Fact]
    public void NoteShowsItsTextWhileStandingOnItAndStaysRead()
    {
        NewGameInSpanish();
        NotesBehaviour note = Get<NotesBehaviour>("Note1");
        WalkTo(At("Note1"));
        // The text shows only while the player stands on the note. It is gone 2 units further on,
        // but wasRead stays set.
        Host.RunFrame();
        Assert.Contains("La puerta de delante se abre con un interruptor.", Screen());
        Assert.True(note.wasRead);
        WalkTo(At("Note1") + 2f);
        Assert.DoesNotContain("La puerta de delante", Screen());

        // A death and respawn back at checkpoint 5 must not clear the read mark.
        WalkTo(At("Checkpoint5"));
        Player.Die();
        Host.Wait(1.5f);
        Assert.True(note.wasRead);

        Restart();
        Tap("Continue");
        Host.Wait(5);
        // Restart replaces the scene objects, so the note is looked up again. Its read state and
        // read sprite now come from the save.
        note = Get<NotesBehaviour>("Note1");
        Assert.True(note.wasRead);
        Assert.Same(note.notesReadSprt, note.GetComponent<SpriteRenderer>().sprite);
        NoErrors();
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void GoldenNoteShowsOnlyWithEnoughDvds(int dvdsNeeded, bool shown)
    {
        NewGameToPlay();
        NotesGoldenBehaviour golden = Find<NotesGoldenBehaviour>();
        // This overrides the scene's prerequisite. One DVD is collected on the way, so a
        // prerequisite of 1 shows the golden note and its text, and 2 keeps both hidden.
        golden.dvdprereq = (ushort)dvdsNeeded;
        WalkTo(golden.transform.position.x);
        Host.RunFrame();
        Assert.Equal(1, GM.DvdsCollected);
        Assert.Equal(shown, golden.gameObject.activeSelf);
        Assert.Equal(shown, Screen().Contains("Light every torch you find."));
    }

    [Fact]
    public void PickupsAreTakenAndRememberedByTheSave()
    {
        NewGameToPlay();
        GameObject dvd = GameObject.Find("Dvd101");
        // Walking past JumpActivator1 collects Dvd101, lights Torch102 and activates the jump
        // bubble.
        WalkTo(At("JumpActivator1") + 1f);
        Assert.False(dvd.activeSelf);
        Assert.Equal(1, GM.DvdsCollected);
        Assert.Contains("DVDs: 1", Screen());
        Assert.True(Get<TorchBehaviour>("Torch102").IsLit);
        Assert.True(Find<JumpBehaviour>().active);

        // Reaching 0.74 units before the power-up is enough to take it. The pickup shows its
        // message with the letterbox and adds BalletSuit to PupLevel.
        WalkTo(At("PowerUpBalletSuit") - 0.74f);
        Host.RunFrame();
        Assert.Contains("New power: BalletSuit", Screen());
        Assert.True(GM.UIManager.letterboxTop.gameObject.activeInHierarchy);
        Assert.True((Player.PupLevel & PowerUpLevels.BalletSuit) != 0);
        // The pickup locks movement. 2.5 s of held right leaves X unchanged, while 0.6 s more
        // clears the message and lets the player move, so the lock ends between 2.5 and 3.1 s
        // after this point.
        float locked = X;
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(2.5f);
        Assert.Equal(locked, X);
        Host.Wait(0.6f);
        Assert.DoesNotContain("New power", Screen());
        Assert.True(X > locked);
        Host.Release(KeyCode.RightArrow);

        WalkTo(At("Checkpoint10"));
        Host.RunFrame();
        // Checkpoint10 has written the pickups under Level2 with ids 101, 102 and 1. After a
        // restart and Continue, the rebuilt level shows them taken, lit and active again.
        PerLevelSaveData saved = ReadSave().perLevelSaveDataDictionary["Level2"];
        Assert.Equal(new[] { 101 }, saved.collectiblesCollected);
        Assert.Equal(new[] { 102 }, saved.litTorches);
        Assert.Equal(new[] { 1 }, saved.activeJumpBubbles);

        Restart();
        Tap("Continue");
        Host.Wait(5);
        LevelEntities level = IM.levelEntities;
        Assert.False(level.collectibles[0].gameObject.activeSelf);
        Assert.True(level.torches[0].IsLit);
        Assert.True(Find<JumpBehaviour>().active);
        Assert.False(level.pup.gameObject.activeSelf);
        Assert.True((Player.PupLevel & PowerUpLevels.BalletSuit) != 0);
        Assert.Equal(1, GM.DvdsCollected);
        NoErrors();
    }

    [Fact]
    public void SwitchesOpenTheirDoors()
    {
        NewGameToPlay();
        DoorBehaviour locked = Get<DoorBehaviour>("LockedDoor");
        DoorSeqBehaviour seq = Get<DoorSeqBehaviour>("SequentialDoor");
        DoorBehaviour timed = Get<DoorBehaviour>("TimedDoor");

        WalkTo(At("LockedDoorSwitch"));
        Assert.True(locked.IsOpen);

        // Walking right meets the second switch of the sequence first: the sequence starts over.
        WalkTo(At("SequentialDoorSwitch2"));
        // lastDoorSwitch is 1 after a reset and 2 once switch 1 has been pressed, so it holds the
        // number of the switch expected next.
        Assert.Equal(1, seq.lastDoorSwitch);
        WalkTo(At("SequentialDoorSwitch1"));
        Assert.Equal(2, seq.lastDoorSwitch);
        Assert.False(seq.IsOpen);
        WalkTo(At("SequentialDoorSwitch2"));
        Assert.True(seq.IsOpen);

        // The timed door is still open 1 s after its switch. A death, with its respawn, shuts it
        // within 1.1 s.
        WalkTo(At("TimedDoorSwitch"));
        Assert.True(timed.IsOpen);
        Host.Wait(1);
        Assert.True(timed.IsOpen);
        Player.Die();
        Host.Wait(1.1f);
        Assert.False(timed.IsOpen);
        NoErrors();
    }

    [Fact]
    public void AClosedDoorHoldsThePlayerAndTheOpenDoorLetsItBy()
    {
        NewGameToPlay();
        // Only switch 1 is pressed, so the closed SequentialDoor stops WalkTo at its cap with the
        // player more than 0.5 units before the door's x.
        float door = At("SequentialDoor");
        WalkTo(At("SequentialDoorSwitch1"));
        WalkTo(door + 1f);
        Assert.True(X < door - 0.5f);

        WalkTo(At("SequentialDoorSwitch2"));
        WalkTo(door + 1f);
        Assert.True(X > door);

        // The respawn shuts the door again, as its opening was not committed.
        Player.Die();
        Host.Wait(1.1f);
        WalkTo(door + 1f);
        Assert.True(X < door - 0.5f);
        NoErrors();
    }

    [Fact]
    public void APlayerTheTimedDoorShutsOnWalksOutOfIt()
    {
        NewGameToPlay();
        // Both sequence switches open SequentialDoor first. The player then stands in TimedDoor's
        // doorway for 4 s while the door shuts, and must still be able to walk 2 units past it.
        WalkTo(At("SequentialDoorSwitch1"));
        WalkTo(At("SequentialDoorSwitch2"));
        float door = At("TimedDoor");
        WalkTo(door);
        Host.Wait(4);
        Assert.False(Get<DoorBehaviour>("TimedDoor").IsOpen);
        WalkTo(door + 2f);
        Assert.True(X > door + 1.5f);
        NoErrors();
    }

    [Fact]
    public void CheckpointCommitsSetsRespawnAndSaves()
    {
        NewGameToPlay();
        // Opening LockedDoor only queues id 1 in beatenLockedDoorsToCommit.
        WalkTo(At("LockedDoorSwitch"));
        Assert.Equal(new List<int> { 1 }, Level2(IM.beatenLockedDoorsToCommit));

        // Stopping 0.7 units before Checkpoint5 already triggers it. The pending door id moves to
        // beatenLockedDoorsId, LastCheckpoint becomes 5 and the respawn point is set near the
        // player's x.
        WalkTo(At("Checkpoint5") - 0.7f);
        Assert.Contains("Saving...", Screen());
        Assert.Empty(Level2(IM.beatenLockedDoorsToCommit));
        Assert.Equal(new List<int> { 1 }, Level2(IM.beatenLockedDoorsId));
        Assert.Equal(5, GM.LastCheckpoint);
        Assert.Equal(X, GM.currQuickRespawnerData.currentRespawnPos.x, 1);
        // The save file is read one frame after the checkpoint, and it holds the same checkpoint
        // and door id. The Saving... message is gone 1.1 s later.
        Host.RunFrame();
        SaveData saved = ReadSave();
        Assert.Equal(5, saved.lastCheckpoint);
        Assert.Equal(new[] { 1 }, saved.perLevelSaveDataDictionary["Level2"].beatenLockedDoorIds);
        Host.Wait(1.1f);
        Assert.DoesNotContain("Saving...", Screen());

        // The disposable checkpoint goes once used; the other one can be used again.
        WalkTo(At("Checkpoint10"));
        Host.RunFrame();
        Assert.Equal(10, GM.LastCheckpoint);
        Assert.Null(GameObject.Find("Checkpoint10"));
        WalkTo(At("Checkpoint5"));
        Assert.Equal(5, GM.LastCheckpoint);
        Assert.NotNull(GameObject.Find("Checkpoint5"));
        NoErrors();
    }

    [Theory]
    [InlineData(5, false, 4, false)]
    [InlineData(1, false, 0, true)]
    [InlineData(5, true, 5, false)]
    public void HazardCostsALifeAndRespawnUndoesWhatWasNotCommitted(int lives, bool infinite, int livesLeft, bool noLifePopup)
    {
        // Rows: five lives lose one. A single life leaves zero, shows the No lives left popup and
        // pauses the game. Infinite life keeps all five. Every row counts exactly one death.
        NewGameToPlay();
        GM.CurrentLives = (ushort)lives;
        GM.InfiniteLife = infinite;
        DoorBehaviour locked = Get<DoorBehaviour>("LockedDoor");
        DoorSeqBehaviour seq = Get<DoorSeqBehaviour>("SequentialDoor");
        WalkTo(At("Checkpoint10"));
        // The respawn point is read at Checkpoint10, before the sequence door is opened, so that
        // opening is not committed.
        float respawn = GM.currQuickRespawnerData.currentRespawnPos.x;
        WalkTo(At("SequentialDoorSwitch1"));
        WalkTo(At("SequentialDoorSwitch2"));
        Assert.True(seq.IsOpen);

        WalkIntoHazard();
        Assert.True(GM.UIManager.letterboxTop.gameObject.activeInHierarchy);
        Assert.Equal(livesLeft, GM.CurrentLives);
        Assert.Equal(1, GM.deathCounter);
        Host.Wait(1.1f);
        // After 1.1 s the player is back at that point. LockedDoor is still open, while the
        // sequence door is shut, its expected switch is back to 1 and its pending list is empty.
        Assert.Equal(respawn, X, 1);
        Assert.True(GM.UIManager.blackCourtain.gameObject.activeInHierarchy);
        Assert.True(locked.IsOpen);
        Assert.False(seq.IsOpen);
        Assert.Equal(1, seq.lastDoorSwitch);
        Assert.Empty(Level2(IM.beatenSeqDoorsIdToCommit));
        Assert.Equal(noLifePopup, Screen().Contains("No lives left"));
        Assert.Equal(noLifePopup, GM.paused);
        NoErrors();
    }

    [Fact]
    public void PauseShowsStatsResumesAndQuitsWithSave()
    {
        // Checkpoint5 gives 25% progress, the same value GetProgress(5) returns in the test
        // further down. The run so far has one DVD and no deaths.
        NewGameInSpanish();
        WalkTo(At("Checkpoint5"));
        Tap("PauseButton");
        string screen = Screen();
        Assert.Contains("Tiempo: 00:00:", screen);
        Assert.Contains("Progreso: 25%", screen);
        Assert.Contains("Muertes: 0", screen);
        Assert.Contains("DVDs: 1", screen);

        Tap("Resume");
        Assert.DoesNotContain("Progreso", Screen());
        Assert.False(GM.paused);
        float before = X;
        WalkTo(before + 1f);
        Assert.True(X > before);

        Tap("PauseButton");
        Tap("PauseQuit");
        // Quitting from pause starts a save that is still busy right after the tap. Three seconds
        // later the menu offers Continue, and the file holds checkpoint 5 and a positive play
        // time.
        Assert.True(Singleton<PlatformManager>.instance.PlatformSaveLoad.IsBusy());
        Host.Wait(3);
        Assert.Contains("Button Continue", Screen());
        SaveData saved = ReadSave();
        Assert.Equal(5, saved.lastCheckpoint);
        Assert.True(saved.playTime > 0f);
        NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CommitMovesDoorsAlwaysAndZombiesOnlyAtCheckpoints(bool checkpoint)
    {
        NewGameToPlay();
        ZombieBehaviour zombie = Find<ZombieBehaviour>();
        // The ids are queued by hand. SaveCommitedObjs moves both doors into their beaten lists
        // for either argument. The zombie leaves deadZombiesToCommit for deadZombies only when the
        // argument is true, and then its object compares equal to null.
        IM.CommitSaveLockedDoor(1);
        IM.CommitSaveSeqdDoor(2);
        IM.CommitSaveZombie(zombie.enemyId, zombie);
        IM.SaveCommitedObjs(checkpoint);
        Host.RunFrame();

        Assert.Equal(new List<int> { 1 }, Level2(IM.beatenLockedDoorsId));
        Assert.Equal(new List<int> { 2 }, Level2(IM.beatenSeqDoorsId));
        Assert.Empty(Level2(IM.beatenLockedDoorsToCommit));
        Assert.Empty(Level2(IM.beatenSeqDoorsIdToCommit));
        Assert.Equal(checkpoint ? new List<int> { 1 } : new List<int>(), Level2(IM.deadZombies));
        Assert.Equal(checkpoint ? new List<int>() : new List<int> { 1 }, Level2(IM.deadZombiesToCommit));
        Assert.Equal(checkpoint, zombie == null);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RespawnResetsOnlyWhatIsNotSaved(bool committed)
    {
        NewGameToPlay();
        DoorBehaviour door = Get<DoorBehaviour>("LockedDoor");
        ZombieBehaviour zombie = Find<ZombieBehaviour>();
        // The door is opened and a zombie woken and killed after the last checkpoint, and
        // committed saves both as a checkpoint would.
        WalkTo(At("LockedDoorSwitch"));
        // A zombie woken and killed since the last checkpoint.
        zombie.AwakeZombie();
        IM.CommitSaveZombie(zombie.enemyId, zombie);
        IM.KillZombie(zombie);
        if (committed)
        {
            IM.SaveCommitedObjs(true);
        }

        // After the respawn, only saved progress survives. Unsaved, the door is shut again, the
        // zombie is active and alive, and its pending kill is dropped.
        Player.Die();
        Host.Wait(1.1f);
        Assert.Equal(committed, door.IsOpen);
        if (committed)
        {
            Assert.True(zombie == null);
        }
        else
        {
            Assert.True(zombie.gameObject.activeSelf);
            Assert.False(zombie.IsDead);
            Assert.Empty(Level2(IM.deadZombiesToCommit));
        }
        NoErrors();
    }

    [Theory]
    [InlineData(5, 25f)]
    [InlineData(21, 0f)]
    public void ProgressIsTheCheckpointsPlaceInTheList(int checkpoint, float percent)
    {
        // This is a pure settings lookup with no game started: checkpoint 5 gives 25 and
        // checkpoint 21 gives 0, compared to 3 decimal places.
        Assert.Equal(percent, NecroSettings.SETTINGS.GetProgress(checkpoint), 3);
    }

    [Fact]
    public void ResetPseudoSaveDropsAllProgressButUsedCheckpoints()
    {
        NewGameToPlay();
        WalkTo(At("Checkpoint5"));
        IM.CommitSaveSeqdDoor(2);
        // After reaching checkpoint 5 with a sequence door still pending, the reset sets every
        // progress dictionary to null, the pending ones included. usedAutosaves still lists
        // checkpoint 5.
        IM.ResetPseudoSave();

        Assert.Null(IM.dvdsCollected);
        Assert.Null(IM.torchesLit);
        Assert.Null(IM.activeJumpBubbles);
        Assert.Null(IM.beatenLockedDoorsId);
        Assert.Null(IM.beatenSeqDoorsIdToCommit);
        Assert.Equal(new List<int> { 5 }, Level2(IM.usedAutosaves));
    }
}
