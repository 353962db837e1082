/*
 * Holds one level's settings (objective texts, cut-scene timing, spawn point, player, weapon
 * grants and enemy count) and acts on them when the gameplay handler calls in. After the loading
 * screen the handler runs assignWeapons, plus either playerSpawnArea directly or the cut-scene
 * coroutine. That coroutine ends by calling skipPressed unless the skip button already did.
 * skipPressed also saves a per-level key that shows the skip button on later plays of this cut
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelViewModel_Handler : MonoBehaviour {
    

    [Header("### Primary and Secondary Objective Text ###")]
    public string objectiveText;
    public string[] secObjective;

    [Header("### Does it contain a Cut Scene? ###")]
    [Header("-- Leave it unchecked if does not contain any cut scene --")]
    public bool containsCutScene;
    /// <summary>
    /// Seconds of scaled time the cut scene runs before skipPressed spawns the player.
    /// </summary>
    public float cutSceneWaitingTime;
    public GameObject cutScene_Object;
    public GameObject fadeUI_Image;
    /// <summary>
    /// Checked once, when the cut-scene wait ends.
    /// </summary>
    public bool skipCutScene;

    [Header("### Player Spawning Location ###")]
    public Transform spawnLocation;

    [Header("### Player ###")]
    public Transform player;


    [Header("### What weapons does player have ###")]
    public bool knife;
    public bool pistol;
    public bool shotgun;
    public bool smg;
    public bool rifle1;
    public bool rifle2;
    public bool sniper;
    public bool fragGrenade;

    [Header("### What weapon does player has by default ###")]
    public bool defaultKnife;
    public bool defaultPistol;
    public bool defaultShotgun;
    public bool defaultSmg;
    public bool defaultRifle1;
    public bool defaultRifle2;
    public bool defaultSniper;


    [Header("### Total Enemies to kill ###")]
    public int totalEnemiesToKill;

    [Header("### Gameobject to enable ###")]
    public GameObject disabledObject;

    public IEnumerator cutSceneInitilized() {
        // The skip button shows only after this level's cut scene has ended once before, as saved
        // by skipPressed.
        if(PlayerPrefs.GetInt("skipCutScene"+ Gameplay_Script_Handler.gsh.selectedLevel_Prefs) == 1) {
            Gameplay_Script_Handler.gsh.skipButton.SetActive(true);
        }
        fadeUI_Image.SetActive(true);
        cutScene_Object.SetActive(true);
        player.GetComponent<FPSPlayer>().crosshairVisibleState = false;
        fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeOut();        
        yield return new WaitForSeconds(cutSceneWaitingTime);
        if (!skipCutScene) {
            skipPressed();
        }
    }

    /// <summary>
    /// Each flag marks the weapon in one of weaponOrder slots 1 to 8 as owned, and the grenade also
    /// gets 5 ammo; slot 0 is not touched. The default weapon is then selected.
    /// </summary>
    public void assignWeapons() {
        if (knife) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[1].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (pistol) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[2].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (shotgun) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[3].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (smg) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[4].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (rifle1) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[5].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (rifle2) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[6].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (sniper) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[7].GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        if (fragGrenade) {
            Gameplay_Script_Handler.gsh.pw.weaponOrder[8].GetComponent<WeaponBehavior>().haveWeapon = true;
            Gameplay_Script_Handler.gsh.pw.weaponOrder[8].GetComponent<WeaponBehavior>().ammo = 5;
        }
        equipDefaultWeapon();
    }


    /// <summary>
    /// Each default flag that is set starts its own SelectWeapon coroutine, in slot order, running
    /// on this component.
    /// </summary>
    private void equipDefaultWeapon() {
        if (defaultKnife) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(1, false, false));
        }
        if (defaultPistol) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(2, false, false));
        }
        if (defaultShotgun) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(3, false, false));
        }
        if (defaultSmg) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(4, false, false));
        }
        if (defaultRifle1) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(5, false, false));
        }
        if (defaultRifle2) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(6, false, false));
        }
        if (defaultSniper) {
            StartCoroutine(Gameplay_Script_Handler.gsh.pw.SelectWeapon(7, false, false));
        }
    }


    /// <summary>
    /// Ends the cut scene whether the timer or the skip button called it: opens the primary
    /// objective, spawns the player, hides the overlay and cut scene, and saves the per-level key.
    /// On level 1, the first secondary objective appears in the extra text 2 s later.
    /// </summary>
    public void skipPressed() {
        Gameplay_Script_Handler.gsh.showPrimaryObjectives();
        if (Gameplay_Script_Handler.gsh.skipButton.activeSelf) {
            Gameplay_Script_Handler.gsh.skipButton.SetActive(false);
        }
        playerSpawnArea();
        fadeUI_Image.SetActive(false);
        cutScene_Object.SetActive(false);
        fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeIn();   
        PlayerPrefs.SetInt("skipCutScene" + Gameplay_Script_Handler.gsh.selectedLevel_Prefs, 1);
        if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 1) {
            StartCoroutine(delayedObjectivesShow());
        }
    }

    IEnumerator delayedObjectivesShow() {
        yield return new WaitForSeconds(2f);
        Gameplay_Script_Handler.gsh.additionalTextEnabler.gameObject.SetActive(true);
        Gameplay_Script_Handler.gsh.additionalTextEnabler.text = Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().secObjective[0];
    }


    /// <summary>
    /// Moves the player to the spawn point before activating its parent, then restores the
    /// crosshair that the cut scene hid.
    /// </summary>
    public void playerSpawnArea() {
        player.position = spawnLocation.position;
        player.rotation = spawnLocation.rotation;
        player.parent.gameObject.SetActive(true);
        player.GetComponent<FPSPlayer>().crosshairVisibleState = true;
        fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeOut();
    }
}
