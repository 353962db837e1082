/*
 * Shows count in this object's Text and lowers it by one every half second; once it is zero or
 * below, it calls wayBlockerDisable on c4.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountDownHandler : MonoBehaviour {

    public int count;
    public PlantingC4_Handler c4;

	// Use this for initialization
	void Start () {
        StartCoroutine(countDown());
    }

    IEnumerator countDown()
    {
        GetComponent<Text>().text = count.ToString();
        // A count of 3 shows 3, 2, 1, 0 over 1.5 s, while a start at zero or below skips waiting.
        if (count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            count--;
            StartCoroutine(countDown());
        }
        else {
            yield return null;
            c4.wayBlockerDisable();
        }
    }
}
