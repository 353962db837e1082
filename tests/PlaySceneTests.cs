/*
 * Plays the game's scenes level by level through text commands and checks what appears, what is
 * stored in PlayerPrefs and what is written to the console. Each test starts a level with Play and
 * then advances it with Do. Helpers find scene objects by name in Engine.objects. Count searches
 * the console output that the constructor captures. Tests share static state: the console writer,
 * PlayerPrefs, Time.timeScale and the handler singleton. For that reason parallel runs are turned
 * off, and each new test instance starts by clearing preferences and installing a fresh log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's play scene with the example's own commands.
public class PlaySceneTests {
    /// <summary>
    /// Holds everything written to the console since this instance was built. xUnit builds a new
    /// instance per test, so Count only sees the current test's output.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Clears preferences so that values from an earlier test do not leak in, such as the once-only
    /// rate dialog, skipCutScene1 and unlockLevel. Tests that need preferences set them after this
    /// runs and before Play.
    /// </summary>
    public PlaySceneTests() {
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    /// <summary>
    /// Starts the level first and then runs the commands. Callers pass no commands when they only
    /// need the start-up work.
    /// </summary>
    static void Play(int level, params string[] commands) {
        Program.Start(level);
        Do(commands);
    }

    /// <summary>
    /// Commands run strictly in the given order. The tests treat consecutive waits as adding up
    /// across Play and Do calls. For example, "wait 3.9" then "wait 0.2" places a check 4.1 s after
    /// the preceding tap.
    /// </summary>
    static void Do(params string[] commands) {
        foreach (var c in commands) Program.Command(c);
    }

    /// <summary>
    /// First matches by exact name and returns the first object on duplicates. It throws
    /// InvalidOperationException when no object has that name, so a renamed object fails the test
    /// here.
    /// </summary>
    static GameObject Obj(string name) { return Engine.objects.First(o => o.name == name); }
    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a button under a hidden panel
    /// counts as not shown.
    /// </summary>
    static bool Shown(string name) { return Obj(name).activeInHierarchy; }
    static string TextOf(string name) { return Obj(name).GetComponent<Text>().text; }
    static Image ImageOf(string name) { return Obj(name).GetComponent<Image>(); }
    /// <summary>
    /// The static field is read on every access, so after a restart or a new Play the current
    /// handler is returned.
    /// </summary>
    static Gameplay_Script_Handler Handler { get { return Gameplay_Script_Handler.gsh; } }
    static Transform PlayerAt { get { return Obj("Player").transform; } }
    /// <summary>
    /// Regex.Escape makes dots, colons and parentheses match literally. The count covers the whole
    /// test, so an expected value of 1 after two identical actions means the second one logged
    /// nothing.
    /// </summary>
    int Count(string line) { return Regex.Matches(log.ToString(), Regex.Escape(line)).Count; }

    [Fact]
    public void LevelStartShowsLoadingThenSpawnsWithObjectiveWeaponAndMusic() {
        // One second in, the loading screen is still up. By three seconds it has gone and the
        // player has spawned.
        Play(2, "wait 1");
        Assert.True(Shown("LoadingScreen"));
        Do("wait 2");
        Assert.False(Shown("LoadingScreen"));
        Assert.Equal(new Vector3(2, 0, 2), PlayerAt.position);
        Assert.True(Shown("ObjectiveDialog"));
        Assert.Equal("Level 2: reach the extraction point", TextOf("ObjectiveText"));
        Assert.Equal(5, Handler.pw.currentWeapon);
        Assert.Equal("Killed Enmies = 0 / 2", TextOf("KillText"));
        Assert.True(SoundManager_Script._instance.musicSource.isPlaying);
        // Each of these lines must appear once per level start, not once per frame.
        Assert.Equal(1, Count("Ads: logScreen User started playing : 2"));
        Assert.Equal(1, Count("Ads: hideBanner"));
        // Level numbers run 0 to 10 here, so 11 has no level to load, and the scene still starts.
        Play(11, "wait 1");
        Assert.True(Shown("LoadingScreen"));
    }

    [Fact]
    public void OpeningCutSceneHidesControlsThenObjectiveSpawnAndExtraText() {
        // At 2.1 s the opening cut scene is running. On a first watch the controls and the skip
        // button are hidden, and the fade is partly transparent.
        Play(1, "wait 2.1");
        Assert.True(Shown("Lab"));
        Assert.False(Shown("gp_1"));
        Assert.False(Shown("SkipButton"));
        Assert.True(ImageOf("FadeImage").color.a < 1);
        // By 27.1 s the cut scene has ended. Level 1 spawns at (1, 0, 2), unlike level 2's (2, 0,
        // 2).
        Do("wait 25");
        Assert.False(Shown("Lab"));
        Assert.True(Shown("ObjectiveDialog"));
        Assert.Equal(new Vector3(1, 0, 2), PlayerAt.position);
        Do("wait 2.1");
        Assert.Equal("Find the control room", TextOf("ExtraObjective"));
    }

    [Fact]
    public void SkipOnSecondWatchEndsCutSceneOnceOnly() {
        // Marking cut scene 1 as already seen makes the skip button appear.
        PlayerPrefs.SetInt("skipCutScene1", 1);
        Play(1, "wait 2.1");
        Assert.True(Shown("SkipButton"));
        Do("tap Gameplay skipCutScene");
        Assert.False(Shown("Lab"));
        Assert.False(Shown("SkipButton"));
        Assert.True(Shown("PlayerRoot"));
        // Closing the objective and waiting past the cut scene's normal length must not bring the
        // dialog back. Skipping ends the scene only once.
        Do("tap Gameplay Ok_dailoug_pressed", "wait 26");
        Assert.False(Shown("ObjectiveDialog"));
    }

    [Fact]
    public void FirstObjectiveOkBringsBackWholeHudLaterOnlyControls() {
        // At 0.05 s after OK the HUD is still hidden. By 0.15 s it has returned.
        Play(2, "wait 3", "tap Gameplay Ok_dailoug_pressed", "wait 0.05");
        Assert.False(Shown("ObjectiveDialog"));
        Assert.False(Shown("gp_1"));
        Do("wait 0.1");
        Assert.True(Shown("gp_1") && Shown("FireButton") && Shown("KillCounter"));
        // A second, later objective is shown over a hidden HUD to check what OK restores the next
        // time.
        Handler.showSecondaryObjectives(1);
        Handler.hide_all_game_play_buttons();
        Do("tap Gameplay Ok_dailoug_pressed", "wait 0.2");
        Assert.False(Shown("gp_1"));
        // activeSelf checks the button's own flag, because its parent gp_1 stays hidden after a
        // later objective.
        Assert.True(Obj("FireButton").activeSelf && Shown("KillCounter"));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(10, false)]
    [InlineData(2, true)]
    public void KillCounterIsNeverShownOnLevels1And10(int level, bool shown) {
        Play(level, "wait 3", "tap Gameplay Ok_dailoug_pressed", "wait 0.2");
        Assert.Equal(shown, Shown("KillCounter"));
    }

    [Fact]
    public void HealthBarFillsByHitPoints() {
        // The expected fills are 0.7 after 30 damage and 0.2 after 80 in total, each checked to
        // three decimal places.
        Play(2, "wait 3", "hit 30", "wait 0.1");
        Assert.Equal(0.7f, ImageOf("HealthBar").fillAmount, 3);
        Assert.Equal(Color.yellow, ImageOf("HealthBar").color);
        Do("hit 50", "wait 0.1");
        Assert.Equal(0.2f, ImageOf("HealthBar").fillAmount, 3);
        Assert.Equal(Color.red, ImageOf("HealthBar").color);
    }

    [Fact]
    public void HealthColourKeepsThePreviousOneOnTheRangeEdges() {
        // Expected colours by total damage are green at 0 and 20, yellow at 30 and 70, and red at
        // 80 (as in HealthBarFillsByHitPoints).
        Play(2, "wait 3");
        Assert.Equal(Color.green, ImageOf("HealthBar").color);
        Do("hit 20", "wait 0.1");
        Assert.Equal(Color.green, ImageOf("HealthBar").color);
        Do("hit 10", "wait 0.1");
        Assert.Equal(Color.yellow, ImageOf("HealthBar").color);
        Do("hit 40", "wait 0.1");
        Assert.Equal(Color.yellow, ImageOf("HealthBar").color);
    }

    [Fact]
    public void KillsCountAndTheLastCompletesTheLevelAfterFourSeconds() {
        // Level 2 needs two kills. After the second kill, nothing appears at 3.9 s, and the
        // complete dialog is shown by 4.1 s.
        Play(2, "wait 3", "tap Gameplay enemyKilled");
        Assert.Equal("Killed Enmies = 1 / 2", TextOf("KillText"));
        Do("tap Gameplay enemyKilled", "wait 3.9");
        Assert.Equal("Killed Enmies = 2 / 2", TextOf("KillText"));
        Assert.False(Shown("CompleteDialog"));
        Do("wait 0.2");
        Assert.True(Shown("CompleteDialog"));
    }

    [Fact]
    public void LevelCompleteUnlocksAddsCoinsAndShowsOneAd() {
        // Level 2 is the highest unlocked level here, so completing it raises the unlock to 3.
        // Coins go from 12 to 32.
        PlayerPrefs.SetInt("unlockLevel", 2);
        PlayerPrefs.SetInt("TotalCoins", 12);
        Play(2, "wait 3", "tap Gameplay level_complete_dailoug", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(32, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("30", TextOf("CoinText"));
        Assert.Equal("levelComplete", SoundManager_Script._instance.effectsSource.clip.name);
        Assert.Equal(1, Count("Handheld: vibrate"));
        Assert.False(Shown("RateDialog"));
        // A second complete tap about 2 s later freezes time. It still shows only one ad.
        Do("wait 1.1", "tap Gameplay level_complete_dailoug", "wait 1");
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Count("Ads: showAd 2"));
    }

    [Fact]
    public void ReplayedLevelUnlocksNothing() {
        // The stored unlock of 5 is above the played level 2, so completing level 2 leaves it at
        // 5.
        PlayerPrefs.SetInt("unlockLevel", 5);
        Play(2, "wait 3", "tap Gameplay level_complete_dailoug");
        Assert.Equal(5, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void RateDialogOnLevel3OnceEver() {
        Play(3, "wait 3", "tap Gameplay level_complete_dailoug");
        Assert.True(Shown("RateDialog"));
        // Preferences survive a restart within a test, so the once-ever rate dialog does not
        // return.
        Do("tap Gameplay restart_game_play", "wait 3", "tap Gameplay level_complete_dailoug");
        Assert.False(Shown("RateDialog"));
    }

    [Fact]
    public void LevelFailWinsOverALaterComplete() {
        // The false argument asks for a fail. Like a completion, the fail dialog appears after
        // about 4 s (not at 3.9 s, but by 4.1 s).
        Play(2, "wait 3", "tap Gameplay delayedLevelComplete_Fail false", "wait 3.9");
        Assert.False(Shown("FailDialog"));
        Do("wait 0.2");
        Assert.True(Shown("FailDialog"));
        Assert.Equal("levelFail", SoundManager_Script._instance.effectsSource.clip.name);
        Assert.Equal(1, Count("Handheld: vibrate"));
        // After a fail, a later complete tap shows no complete dialog and no second ad.
        Do("wait 2", "tap Gameplay level_complete_dailoug", "wait 2");
        Assert.False(Shown("CompleteDialog"));
        Assert.Equal(1, Count("Ads: showAd 2"));
    }

    [Fact]
    public void PauseByEscapeAndResume() {
        // Escape pauses at once. The freeze and the single ad follow 0.6 s later.
        Play(2, "wait 3", "tap Gameplay Ok_dailoug_pressed", "wait 0.2", "key escape");
        Assert.True(Shown("PauseDialog"));
        Assert.False(Shown("gp_1"));
        Assert.False(SoundManager_Script._instance.musicSource.isPlaying);
        Do("wait 0.6");
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Count("Ads: showAd 3"));
        Do("tap Gameplay resume_game_play");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("gp_1") && SoundManager_Script._instance.musicSource.isPlaying);
        // Resuming before 0.6 s have passed means time is never frozen and no second ad is shown.
        Do("key escape", "tap Gameplay resume_game_play", "wait 0.6");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Count("Ads: showAd 3"));
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes() {
        Play(2, "wait 3", "tap Gameplay restart_game_play");
        Assert.True(Shown("LoadingScreen"));
        Do("tap Gameplay home");
        // Going home loads build index 1 and empties Engine.objects.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.objects);
        // Next sets the Coming_From_GP flag to "Yes" before the scene is left.
        Play(2, "wait 3", "tap Gameplay next_button_pressed");
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.Empty(Engine.objects);
    }

    [Fact]
    public void RateButtonOpensTheStorePageAndNotNowClosesTheDialog() {
        Play(3, "wait 3", "tap Gameplay level_complete_dailoug", "tap Gameplay rateUSButton");
        Assert.Equal(1, Count("Ads: LogScreen User Rated from Gameplay"));
        // The expected URL is built from the same RateUsURL call, so the check holds whatever that
        // call returns.
        Assert.Equal(1, Count("Application: open " + ConsoliAds.Instance.RateUsURL()));
        Do("tap Gameplay not_now_rate");
        Assert.False(Shown("RateDialog"));
        Assert.True(Shown("CompleteDialog"));
    }

    [Fact]
    public void HackingAPlainTerminalUnlocksItsDoor() {
        Play(4, "wait 3", "enter Terminal");
        Assert.True(Shown("HackButton"));
        // After one second of hacking, the bar is more than a quarter full and the fire button is
        // hidden.
        Do("tap Gameplay startHackingTerminalState true", "wait 1");
        Assert.False(Shown("FireButton"));
        Assert.True(ImageOf("HackFill").fillAmount > 0.25f);
        Assert.Equal(Obj("TerminalSpot").transform.position, Obj("HackingAnimation").transform.position);
        // About 3.4 s after the hack starts, the door's collider script is enabled and the
        // terminal is switched off.
        Do("wait 2.4");
        Assert.True(Obj("LockedDoor").GetComponent<EnableDoorColliders>().enabled);
        Assert.False(Obj("Terminal").GetComponent<BoxCollider>().enabled);
        Assert.False(Shown("Terminal") || Shown("TerminalArrow") || Shown("HackButton") || Shown("HackBar"));
        Assert.True(Shown("Npc") && Shown("FireButton"));
    }

    [Theory]
    [InlineData(1, "The door is open", false, false)]
    [InlineData(3, "Level 3: reach the extraction point", true, false)]
    [InlineData(2, "Level 2: reach the extraction point", false, false)]
    public void HackEndDependsOnTheLevel(int level, string objective, bool bonusRoute, bool npc) {
        PlayerPrefs.SetInt("skipCutScene1", 1);
        // The same command sequence and timings run on every level, so only the level-specific
        // hack ending differs between rows.
        Play(level, "wait 2.1", "tap Gameplay skipCutScene", "wait 1", "enter Terminal", "tap Gameplay startHackingTerminalState true", "wait 3.4");
        Assert.Equal(objective, TextOf("ObjectiveText"));
        Assert.Equal(bonusRoute, Handler.returnCurrentLevelViewModel().disabledObject.activeSelf);
        Assert.Equal(npc, Shown("Npc"));
    }

    [Fact]
    public void HackOutcomeFollowsTheTerminalsFlags() {
        // A turret terminal hands over the turret without starting the hacking script or unlocking
        // the door. A network terminal starts the hacking script.
        Play(2, "wait 3", "enter TurretTerminal", "tap Gameplay startHackingTerminalState true", "wait 3.4");
        Assert.True(Shown("HackedTurret"));
        Assert.False(Shown("HackingScript") || Obj("LockedDoor").GetComponent<EnableDoorColliders>().enabled);
        Do("enter NetworkTerminal", "tap Gameplay startHackingTerminalState true", "wait 3.4");
        Assert.True(Shown("HackingScript"));
    }

    [Fact]
    public void HackedTurretRearmsThenSendsTheWaves() {
        // At 8.2 s after the hack starts, the turret is re-arming and no wave has come yet. Wave 1
        // arrives by 8.7 s.
        Play(2, "wait 3", "enter TurretTerminal", "tap Gameplay startHackingTerminalState true", "wait 3.4", "wait 4.8");
        Assert.False(Shown("EnemyTurret"));
        Assert.True(Shown("ReArmingTurret"));
        Assert.False(Shown("Wave1"));
        Do("wait 0.5");
        Assert.True(Shown("Wave1"));
        // The re-arm bar is checked only to one decimal place.
        Assert.Equal(0.5f, ImageOf("TurretBarFill").fillAmount, 1);
        Do("wait 5");
        Assert.True(Shown("Alarm") && Shown("Wave2"));
        Assert.False(Shown("TurretBar") || Shown("Wave3"));
        Do("wait 10");
        Assert.True(Shown("Wave3"));
    }

    [Fact]
    public void C4CountsDownThenRemovesTheWayBlocker() {
        // The countdown reads 10 at 0.1 s, 9 at 0.6 s and 0 at 5.1 s, which is ten steps in 5 s,
        // and the blocker is gone at zero.
        Play(2, "wait 0.1");
        Assert.Equal("10", TextOf("C4Countdown"));
        Do("wait 0.5");
        Assert.Equal("9", TextOf("C4Countdown"));
        Do("wait 4.5");
        Assert.Equal("0", TextOf("C4Countdown"));
        Assert.False(Shown("WayBlocker"));
    }

    [Fact]
    public void DoorsOpenForThePlayerAndEnemiesOnly() {
        // An object tagged Teleport entering leaves the door shut. The player and enemies open it,
        // and a locked door stays shut for the player.
        Play(2, "wait 3", "enter Door Teleport");
        var door = Obj("Door").GetComponent<Animator>();
        Assert.False(door.GetBool("DoorState_Open"));
        Do("enter Door");
        Assert.True(door.GetBool("DoorState_Open") && !door.GetBool("DoorState_Closed"));
        Do("leave Door");
        Assert.True(door.GetBool("DoorState_Closed") && !door.GetBool("DoorState_Open"));
        Do("enter Door Enemy");
        Assert.True(door.GetBool("DoorState_Open"));
        Do("enter LockedDoor");
        Assert.False(Obj("LockedDoor").GetComponent<Animator>().GetBool("DoorState_Open"));
    }

    [Fact]
    public void FadeMovesAlphaLinearlyOverThreeSeconds() {
        // Waiting 5 s first lets the level start finish before the fade is driven. Alpha is 0.5 at
        // the midpoint of 1.5 s, and it equals the end value exactly after 3.1 s.
        Play(2, "wait 5", "tap FadeImage FadeOut", "wait 1.5");
        Assert.Equal(0.5f, ImageOf("FadeImage").color.a, 2);
        Do("wait 1.6");
        Assert.Equal(0f, ImageOf("FadeImage").color.a);
        Do("tap FadeImage FadeIn", "wait 1.5");
        Assert.Equal(0.5f, ImageOf("FadeImage").color.a, 2);
        Do("wait 1.6");
        Assert.Equal(1f, ImageOf("FadeImage").color.a);
    }

    [Fact]
    public void LabDiskRisesThenTheLabOpensAndTheLogIsTyped() {
        // The disk is still moving at 4.9 s and has stopped by 5.1 s, raised above 0.3 with the
        // lab doors animating.
        Play(1, "wait 4.9");
        Assert.True(Obj("Disk").GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled);
        Do("wait 0.2");
        Assert.False(Obj("Disk").GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled);
        Assert.True(Obj("Disk").transform.position.y > 0.3f && Obj("LabDoors").GetComponent<Animator>().enabled);
        Do("wait 4.2");
        Assert.Equal("Day 214.\nSubject ", TextOf("LabLog"));
        Do("wait 15");
        Assert.True(Shown("PartPlayer2") && Shown("ThirdCamera"));
        Assert.False(Shown("PartPlayer1") || Shown("Part1Camera") || Shown("SecondCamera"));
        Assert.True(Obj("PartPlayer2").GetComponent<Animator>().GetBool("GetUp"));
    }

    [Fact]
    public void MidLevelCutSceneMovesThePlayerToTheSecondSpawnPoint() {
        // The trigger moves the player to the cut-scene point and hides the controls. Finishing
        // part 1 and waiting 3.6 s moves the player to the second spawn point and gives the
        // controls back.
        Play(5, "wait 3", "enter CutSceneTrigger");
        Assert.False(Shown("FireButton"));
        Assert.Equal(Obj("CutScenePoint").transform.position, PlayerAt.position);
        Assert.True(Shown("MidCutScene"));
        Do("tap MidCutScene cutScenePart1Complete");
        Assert.True(Obj("SittingPlayer").GetComponent<Animator>().GetBool("standUp"));
        Do("wait 3.6");
        Assert.Equal(Obj("SecondSpawnPoint").transform.position, PlayerAt.position);
        Assert.False(Shown("MidCutScene"));
        Assert.True(Shown("FireButton"));
    }

    [Fact]
    public void EndingTurnsTheLevelOffAndRunsItsCutScene() {
        // Entering the teleport turns off the HUD and the level root and starts the ending scene.
        // BlueBuff appears between 3.5 and 6.5 s in.
        Play(2, "wait 5", "enter Teleport", "wait 1");
        Assert.True(Shown("EndingCutScene"));
        Assert.False(Shown("gp_1") || Shown("HUD") || Shown("Level2"));
        Assert.True(ImageOf("FadeImage").color.a < 0.7f);
        Do("wait 2.5");
        Assert.True(ImageOf("FadeImage").color.a > 0.1f);
        Assert.False(Shown("BlueBuff"));
        Do("wait 3");
        Assert.True(Shown("BlueBuff"));
        Assert.False(Shown("TeleportEffect"));
    }

    [Fact]
    public void AdNetworkAdapterWritesItsLog() {
        // Starting a level without any commands is enough to initialise the ad network once.
        Play(2);
        Assert.Equal(1, Count("AdColony: network initialized"));
    }
}
