/*
 * Runs one gameplay scene. On wake it gathers the level objects under a parent and turns on the
 * one whose child index equals the saved selected level. After a two-second loading screen it
 * either spawns the player with the level's objective or hands over to that level's cut scene.
 * Other scripts call back through the static gsh and the current LevelViewModel_Handler to report
 * kills, hacking and the ending, while LateUpdate drives the hacking fill and its outcome. A
 * single flag lets only the first complete or fail dialog run; either one hides the level, counts
 * the coin text up, then slows time to near zero and requests one ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class Gameplay_Script_Handler : MonoBehaviour {

    [Header("### Objective Screen ###")]
    public GameObject objective_dailoug;
    public Text objectives;
    /// <summary>
    /// Set true when the primary objective opens; nothing in this class sets it back to false.
    /// </summary>
    public bool showingPrimaryObjectives;

    [Header("### Assign Gameplay Button ###")]
    public GameObject gp_1;
    public GameObject gp_2;
    public GameObject gp3;
    /// <summary>
    /// Toggled as a group by buttonStates; hide_all_game_play_buttons and
    /// show_all_game_play_buttons leave these alone.
    /// </summary>
    public GameObject[] buttonsToDisable;

    [Header("### Loading Screen ###")]
    public GameObject loadingScreenObject;

    [Header("### Level Paused Dialoug ###")]
    public GameObject pause_dailoug;

    [Header("### Level Failed Dialoug ###")]
    public GameObject level_fail;

    [Header("### Level Complete Dialoug ###")]
    public GameObject level_complete;

    [Header("### Total Levels in Scene ###")]
    [Header("-- No need to assign levels here automatically assigned on runtime --")]
    [SerializeField]
    private GameObject[] totalLevels;
    /// <summary>
    /// Its children, in hierarchy order, become totalLevels in Awake, so child n is the level whose
    /// saved number is n; with the default number 1, child 0 is reached only if 0 is saved.
    /// </summary>
    public GameObject totalLevels_Parent;

    [Header("### Hacking Terminal Related ###")]
    public GameObject hackingButton;
    public GameObject fillerParent;
    public Image fillingImage;
    /// <summary>
    /// While true, LateUpdate adds to the fill every frame; startHackingTerminalState sets and
    /// clears it.
    /// </summary>
    public bool startHacking;
    /// <summary>
    /// The terminal being hacked; LateUpdate reads its flags to pick the outcome and deactivates
    /// its object once the fill completes.
    /// </summary>
    public StartHackingEventHandler sHEH;

    [Header("### Other Gameplay Variables ###")]
    public bool level_complete_or_fail_event;    
    public bool displayAdsOnce;
    /// <summary>
    /// Setting either flag makes the next LateUpdate open that dialog and clear the flag again.
    /// </summary>
    public bool level_complete_test;
    public bool level_fail_test;
    /// <summary>
    /// False until the first objective dialog is closed, which picks the fuller button restore in
    /// Ok_dailoug_pressed.
    /// </summary>
    public bool firstObjective;
    public GameObject rate_us_dialoug;
    public GameObject skipButton;
    public Text additionalTextEnabler;

    /// <summary>
    /// Used both as the index into totalLevels and as the level number in saved keys, logs and the
    /// level-specific branches for levels 1, 3, 4 and 10.
    /// </summary>
    public int selectedLevel_Prefs;
    public int unlockedLevel_Prefs;

    public PlayerWeapons pw;
    public GameObject env;

    public PostProcessingBehaviour[] cutSceneCams;

    public GameObject totalEnemies_Kill;
    /// <summary>
    /// totalEnemies is the starting count copied once; killedEnemies counts up, and together they
    /// fill the kill label.
    /// </summary>
    public int totalEnemies;
    public int killedEnemies;
    public GameObject pickUpButton;

    public Text coinText;

    public Image healthBg;
    /// <summary>
    /// Set in Awake; the level scripts reach this handler only through it, so they rely on this
    /// Awake having run first.
    /// </summary>
    public static Gameplay_Script_Handler gsh;
    /// <summary>
    /// Set only on completion; on a failed level it stays 0, so the coin counter shows just 0.
    /// </summary>
    private int newTotalCoins;
    private void Awake() {
        gsh = this;
        env.SetActive(true);
        // The cut-scene cameras' post-processing is turned on only when the saved setting is
        // exactly 1; otherwise it stays as set in the scene.
        if (PlayerPrefs.GetInt("BloomActive") == 1) {
            for(int i = 0; i < cutSceneCams.Length; i++) {
                cutSceneCams[i].enabled = true;
            }
        }

        // Rebuilt from the hierarchy on every load, replacing whatever the serialized field held.
        totalLevels = new GameObject[totalLevels_Parent.transform.childCount];
        for (int i = 0; i < totalLevels_Parent.transform.childCount; i++) {
            totalLevels[i] = totalLevels_Parent.transform.GetChild(i).gameObject;
        }
        if (SoundManager_Script._instance != null) {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound, 0.5f);
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
        }

        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        ConsoliGSSUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        ConsoliGSSUtills.hideBanner();
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        // The time scale is global and carries over scene loads, so the near-zero value set when
        // pausing or ending a level is undone here.
        Time.timeScale = 1;
        // Awake and showAds set this key to 1, and next_button_pressed sets it to 0 before
        // leaving.
        PlayerPrefs.SetInt("ChartBoastPart", 1);

        // A selected number at or above the child count loads no level, but the coroutine below
        // still reads that index.
        if(selectedLevel_Prefs < totalLevels.Length) {
            loadNextLevel(selectedLevel_Prefs);
        }
        // Both coroutines index totalLevels by the selected level, so they depend on the array
        // built above.
        StartCoroutine(loadScreenDisplay());

        StartCoroutine(delayedHealth());
    }

    /// <summary>
    /// Only activates the object; the complete or fail dialog and endingLevelComplete deactivate it
    /// again.
    /// </summary>
    void loadNextLevel(int levelNumber) {
        totalLevels[levelNumber].SetActive(true);
    }

    /// <summary>
    /// After each 0.01 s wait in scaled time, the bar starts a fresh copy of itself, so the refresh
    /// runs for the scene's whole life and practically stalls while the time scale is near zero.
    /// </summary>
    IEnumerator delayedHealth() {
        // The fill is current over maximum hit points, for example 50 of 100 gives 0.5.
        healthBg.fillAmount = returnCurrentLevelViewModel().player.GetComponent<FPSPlayer>().hitPoints / returnCurrentLevelViewModel().player.GetComponent<FPSPlayer>().maximumHitPoints;
        // Bands: above 0.8 up to 1 is green, above 0.3 and below 0.8 is yellow, and above 0 and
        // below 0.3 is red. A value of exactly 0.8, 0.3 or 0 matches no band and keeps the
        // previous color.
        if(healthBg.fillAmount > 0.8f && healthBg.fillAmount <= 1f) {
            healthBg.color = Color.green;
        }
        else if(healthBg.fillAmount > 0.3f && healthBg.fillAmount < 0.8f) {
            healthBg.color = Color.yellow;
        }
        else  if (healthBg.fillAmount > 0f && healthBg.fillAmount < 0.3f) {
            healthBg.color = Color.red;
        }
        yield return new WaitForSeconds(0.01f);
        StartCoroutine(delayedHealth());
    }

    /// <summary>
    /// The level object was already activated in Awake behind this fixed 2 s screen.
    /// </summary>
    IEnumerator loadScreenDisplay() {
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);
       // Without a cut scene, the player spawns and the objective opens now. With one, the buttons
       // are hidden and the level's cut-scene coroutine runs on this component; when its wait ends
       // it calls skipPressed, which spawns the player and opens the objective.
       if(totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().containsCutScene == false) {
            totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().playerSpawnArea();
            showPrimaryObjectives();
        }
       else {
            hide_all_game_play_buttons();
            StartCoroutine(totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().cutSceneInitilized());
        }
        // Weapons are granted in both branches, after the cut-scene choice.
        totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().assignWeapons();
        // The level's count is copied once; enemyKilled later lowers the level's own field, so
        // totalEnemies keeps the starting figure for the label.
        totalEnemies = totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().totalEnemiesToKill;
        totalEnemies_Kill.transform.GetChild(0).GetComponent<Text>().text = "Killed Enmies = " + killedEnemies + " / " + totalEnemies;
    }

    /// <summary>
    /// Completion fires only when the level's remaining count lands exactly on 0. With 3 to kill,
    /// the label reads 1 / 3, 2 / 3 and 3 / 3, and the third kill starts the 4 s delay to the
    /// complete dialog. Further kills push the count below 0 without firing again.
    /// </summary>
    public void enemyKilled() {        
        totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().totalEnemiesToKill -= 1;
        killedEnemies += 1;
        totalEnemies_Kill.transform.GetChild(0).GetComponent<Text>().text = "Killed Enmies = " + killedEnemies + " / " + totalEnemies;
        if (totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().totalEnemiesToKill == 0) {
            delayedLevelComplete_Fail(true);
        }
    }

    void initializeObjective_Text()
    {
        // The dialog's close button, Ok_dailoug_pressed, decides how the controls come back.
        objectives.text = totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().objectiveText;
        objective_dailoug.SetActive(true);
        showingPrimaryObjectives = true;
    }

    /// <summary>
    /// index picks an entry of the level's secObjective array; level 1 uses entries 0 and 2.
    /// </summary>
    void initializeObjective_Text(int index)
    {
        // Unlike the overload without an index, this leaves showingPrimaryObjectives unchanged.
        objectives.text = totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().secObjective[index];
        objective_dailoug.SetActive(true);
    }


    /// <summary>
    /// The level scripts use this to reach the active level's settings, player and overlay.
    /// </summary>
    public LevelViewModel_Handler returnCurrentLevelViewModel() {
        return totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>();
    }

    public void showPrimaryObjectives() {
        initializeObjective_Text();
    }
    public void showSecondaryObjectives(int index) {
        initializeObjective_Text(index);      
    }

    void LateUpdate()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause_game_play();
        }


        // Each test flag is cleared before its dialog opens, so the dialog is requested once per
        // setting.
        if (level_complete_test) {
            level_complete_test = false;
            level_complete_dailoug();
        }
        if (level_fail_test) {
            level_fail_test = false;
            level_fail_dailoug();
        }


        // The fill grows one fixed step per frame, so it reaches 1 after about 200 frames, around
        // 3.3 s at 60 frames a second; frame rate sets the duration, not the time scale.
        if (startHacking) {
            fillingImage.fillAmount += 0.005f;
        }

        // Image.fillAmount is clamped to the range 0 to 1, so the running sum settles on exactly 1
        // and this equality can match.
        if(fillingImage.fillAmount == 1 && startHacking) {
            startHacking = false;
            fillingImage.fillAmount = 0;

            // The terminal's two flags pick one outcome. With neither flag set, the terminal is
            // unlocked, its box collider is turned off and, on level 4, its npc appears. With only
            // the turret flag, the hacked turret appears. With the network flag, set with or
            // without the turret flag, the hacking script is activated.
            if (!sHEH.isHackingComputerNetwork && !sHEH.isHackingTurret) {
                sHEH.terminalToBeHacked.enabled = true;
                sHEH.GetComponent<BoxCollider>().enabled = false;
                if (selectedLevel_Prefs == 4 && sHEH.npc != null) {
                    sHEH.npc.SetActive(true);
                }
            }
            else if (!sHEH.isHackingComputerNetwork && sHEH.isHackingTurret) {
                sHEH.hackedTurret.SetActive(true);
            }
            else {
                sHEH.hackingScript.SetActive(true);
            }
        
            // For every outcome, the arrow and the hacking button go away and the controls return
            // through startHackingTerminalState(false).
            sHEH.objectiveArrow.SetActive(false);
            hackingButton.SetActive(false);
            startHackingTerminalState(false);
            // Level 1 then shows the third secondary objective, and level 3 turns on the level's
            // disabledObject.
            if (selectedLevel_Prefs == 1) {
                showSecondaryObjectives(2);
            }
            else if (selectedLevel_Prefs == 3) {
                totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().disabledObject.SetActive(true);
            }
            // The terminal's object is deactivated last, after every read of its fields above.
            sHEH.gameObject.SetActive(false);
        }
    }

    #region Rate_US
    /// <summary>
    /// Logs the visit and opens the rating link that the ad helper supplies.
    /// </summary>
    public void rateUSButton() {
        if(SoundManager_Script._instance!=null)
        SoundManager_Script._instance.buttonClickSound();

        ConsoliAds.Instance.LogScreen("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }
    #endregion

    #region GamePlayButtonsShow_And_Hide
    /// <summary>
    /// Hides the three button groups and the kill counter.
    /// </summary>
    public void hide_all_game_play_buttons() {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        totalEnemies_Kill.SetActive(false);
        gp3.SetActive(false);
    }

    /// <summary>
    /// Ends the cut scene at once through skipPressed, then sets the level's flag so that the
    /// waiting cut-scene coroutine does not call skipPressed a second time when its wait ends.
    /// </summary>
    public void skipCutScene() {       
        if (totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>() != null) {
            skipButton.SetActive(false);
            StopCoroutine(totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().cutSceneInitilized());
            totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().skipPressed();
            totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().skipCutScene = true;
        }
    }

    /// <summary>
    /// The kill counter follows the same state, except on levels 1 and 10, where it stays hidden;
    /// show_all_game_play_buttons applies the same rule.
    /// </summary>
    public void buttonStates(bool shown) {
        for (int i = 0; i < buttonsToDisable.Length; i++) {
            buttonsToDisable[i].SetActive(shown);
        }
        if(selectedLevel_Prefs != 1 && selectedLevel_Prefs != 10)
        totalEnemies_Kill.SetActive(shown);
        else {
            totalEnemies_Kill.SetActive(false);
        }
    }

    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp3.SetActive(true);
        if (selectedLevel_Prefs  == 1 || selectedLevel_Prefs == 10) {
            totalEnemies_Kill.SetActive(false);
        }
        else {
            totalEnemies_Kill.SetActive(true);
        }
    }
    #endregion


    /// <summary>
    /// With true, this hides the controls, shows the fill bar, starts the per-frame fill and places
    /// the hacking animation at the terminal's spawn point. With false, it undoes those steps;
    /// LateUpdate calls it this way on completion. Neither branch resets the fill amount, which
    /// LateUpdate zeroes only when the fill completes.
    /// </summary>
    public void startHackingTerminalState(bool hacking) {

        if (hacking) {
            buttonStates(false);
            if (!fillerParent.activeSelf) {
                fillerParent.SetActive(true);
            }
            startHacking = true;
            sHEH.hackingAnimation.transform.position = sHEH.hackingSpawnArea.position;
            sHEH.hackingAnimation.transform.rotation = sHEH.hackingSpawnArea.rotation;
            sHEH.hackingAnimation.SetActive(true);
        }
        else {
            buttonStates(true);
            startHacking = false;
            if (fillerParent.activeSelf) {
                fillerParent.SetActive(false);
            }          
            sHEH.hackingAnimation.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the second child of the UI root above gp3 and deactivates the current level; it opens
    /// no dialog.
    /// </summary>
    public void endingLevelComplete(){
        gp3.transform.root.GetChild(1).gameObject.SetActive(false);
        totalLevels[selectedLevel_Prefs].gameObject.SetActive(false);
    }



    /// <summary>
    /// The first close hides the three button groups for 0.1 s and then shows them with the kill
    /// counter. Later closes only turn the buttonsToDisable group off and back on over 0.1 s.
    /// </summary>
    public void Ok_dailoug_pressed()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        objective_dailoug.SetActive(false);

        if (!firstObjective) {
            firstObjective = true;
            StartCoroutine(disable_game_play_buttons_on_start(0.1f));
        }
        else {
            StartCoroutine(disableEnableControls(0.1f));
        }
    }

    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        hide_all_game_play_buttons();
        yield return new WaitForSeconds(disable_time);
        show_all_game_play_buttons();
    }


    IEnumerator disableEnableControls(float disable_time) {
        buttonStates(false);
        yield return new WaitForSeconds(disable_time);
        buttonStates(true);
    }

    public void pause_game_play()
    {
        if (SoundManager_Script._instance != null) {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }
        hide_all_game_play_buttons();
        // The coroutine is started by name because resume_game_play stops it by name, and
        // StopCoroutine with a string stops only coroutines started that way.
        StartCoroutine("delayedTimeScaler_Pause");
        pause_dailoug.SetActive(true);
    }

    /// <summary>
    /// The ad comes after 0.5 s of scaled time, unless resume_game_play stops this first; the time
    /// scale is then lowered to near zero.
    /// </summary>
    IEnumerator delayedTimeScaler_Pause()
    {
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0.0000001f;
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliGSSUtills.showAd(3);

    }


    /// <summary>
    /// Hides the buttons now and opens the dialog after 4 s of scaled time; the dialog itself
    /// ignores every call after the first ending.
    /// </summary>
    public void delayedLevelComplete_Fail(bool complete) {
        hide_all_game_play_buttons();
        if (complete) {
            StartCoroutine(delayedLevelComplete());
        }
        else {
            StartCoroutine(delayedLevelFail());
        }
    }

    IEnumerator delayedLevelComplete() {
        yield return new WaitForSeconds(4);
        level_complete_dailoug();
    }
    IEnumerator delayedLevelFail() {
        yield return new WaitForSeconds(4);
        level_fail_dailoug();
    }

    public void resume_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();

        }
        // Cancels a slow-down whose 0.5 s has not yet passed; if it already ran, the next lines
        // restore normal speed.
        StopCoroutine("delayedTimeScaler_Pause");
        show_all_game_play_buttons();
        Time.timeScale = 1.0f;
        pause_dailoug.SetActive(false);
    }

    public void restart_game_play()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        // Reset before loading, because the time scale carries over into the reloaded scene.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void home()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        Time.timeScale = 1.0f;
        // Build index 1; next_button_pressed loads the same scene.
        SceneManager.LoadScene(1);
    }


    public void not_now_rate() {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        // The complete dialog was already activated alongside the rate dialog, so this call mainly
        // closes the rate dialog.
        rate_us_dialoug.SetActive(false);
        level_complete.SetActive(true);
  
    }


    #region Level_Complete_Or_Fail_Dailoug
    public void level_fail_dailoug()
    {
        // Shared latch: whichever of fail or complete runs first wins.
        if (!level_complete_or_fail_event)
        {
           
            ConsoliGSSUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
            level_complete_or_fail_event = true;
            if(SoundManager_Script._instance!=null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            level_fail.SetActive(true);
            totalLevels[selectedLevel_Prefs].SetActive(false);
            if (SoundManager_Script._instance != null)
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            // Shares the ending tail with completion: the coin counter starts, and 2 s later time
            // slows and the one ad is requested.
            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
    }

    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            ConsoliGSSUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
            // Unlocks the next level only when the level just beaten is the highest one unlocked.
            // Selected 3 with unlocked 3 raises the unlock to 4, while replaying level 2 with
            // unlocked 4 changes nothing.
            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            }
            Handheld.Vibrate();
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }
            // The counter animation below counts up to the new total, not to the amount earned.
            newTotalCoins = MyStoreHandler.myStoreInstance.getTotalCoins() + MyStoreHandler.myStoreInstance.assignCoinsPerLevel(selectedLevel_Prefs -1);
            MyStoreHandler.myStoreInstance.setTotalCoins(newTotalCoins);
            hide_all_game_play_buttons();
            // On level 3 the rate dialog appears only once, remembered by the rateDialoug_show
            // key; the complete dialog opens in every case.
            if(PlayerPrefs.GetInt("Selected_level", 1) == 3) {
               
                if (PlayerPrefs.GetInt("rateDialoug_show") != 1) {
                    PlayerPrefs.SetInt("rateDialoug_show", 1);
                    rate_us_dialoug.SetActive(true);
                }
                level_complete.SetActive(true);
            }
            else {
                level_complete.SetActive(true);
            }

            if (SoundManager_Script._instance != null)
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            totalLevels[selectedLevel_Prefs].SetActive(false);
            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
    }

    /// <summary>
    /// The counter starts at once; after 2 s of scaled time, the time scale drops to near zero and
    /// showAds runs.
    /// </summary>
    IEnumerator delayedTimeScaler_CompleteFail()
    {
        StartCoroutine(delayedCoinTextShower());
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0.0000001f;
        showAds();
    }

    IEnumerator delayedCoinTextShower() {
        int i = 0;
        // Counting in steps of 5 stops at the largest multiple of 5 not above the total: 123 coins
        // shows 0, 5 and so on up to 120, never 123.
        while (i <= newTotalCoins) {
            coinText.text = i.ToString();
            // A step a frame, whatever the time scale, which drops to near zero 2 s after the
            // count starts.
            yield return null;
            i += 5;
        }
    }

    public void next_button_pressed()
    {
        if (SoundManager_Script._instance != null){
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound();
        }

        Time.timeScale = 1.0f;
        // Saves a marker that gameplay was left through this button, before loading build index 1.
        PlayerPrefs.SetString("Coming_From_GP", "Yes");
        PlayerPrefs.SetInt("ChartBoastPart", 0);             
        SceneManager.LoadScene(1);
    }


    /// <summary>
    /// Requests the ending ad at most once per scene load.
    /// </summary>
    private void showAds() {
        if (!displayAdsOnce) {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
    }
    #endregion
}
