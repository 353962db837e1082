/*
 * When a collider carrying FPSPlayer enters, gameplay buttons are disabled, the player is moved to
 * fpsPlayerSpawnPoint and the level's cut-scene object is activated.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class CutSceneTrigger : MonoBehaviour {

    public Transform fpsPlayerSpawnPoint;

    private void OnTriggerEnter(Collider col)
    {
        if (col.transform.GetComponent<FPSPlayer>()) {
            Gameplay_Script_Handler.gsh.buttonStates(false);
            col.transform.position = fpsPlayerSpawnPoint.position;
            Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().cutScene_Object.SetActive(true);
        }
    }
}
