/*
 * When an object carrying an FPSPlayer enters the trigger, this starts the ending cut scene, hides
 * the controls, fades the level's overlay and deactivates the level.
 */
using UnityEngine;

public class LevelComplete_Teleport : MonoBehaviour {
    public GameObject endingCutScene;
    private void OnTriggerEnter(Collider col) {
        if (col.transform.GetComponent<FPSPlayer>()) {
            endingCutScene.SetActive(true);
            Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
            Gameplay_Script_Handler.gsh.buttonStates(false);
            Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeOut();
            Gameplay_Script_Handler.gsh.endingLevelComplete();
        }
    }
}
