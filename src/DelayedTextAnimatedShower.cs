/*
 * Appends the typer entries to this object's Text one every half second, turning an entry of "x"
 * into a line break; after the last entry it tells drmd to start part three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class DelayedTextAnimatedShower : MonoBehaviour {
    public string[] typer;
    [SerializeField]private int temp;
    public DisableRotation_MovementDisk drmd;

    void Awake() {
        StartCoroutine(delayedCutSceneTextEnabler());
    }

    IEnumerator delayedCutSceneTextEnabler() {
        if(typer[temp] == "x")
        {
            GetComponent<Text>().text += "\n";
        }
        else {
            GetComponent<Text>().text += typer[temp];
        }

        yield return new WaitForSeconds(0.5f);

        // temp keeps its serialized starting value, so typing can begin partway through the array.
        if (temp < typer.Length-1)
        {
            temp++;
            StartCoroutine(delayedCutSceneTextEnabler());
        }
        else {
            drmd.callingPart3();
            yield return null;
        }
    }
}
