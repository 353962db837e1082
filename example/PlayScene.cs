// Builds the play scene (build index 2) in code, wired field by field as the Inspector would. The
// sound manager and the store come first, as the menu scene hands them on.
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class PlayScene {

    /// <summary>
    /// Sets the parent before SetActive, so an object made under an inactive parent is inactive in
    /// the hierarchy from the start. While the scene is building, the engine holds back Awake and
    /// OnEnable anyway and sends them after Build returns.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true) {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Returns the new component, not the object that holds it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        return New(name, parent, active).AddComponent<T>();
    }

    static Transform Point(string name, GameObject parent, float x, float y, float z) {
        var point = New(name, parent).transform;
        point.position = new Vector3(x, y, z);
        return point;
    }

    public static void Build() {
        // Made first because LoadScene wakes objects in creation order. SoundManager_Script, and
        // MyStoreHandler next, set their static instances in Awake before any later object's
        // script wakes.
        var sound = Add<SoundManager_Script>("SoundManager");
        sound.gameObject.AddComponent<AudioListener>().enabled = false;
        // There are two sources on this one object. SoundManager_Script plays music on the first
        // and the fail, complete and click sounds on the second, so a jingle never replaces the
        // music clip.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
        // A clip carries only a name, which the AudioSource prints when it plays.
        sound.gpSound = new AudioClip { name = "gpSound" };
        sound.levelFail = new AudioClip { name = "levelFail" };
        sound.levelComplete = new AudioClip { name = "levelComplete" };
        sound.click = new AudioClip { name = "click" };
        // Ten amounts, indexed from 0: assignCoinsPerLevel(2) returns 30, and an index past 9
        // throws.
        Add<MyStoreHandler>("Store").coinsPerLevel = new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        var h = Add<Gameplay_Script_Handler>("Gameplay");
        // Child 0 the fade image; child 1 the HUD, which the ending hides.
        var canvas = New("Canvas");
        var fade = Add<Image>("FadeImage", canvas);
        // Opaque black when the scene loads.
        fade.color = new Color(0, 0, 0, 1);
        fade.gameObject.AddComponent<FadeIN_OutScriptHandler>();
        var hud = New("HUD", canvas);
        h.gp_1 = New("gp_1", hud);
        h.gp_2 = New("gp_2", hud);
        h.gp3 = New("gp3", hud);
        // Both buttons sit under gp3, so they are hidden whenever gp3 is.
        h.buttonsToDisable = new[] { New("FireButton", h.gp3), New("JumpButton", h.gp3) };
        h.totalEnemies_Kill = New("KillCounter", hud);
        Add<Text>("KillText", h.totalEnemies_Kill);
        h.healthBg = Add<Image>("HealthBar", hud);
        // Starts off. StartHackingEventHandler turns it on when a collider on the FPS player
        // enters a terminal.
        h.hackingButton = New("HackButton", hud, false);
        h.fillerParent = New("HackBar", hud, false);
        h.fillingImage = Add<Image>("HackFill", h.fillerParent);
        // Empty bar at load. The value is clamped to the range 0 to 1.
        h.fillingImage.fillAmount = 0;
        h.additionalTextEnabler = Add<Text>("ExtraObjective", hud, false);
        h.skipButton = New("SkipButton", hud, false);
        // The loading screen and every dialog below start off. They sit directly under the canvas,
        // not the HUD, so hiding the HUD does not hide them.
        h.loadingScreenObject = New("LoadingScreen", canvas, false);
        h.objective_dailoug = New("ObjectiveDialog", canvas, false);
        h.objectives = Add<Text>("ObjectiveText", h.objective_dailoug);
        h.pause_dailoug = New("PauseDialog", canvas, false);
        h.level_fail = New("FailDialog", canvas, false);
        h.level_complete = New("CompleteDialog", canvas, false);
        h.coinText = Add<Text>("CoinText", h.level_complete);
        h.rate_us_dialoug = New("RateDialog", canvas, false);
        h.env = New("Env", null, false);
        h.cutSceneCams = new[] { Add<PostProcessingBehaviour>("CutSceneCamera") };
        h.cutSceneCams[0].enabled = false;

        // One player for every level, under a parent that stays off until the player spawns.
        var player = Add<FPSPlayer>("Player", New("PlayerRoot", null, false));
        // Program's enter and leave commands pass this collider to trigger scripts.
        // StartHackingEventHandler finds FPSPlayer through it because both sit on this object.
        player.gameObject.AddComponent<BoxCollider>();
        h.pw = Add<PlayerWeapons>("Weapons", player.gameObject);
        // Nine slots, Weapon0 to Weapon8, each off, with a WeaponBehavior whose haveWeapon starts
        // false. PlayerWeapons.SelectWeapon switches only to a slot whose haveWeapon is set.
        h.pw.weaponOrder = new GameObject[9];
        for (int i = 0; i < 9; i++) {
            h.pw.weaponOrder[i] = New("Weapon" + i, h.pw.gameObject, false);
            h.pw.weaponOrder[i].AddComponent<WeaponBehavior>();
        }

        // What the level being played holds, beside the levels, so the ending can turn the level off.
        var props = New("Props");
        // Starts off. The level loop below also hands it to every level as cutScene_Object; level
        // 1 later gets its own instead.
        var mid = Add<CutSceneAnimPart1Complete>("MidCutScene", props, false);
        mid.player = Add<Animator>("SittingPlayer", mid.gameObject).gameObject;
        mid.fpsPlayer = player.transform;
        mid.secondSpawnPoint = Point("SecondSpawnPoint", props, 20, 0, 0);
        var cutSceneTrigger = Add<CutSceneTrigger>("CutSceneTrigger", props);
        cutSceneTrigger.gameObject.AddComponent<BoxCollider>();
        // The trigger's own box collider lets an enter command reach CutSceneTrigger. Its spawn
        // point is at (15, 0, 0).
        cutSceneTrigger.fpsPlayerSpawnPoint = Point("CutScenePoint", props, 15, 0, 0);
        Door("Door", props);
        var lockedDoor = Door("LockedDoor", props);
        // Only this door's EnableDoorColliders is disabled. The plain terminal below gets it as
        // terminalToBeHacked.
        lockedDoor.enabled = false;
        Add<AI>("Enemy", props).gameObject.AddComponent<BoxCollider>();

        // One hacking animation object, off, shared by all three terminals.
        var hackingAnimation = New("HackingAnimation", props, false);
        // This terminal sets neither flag. The three terminals' spots differ only in x: 5, 6 and
        // 7.
        var plain = Terminal("Terminal", props, hackingAnimation, 5);
        plain.terminalToBeHacked = lockedDoor;
        plain.npc = New("Npc", props, false);
        var turret = Terminal("TurretTerminal", props, hackingAnimation, 6);
        turret.isHackingTurret = true;
        var hacked = Add<HackedTurretEnabler>("HackedTurret", props, false);
        turret.hackedTurret = hacked.gameObject;
        hacked.enemyTurret = New("EnemyTurret", props);
        hacked.reArmingTurret = New("ReArmingTurret", props, false);
        // The re-arming bar sits on the canvas and starts off. The slider field holds the fill
        // image's object, not the bar.
        hacked.reArmingTurretSlider = Add<Image>("TurretBarFill", New("TurretBar", canvas, false)).gameObject;
        hacked.wave1 = New("Wave1", props, false);
        hacked.wave2 = New("Wave2", props, false);
        hacked.wave3 = New("Wave3", props, false);
        hacked.alarmTrigger = New("Alarm", props, false);
        hacked.totalValue = 10;
        var network = Terminal("NetworkTerminal", props, hackingAnimation, 7);
        network.isHackingComputerNetwork = true;
        network.hackingScript = New("HackingScript", props, false);

        var c4 = Add<PlantingC4_Handler>("C4", props);
        c4.wayBlocker = New("WayBlocker", props);
        // A Text with a CountDownHandler on the same object. It counts from 10 and points at the
        // C4 handler, whose wayBlockerDisable turns WayBlocker off.
        var countDown = Add<Text>("C4Countdown", props).gameObject.AddComponent<CountDownHandler>();
        countDown.count = 10;
        countDown.c4 = c4;

        var teleport = Add<LevelComplete_Teleport>("Teleport", props);
        teleport.gameObject.AddComponent<BoxCollider>();
        // The teleport holds this cut scene, which starts off. TeleportEffect inside it is on, and
        // BlueBuff inside it is off.
        var ending = Add<LevelCutScene_Init>("EndingCutScene", props, false);
        teleport.endingCutScene = ending.gameObject;
        ending.teleportState = New("TeleportEffect", ending.gameObject);
        ending.blueBuff = New("BlueBuff", ending.gameObject, false);

        // Child i is level i; level 0 is never played.
        h.totalLevels_Parent = New("Levels");
        // Eleven slots, so levels[i] is level i. Each level is added to Levels in turn, so it is
        // also child i there.
        var levels = new LevelViewModel_Handler[11];
        for (int i = 0; i <= 10; i++) {
            var level = levels[i] = Add<LevelViewModel_Handler>("Level" + i, h.totalLevels_Parent, false);
            level.objectiveText = "Level " + i + ": reach the extraction point";
            level.secObjective = new[] { "Find the control room", "Hack the terminal", "The door is open" };
            // A child of the level at (i, 0, 2): level 4 spawns at (4, 0, 2).
            level.spawnLocation = Point("SpawnPoint", level.gameObject, i, 0, 2);
            // Every level shares the one player.
            level.player = player.transform;
            level.knife = level.pistol = level.rifle1 = level.fragGrenade = true;
            level.defaultRifle1 = true;
            level.totalEnemiesToKill = 2;
            level.disabledObject = New("BonusRoute", level.gameObject, false);
            level.fadeUI_Image = fade.gameObject;
            level.cutScene_Object = mid.gameObject;
        }

        // Level 1 opens with the lab: the disk rises, the lab opens and the log is typed.
        levels[1].containsCutScene = true;
        levels[1].cutSceneWaitingTime = 25;
        // Replaces the mid cut scene set in the loop with a Lab object of its own, off inside
        // Level1.
        var lab = levels[1].cutScene_Object = New("Lab", levels[1].gameObject, false);
        var disk = Add<DisableRotation_MovementDisk>("Disk", lab);
        // Lifts the disk 0.1 units per second of scaled time while the disk is live, 1 unit after
        // 10 seconds at time scale 1.
        disk.gameObject.AddComponent<AutoMoveAndRotate>().moveUnitsPerSecond = new Vector3(0, 0.1f, 0);
        disk.openLab = Add<Animator>("LabDoors", lab);
        disk.scifiPlayer = Add<Animator>("ScifiPlayer", lab);
        disk.openLab.enabled = disk.scifiPlayer.enabled = false;
        disk.partPlayer1 = New("PartPlayer1", lab);
        // PartPlayer2 starts off, with its animator disabled as well.
        disk.partPlayer2 = Add<Animator>("PartPlayer2", lab, false).gameObject;
        disk.partPlayer2.GetComponent<Animator>().enabled = false;
        disk.part1Camera = New("Part1Camera", lab);
        disk.secCamera = New("SecondCamera", lab);
        disk.thirdCamera = New("ThirdCamera", lab, false);
        var typed = Add<Text>("LabLog", lab, false).gameObject.AddComponent<DelayedTextAnimatedShower>();
        disk.canvasText = typed.gameObject;
        typed.typer = new[] { "Day 214.", "x", "Subject ", "awake.", "x", "Escape." };
        typed.drmd = disk;
    }

    /// <summary>
    /// Makes a door with an Animator, a DoorOpen_Closer and an EnableDoorColliders holding a
    /// disabled SphereCollider. That sphere is the door's only collider, so Program's enter command
    /// on a door reports the collider off until it is enabled.
    /// </summary>
    static EnableDoorColliders Door(string name, GameObject parent) {
        var door = New(name, parent);
        door.AddComponent<Animator>();
        var colliders = door.AddComponent<EnableDoorColliders>();
        colliders.collider = door.AddComponent<SphereCollider>();
        colliders.collider.enabled = false;
        door.AddComponent<DoorOpen_Closer>();
        return colliders;
    }

    /// <summary>
    /// The box collider lets enter commands reach the terminal. The arrow is a sibling under
    /// parent, not a child. The spot is a child at (x, 1, 3), so the plain terminal's is (5, 1, 3).
    /// </summary>
    static StartHackingEventHandler Terminal(string name, GameObject parent, GameObject hackingAnimation, float x) {
        var terminal = Add<StartHackingEventHandler>(name, parent);
        terminal.gameObject.AddComponent<BoxCollider>();
        terminal.objectiveArrow = New(name + "Arrow", parent);
        terminal.hackingAnimation = hackingAnimation;
        terminal.hackingSpawnArea = Point(name + "Spot", terminal.gameObject, x, 1, 3);
        return terminal;
    }
}
