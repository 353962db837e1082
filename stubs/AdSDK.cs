// Stand-in for the ad SDK: shows no ad, and prints each call it gets.
using UnityEngine;

namespace Analytics {
    public static class AnalyticsLog {
        public static void Print(string line) {
            Debug.Log("Ads: " + line);
        }
    }
}

namespace CAS {
    // The base of the SDK's network adapters.
    public abstract class AdNetwork {
        public abstract void initialize(string gameObjectName, string uniqueDeviceID);
    }
}

public static class ConsoliGSSUtills {
    public static void logScreen(string screen) { Analytics.AnalyticsLog.Print("logScreen " + screen); }
    public static void hideBanner() { Analytics.AnalyticsLog.Print("hideBanner"); }
    public static void showAd(int placement) { Analytics.AnalyticsLog.Print("showAd " + placement); }
}

public class ConsoliAds {
    public static readonly ConsoliAds Instance = new ConsoliAds();
    // A setting: the store page that the rate button opens.
    public string rateUsURL = "market://details?id=com.studio.game";

    public void LogScreen(string screen) { Analytics.AnalyticsLog.Print("LogScreen " + screen); }
    public string RateUsURL() { return rateUsURL; }
}
