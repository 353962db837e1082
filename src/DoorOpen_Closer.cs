/*
 * Opens the door animator when a collider carrying FPSPlayer or AI enters the trigger and closes
 * it when one exits, setting both bools each time so only one door state is true.
 */
using UnityEngine;

public class DoorOpen_Closer : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.GetComponent<FPSPlayer>() || col.transform.GetComponent<AI>())
        {
            GetComponent<Animator>().SetBool("DoorState_Open", true);
            GetComponent<Animator>().SetBool("DoorState_Closed", false);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.transform.GetComponent<FPSPlayer>() || col.transform.GetComponent<AI>()) {
            GetComponent<Animator>().SetBool("DoorState_Closed", true);
            GetComponent<Animator>().SetBool("DoorState_Open", false);
        }
    }
}
