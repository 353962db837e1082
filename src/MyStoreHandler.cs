using UnityEngine;

/// <summary>
/// Keeps the player's coin total in PlayerPrefs and knows what each level earns.
/// </summary>
public class MyStoreHandler : MonoBehaviour {

    public static MyStoreHandler myStoreInstance;

    [Header("### Coins earned by each level, level 1 first ###")]
    public int[] coinsPerLevel;

    private void Awake() {
        myStoreInstance = this;
    }

    public int getTotalCoins() {
        return PlayerPrefs.GetInt("TotalCoins");
    }

    public void setTotalCoins(int coins) {
        PlayerPrefs.SetInt("TotalCoins", coins);
    }

    public int assignCoinsPerLevel(int index) {
        return coinsPerLevel[index];
    }
}
