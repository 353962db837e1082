/*
 * Each time it is enabled, waits 2 s and fades in the current level's overlay, then 4 s later
 * turns on blueBuff and turns off teleportState; both waits use scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelCutScene_Init : MonoBehaviour {
    public GameObject teleportState;
    public GameObject blueBuff;
    private void OnEnable() {
        StartCoroutine(delayedCutSceneStart());
    }

    IEnumerator delayedCutSceneStart() {
        yield return new WaitForSeconds(2f);
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeIn();
        yield return new WaitForSeconds(4f);
        blueBuff.SetActive(true);
        teleportState.SetActive(false);
    }
}
