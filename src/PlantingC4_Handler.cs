using UnityEngine;

public class PlantingC4_Handler : MonoBehaviour {

    public GameObject wayBlocker;

    // Called by CountDownHandler when the C4 countdown reaches zero.
    public void wayBlockerDisable() {
        wayBlocker.SetActive(false);
    }
}
