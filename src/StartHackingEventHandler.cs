using UnityEngine;

/// <summary>
/// The trigger beside a terminal. Neither flag set unlocks terminalToBeHacked; isHackingTurret
/// enables hackedTurret; isHackingComputerNetwork enables hackingScript. Gameplay_Script_Handler
/// runs the hack and reads these fields.
/// </summary>
public class StartHackingEventHandler : MonoBehaviour {

    public bool isHackingComputerNetwork;
    public bool isHackingTurret;
    public MonoBehaviour terminalToBeHacked;
    public GameObject npc;
    public GameObject hackedTurret;
    public GameObject hackingScript;
    public GameObject objectiveArrow;
    public GameObject hackingAnimation;
    public Transform hackingSpawnArea;

    private void OnTriggerEnter(Collider col) {
        // Only the FPS player hands this terminal to the handler and gets the hacking button.
        if (col.transform.GetComponent<FPSPlayer>()) {
            Gameplay_Script_Handler.gsh.sHEH = this;
            Gameplay_Script_Handler.gsh.hackingButton.SetActive(true);
        }
    }
}
