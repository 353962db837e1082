/*
 * When enabled, swaps the enemy turret for a re-arming one and raises a value by 0.1 every 0.1 s
 * of scaled time, shown as a fill, until it reaches 10. The first wave comes in as the value
 * passes 5. At the end the bar hides, the alarm trigger turns on, the second wave starts, and the
 * third follows ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HackedTurretEnabler : MonoBehaviour {
    public GameObject reArmingTurret;
    public GameObject reArmingTurretSlider;
    public GameObject enemyTurret;
    public GameObject wave1;
    public GameObject wave2;
    public GameObject wave3;
    public GameObject alarmTrigger;

    public bool reArmingDone;
    public float totalValue;
    public float initailVal;

    private void OnEnable() {
        enemyTurret.SetActive(false);
        reArmingTurret.SetActive(true);
        reArmingTurretSlider.transform.parent.gameObject.SetActive(true);
        StartCoroutine(startRearmingTurret());
    }

    IEnumerator startRearmingTurret() {
        if (!reArmingDone) {
            initailVal += 0.1f;
            // The fill is the running value over totalValue; with totalValue 10, each step adds
            // 0.01.
            reArmingTurretSlider.GetComponent<Image>().fillAmount = initailVal / totalValue;
            yield return new WaitForSeconds(0.1f);
            if (initailVal > 5 && initailVal < 5.1f) {
                wave1.SetActive(true);
            }

            if (initailVal < 10.0f) {
                StartCoroutine(startRearmingTurret());
            }
            else {
                reArmingTurretSlider.transform.parent.gameObject.SetActive(false);
                alarmTrigger.SetActive(true);
                StartCoroutine(startWaveSystem());
                yield return null;
            }
        }
    }


    IEnumerator startWaveSystem() {       
        wave2.SetActive(true);
        yield return new WaitForSeconds(10f);
        wave3.SetActive(true);
    }
}
