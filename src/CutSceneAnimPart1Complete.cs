/*
 * Ends the first cut-scene part. cutScenePart1Complete sets the player animator's standUp, and
 * three seconds later it activates the level's fade image and starts its alpha tween. Half a
 * second after that, it moves the first-person player to the second spawn point, starts the
 * reverse tween, hides the fade image and cut-scene object, and re-enables gameplay buttons.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Utility;

public class CutSceneAnimPart1Complete : MonoBehaviour {

    public GameObject player;
    public Transform fpsPlayer;
    public Transform secondSpawnPoint;

    public void cutScenePart1Complete() {
        StartCoroutine(delayedCutScene());
    }

    IEnumerator delayedCutScene() {
        player.GetComponent<Animator>().SetBool("standUp", true);
        yield return new WaitForSeconds(3);
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.SetActive(true);
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeOut();
        yield return new WaitForSeconds(0.5f);
        fpsPlayer.position = secondSpawnPoint.position;
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeIn();
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.SetActive(false);
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().cutScene_Object.SetActive(false);
        Gameplay_Script_Handler.gsh.buttonStates(true);
    }
}
