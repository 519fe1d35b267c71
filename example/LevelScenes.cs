using System.Collections.Generic;
using Cat.CatCulling;
using UnityEngine;

/// <summary>
/// The levels: a Layout holding the level's entities along the x axis, the LevelScript that lists
/// them, and the culling hack that widens the camera once the level has loaded. Also the credits
/// scenes, which hold only their text.
/// </summary>
internal static class LevelScenes
{
    internal static void BuildLevel2()
    {
        LevelScript script = Level("level2");
        var layout = Make.Go("Layout").transform;
        var entities = new Entities();

        entities.Spawner(layout, 1, 0f);
        entities.Note(layout, 1, 3f);
        entities.Dvd(layout, 101, 6f);
        entities.Torch(layout, 102, 9f);
        entities.JumpBubble(layout, 1, 11f, 12f);
        entities.LockedDoor(layout, 1, 15f, 17f);
        entities.Checkpoint(layout, 5, false, 20f);
        entities.GoldenNote(layout, 2, 1, 23f);
        entities.PowerUp(layout, PUP_TYPE.BalletSuit, 26f);
        entities.Checkpoint(layout, 10, true, 29f);
        SineBehaviour sineTile = entities.SineTile(layout, 1, 32f);
        entities.AutoFireball(layout, 105, 35f);
        // Past the last checkpoint, so a death at the hazard undoes what these open. Walking right
        // meets the second switch of the sequence first, which starts the sequence over.
        entities.SequentialDoor(layout, 2, new[] { 40f, 38f }, 42f);
        entities.TimedDoor(layout, 3, 45f, 47f);
        entities.Zombie(layout, 1, 50f);
        entities.Hazard(layout, 55f);
        script.levelEntities = entities.ToLevelEntities();

        // The moving tile is switched on and off by its culling group as it comes into view.
        var groups = Make.Go("CullingGroups");
        var group = Make.Go("SineTileGroup", groups.transform).AddComponent<SineCullingGroup>();
        group.transform.position = sineTile.transform.position;
        group.CullingType = ECullingGroupObjectArea.Manual;
        group.ActivationRadius = 2f;
        group.Cullables = new List<CullableMonobehaviour> { sineTile };
        groups.AddComponent<CullingGroupManager>().CatCullingGroups = new List<CatCullingGroup> { group };
    }

    internal static void BuildLevel7()
    {
        LevelScript script = Level("level7");
        var layout = Make.Go("Layout").transform;
        var entities = new Entities();

        entities.Spawner(layout, 1, 0f);
        entities.Note(layout, 3, 3f);
        script.levelEntities = entities.ToLevelEntities();
    }

    internal static void BuildCredits(string name, string text)
    {
        var canvas = Make.Ui(name + "Canvas", null);
        canvas.AddComponent<Canvas>();
        Make.Label(name + "Text", canvas.transform, text);
    }

    /// <summary>
    /// The LevelScript comes first, so the Layout's entities it switches off wake only when the
    /// level manager switches them on again.
    /// </summary>
    private static LevelScript Level(string theme)
    {
        var script = Make.Go("LevelScript").AddComponent<LevelScript>();
        script.applicationManagerPrefab = AppPrefab.Get();
        script.levelTheme = new IntroLoopSoundData { Intro = Make.Clip(theme + "_intro"), Loop = Make.Clip(theme + "_loop") };
        Make.Go("CullingHack").AddComponent<CullingHack>();
        return script;
    }
}

/// <summary>
/// The entities of a level, placed along the x axis under the Layout (the player walks at y 0), and
/// the LevelEntities lists that name them. Things out of the player's reach sit higher up.
/// </summary>
internal sealed class Entities
{
    private const float Above = 3f;

    private readonly List<DoorLockPair> lockedDoors = new List<DoorLockPair>();
    private readonly List<DoorLockPair> seqDoors = new List<DoorLockPair>();
    private readonly List<DoorLockPair> timedDoors = new List<DoorLockPair>();
    private readonly List<ZombieBehaviour> zombies = new List<ZombieBehaviour>();
    private readonly List<AutoFireballBehaviour> autoFireballs = new List<AutoFireballBehaviour>();
    private readonly List<TorchBehaviour> torches = new List<TorchBehaviour>();
    private readonly List<PlayerSpawnerData> spawners = new List<PlayerSpawnerData>();
    private readonly List<NotesBehaviour> notes = new List<NotesBehaviour>();
    private readonly List<CollectibleScript> collectibles = new List<CollectibleScript>();
    private readonly List<FireballTileId> fireballTiles = new List<FireballTileId>();
    private PupBaseBehaviour pup;

    internal LevelEntities ToLevelEntities()
    {
        return new LevelEntities
        {
            lockedDoorList = lockedDoors.ToArray(),
            seqDoorList = seqDoors.ToArray(),
            timedDoorList = timedDoors.ToArray(),
            unlockedDoorList = new DoorBehaviour[0],
            zombies = zombies.ToArray(),
            autoFireballs = autoFireballs.ToArray(),
            torches = torches.ToArray(),
            playerSpawners = spawners.ToArray(),
            pup = pup,
            notes = notes.ToArray(),
            collectibles = collectibles.ToArray(),
            invisble = new HideSprite[0],
            fireballTiles = fireballTiles.ToArray(),
        };
    }

    internal void Spawner(Transform layout, int id, float x)
    {
        var spawner = Make.Go("PlayerSpawner" + id, layout).AddComponent<PlayerSpawnerData>();
        spawner.transform.position = new Vector3(x, 0f, 0f);
        spawner.PlayerSpawnerID = id;
        spawners.Add(spawner);
    }

    internal void Note(Transform layout, int index, float x)
    {
        notes.Add(NoteOn(Make.Box("Note" + index, layout, x), index));
    }

    /// <summary>
    /// A golden note inside the zone that shows it only with enough DVDs collected.
    /// </summary>
    internal void GoldenNote(Transform layout, int index, int dvdsNeeded, float x)
    {
        Make.Box("GoldenNotesZone", layout, x, 0f, 4f, 1f).AddComponent<NotesGoldenController>();
        var note = (NotesGoldenBehaviour)NoteOn(Make.Box("GoldenNote" + index, layout, x), index, true);
        note.dvdprereq = (ushort)dvdsNeeded;
    }

    private static NotesBehaviour NoteOn(GameObject go, int index, bool golden = false)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SineBehaviour>();
        NotesBehaviour note = golden ? go.AddComponent<NotesGoldenBehaviour>() : go.AddComponent<NotesBehaviour>();
        note.index = index;
        note.notesReadSprt = Make.Sprite();
        Make.Set(note, "showNoteClip", Make.Clip("show_note"));
        Make.Set(note, "glow", Make.Inactive(Make.Go(go.name + "Glow", go.transform)));
        return note;
    }

    internal void Dvd(Transform layout, int uid, float x)
    {
        var dvd = Make.Box("Dvd" + uid, layout, x);
        dvd.AddComponent<SpriteRenderer>();
        Make.Set(dvd.AddComponent<C2Object>(), "uid", uid);
        collectibles.Add(dvd.AddComponent<CollectibleScript>());
    }

    internal void Torch(Transform layout, int uid, float x)
    {
        var torch = Make.Box("Torch" + uid, layout, x);
        Make.Set(torch.AddComponent<C2Object>(), "uid", uid);
        var behaviour = torch.AddComponent<TorchBehaviour>();
        Make.Set(behaviour, "fire", Make.Inactive(Make.Go("Torch" + uid + "Fire", torch.transform)));
        torches.Add(behaviour);
    }

    /// <summary>
    /// A jump bubble above the path, still until the player walks through its activator.
    /// </summary>
    internal void JumpBubble(Transform layout, int jumpId, float activatorX, float x)
    {
        var bubble = Make.Box("JumpBubble" + jumpId, layout, x, Above);
        bubble.tag = "Jump";
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<Animator>();
        bubble.AddComponent<SineBehaviour>().enabled = false;
        var jump = bubble.AddComponent<JumpBehaviour>();
        jump.jumpId = jumpId;

        var activator = Make.Box("JumpActivator" + jumpId, layout, activatorX).AddComponent<JumpMoveActivator>();
        activator.jumpId = jumpId;
        activator.jump = jump;
    }

    internal void LockedDoor(Transform layout, int doorId, float switchX, float doorX)
    {
        DoorBehaviour door = Door<DoorLockedBehaviour>("LockedDoor", layout, doorId, doorX);
        DoorSwitch doorSwitch = Switch<DoorSwitch>("LockedDoorSwitch", layout, door, switchX);
        lockedDoors.Add(new DoorLockPair { door = door, doorSwitch = doorSwitch });
    }

    /// <summary>
    /// A door opened by its switches pressed in order; switchXs[0] is the first.
    /// </summary>
    internal void SequentialDoor(Transform layout, int doorId, float[] switchXs, float doorX)
    {
        DoorBehaviour door = Door<DoorSeqBehaviour>("SequentialDoor", layout, doorId, doorX);
        for (int i = 0; i < switchXs.Length; i++)
        {
            var doorSwitch = Switch<DoorSeqSwitch>("SequentialDoorSwitch" + (i + 1), layout, door, switchXs[i]);
            doorSwitch.seqOrder = i + 1;
            doorSwitch.switchAmount = switchXs.Length;
            seqDoors.Add(new DoorLockPair { door = door, doorSwitch = doorSwitch });
        }
    }

    internal void TimedDoor(Transform layout, int doorId, float switchX, float doorX)
    {
        DoorBehaviour door = Door<DoorTimedBehaviour>("TimedDoor", layout, doorId, doorX);
        DoorSwitch doorSwitch = Switch<DoorTimedSwitch>("TimedDoorSwitch", layout, door, switchX);
        timedDoors.Add(new DoorLockPair { door = door, doorSwitch = doorSwitch });
    }

    /// <summary>A door on the Solid layer: closed, it stops the player.</summary>
    private static DoorBehaviour Door<T>(string name, Transform layout, int doorId, float x) where T : DoorBehaviour
    {
        var go = Make.Box(name, layout, x);
        go.layer = LayerMask.NameToLayer("Solid");
        go.AddComponent<SpriteRenderer>();
        T door = go.AddComponent<T>();
        door.doorId = doorId;
        return door;
    }

    private static T Switch<T>(string name, Transform layout, DoorBehaviour door, float x) where T : DoorSwitch
    {
        T doorSwitch = Make.Box(name, layout, x).AddComponent<T>();
        doorSwitch.doorsToOpen = new List<IdableObject> { door };
        return doorSwitch;
    }

    internal void Checkpoint(Transform layout, int uid, bool disposable, float x)
    {
        var checkpoint = Make.Box("Checkpoint" + uid, layout, x);
        Make.Set(checkpoint.AddComponent<C2Object>(), "uid", uid);
        checkpoint.AddComponent<AutoSaveTriggerScript>().isDisposble = disposable;
    }

    internal void PowerUp(Transform layout, PUP_TYPE type, float x)
    {
        var powerUp = Make.Box("PowerUp" + type, layout, x);
        powerUp.AddComponent<SpriteRenderer>();
        pup = powerUp.AddComponent<PupBaseBehaviour>();
        pup.pup_type = type;
    }

    /// <summary>A fireball tile moving on a sine, above the path.</summary>
    internal SineBehaviour SineTile(Transform layout, int id, float x)
    {
        var tile = Make.Box("SineTile" + id, layout, x, Above);
        tile.AddComponent<SpriteRenderer>();
        var sine = tile.AddComponent<SineBehaviour>();
        var tileId = tile.AddComponent<FireballTileId>();
        tileId.id = id;
        fireballTiles.Add(tileId);
        return sine;
    }

    internal void AutoFireball(Transform layout, int uid, float x)
    {
        var fireball = Make.Box("AutoFireball" + uid, layout, x, Above);
        fireball.AddComponent<SpriteRenderer>();
        Make.Set(fireball.AddComponent<C2Object>(), "uid", uid);
        autoFireballs.Add(fireball.AddComponent<AutoFireballBehaviour>());
    }

    /// <summary>A zombie asleep on the path; it kills only once woken.</summary>
    internal void Zombie(Transform layout, int enemyId, float x)
    {
        var zombie = Make.Box("Zombie" + enemyId, layout, x);
        zombie.AddComponent<SpriteRenderer>();
        zombie.AddComponent<Animator>();
        var behaviour = zombie.AddComponent<ZombieBehaviour>();
        behaviour.enemyId = enemyId;
        zombies.Add(behaviour);
    }

    /// <summary>A still fireball tile on the path: touching it kills the player.</summary>
    internal void Hazard(Transform layout, float x)
    {
        var hazard = Make.Box("Hazard", layout, x);
        hazard.AddComponent<SpriteRenderer>();
        fireballTiles.Add(hazard.AddComponent<FireballTileId>());
    }
}
