// Stand-in for the FPS framework the game is built on: the player's health and crosshair, the enemy
// marker, and the weapons that a level grants and selects.
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour {
    public float hitPoints = 100;
    public float maximumHitPoints = 100;
    public bool crosshairVisibleState = true;
}

public class AI : MonoBehaviour { }

public class WeaponBehavior : MonoBehaviour {
    public bool haveWeapon;
    public int ammo;
}

public class PlayerWeapons : MonoBehaviour {
    public GameObject[] weaponOrder;
    public int currentWeapon;

    // Makes the weapon at that index the current one, and the only one shown, when the player has
    // it. The two flags of the framework change nothing here.
    public IEnumerator SelectWeapon(int index, bool flag1, bool flag2) {
        if (weaponOrder[index].GetComponent<WeaponBehavior>().haveWeapon) {
            currentWeapon = index;
            for (int i = 0; i < weaponOrder.Length; i++) weaponOrder[i].SetActive(i == index);
        }
        yield break;
    }
}
