/*
 * Runs a staged cut-scene. It polls every 0.01 s until this object rises above y 0.3, then stops
 * its AutoMoveAndRotate and enables the lab animator. After timed waits it enables the sci-fi
 * player animator, fades the shared image in, shows the canvas text, and swaps from the part-one
 * player and camera to part two. Part three, started through callingPart3 by the text typer, hides
 * the text, switches to the third camera and sets GetUp.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Utility;

public class DisableRotation_MovementDisk : MonoBehaviour {

    public bool stopMovement;
    public Animator openLab;
    public Animator scifiPlayer;
    public GameObject partPlayer1, partPlayer2;
    public GameObject part1Camera;
    public GameObject canvasText;
    public GameObject thirdCamera,secCamera;

    private void Start()
    {
        StartCoroutine(delayedStopMovement());
    }

    IEnumerator delayedStopMovement() {
        // If stopMovement is already true at start, none of this sequence runs.
        if (!stopMovement) {
            if (transform.position.y > 0.3f) {
                stopMovement = true;
            }
            yield return new WaitForSeconds(0.01f);
            if (!stopMovement)
            {
                StartCoroutine(delayedStopMovement());
            }
            else {
                GetComponent<AutoMoveAndRotate>().enabled = false;
                openLab.enabled = true;
                StartCoroutine(startingPart2());
                yield return null;
            }
        }
    }

    IEnumerator startingPart2() {
        yield return new WaitForSeconds(1.5f);
        scifiPlayer.enabled = true;
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeIn();
        yield return new WaitForSeconds(1.5f);
        canvasText.SetActive(true);
        // Together with the two earlier 1.5 s waits, this makes 16 s from the lab opening to the
        // part-two swap.
        yield return new WaitForSeconds(13f);
        partPlayer2.SetActive(true);
        partPlayer1.SetActive(false);
        part1Camera.SetActive(false);
        partPlayer2.GetComponent<Animator>().enabled = true;
        Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().fadeUI_Image.GetComponent<FadeIN_OutScriptHandler>().FadeOut();
        partPlayer2.SetActive(true);
    }

    public void callingPart3() {
        StartCoroutine(startingPart3());
    }

    IEnumerator startingPart3() {
        yield return new WaitForSeconds(1f);
        canvasText.SetActive(false);
        yield return new WaitForSeconds(1f);
        thirdCamera.SetActive(true);
        secCamera.SetActive(false);
        partPlayer2.GetComponent<Animator>().SetBool("GetUp",true);

    }
}
