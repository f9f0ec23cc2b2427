// A plain stand-in for the AdMob Android plugin: each call prints what it did; an interstitial arrives a second later.
using System;
using UnityEngine;

public enum AdMobAndroidAd {
    SmartBanner
}

public enum AdMobAdPlacement {
    BottomCenter
}

public static class AdMobAndroidManager {
    public static Action interstitialReceivedAdEvent;
}

public static class AdMobAndroid {
    internal static bool interstitialReady;

    public static void init(string publisherId) {
        Console.WriteLine("AdMob init: " + publisherId);
    }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) {
        Console.WriteLine("AdMob banner created: " + type + " at " + placement);
    }

    public static void hideBanner(bool shouldHide) {
        Console.WriteLine(shouldHide ? "AdMob banner hidden" : "AdMob banner shown");
    }

    public static void requestInterstital(string adUnitId) {
        Console.WriteLine("AdMob interstitial requested: " + adUnitId);
        Time.Schedule(1, () => {
            interstitialReady = true;
            AdMobAndroidManager.interstitialReceivedAdEvent?.Invoke();
        });
    }

    public static bool isInterstitalReady() {
        return interstitialReady;
    }

    public static void displayInterstital() {
        if (interstitialReady) {
            interstitialReady = false;
            Console.WriteLine("AdMob interstitial displayed");
        }
    }
}
