/*
 * Checks the manager by counting the lines the AdMob stub prints. The constructor resets the
 * static state that the stubs and the manager share, because xUnit builds a fresh instance for
 * each test. Each test then starts a manager, moves the clock and asserts on counts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdmobManagerTests {
    readonly StringWriter output = new();

    public AdmobManagerTests() {
        // Creating the folder first lets Delete(true) succeed when it is missing, and deleting it
        // drops keys saved by earlier tests or runs.
        Directory.CreateDirectory(PlayerPrefs.folder).Delete(true);
        // Pending calls from an earlier test would otherwise fire on this test's first Run.
        Time.calls.Clear();
        AdMobAndroidManager.interstitialReceivedAdEvent = null;
        AdMobAndroid.interstitialReady = false;
        AdmobManager.instance = null;
        Console.SetOut(output);
    }

    /// <summary>
    /// AddComponent runs Awake at once and schedules Start with no delay, and Run(0) makes that
    /// call.
    /// </summary>
    static AdmobManager Start() {
        var manager = new GameObject().AddComponent<AdmobManager>();
        Time.Run(0);
        return manager;
    }

    static void ShowInterstital(AdmobManager manager, int times) {
        for (var i = 0; i < times; i++) {
            manager.ShowInterstital();
        }
    }

    /// <summary>
    /// Split gives one piece more than there are matches, so "a x b x" split on "x" gives three
    /// pieces, which counts two.
    /// </summary>
    int Count(string text) {
        return output.ToString().Split(text).Length - 1;
    }

    [Fact]
    public void OneManagerInitsOnceAndShowsTheBannerASecondLater() {
        var manager = Start();
        // Starting a second manager while one exists must leave the instance and the single init
        // unchanged.
        Start();
        manager.Init();
        Assert.Same(manager, AdmobManager.instance);
        Assert.Equal(1, Count("AdMob init"));
        Time.Run(0.5f);
        Assert.Equal(0, Count("banner"));
        Time.Run(0.5f);
        manager.Hide();
        Assert.Equal(1, Count("banner created: SmartBanner at BottomCenter"));
        Assert.Equal(1, Count("banner hidden"));
    }

    [Fact]
    public void LaterLaunchesShowAnInterstitialAtTheStart() {
        Start();
        Time.Run(5);
        Assert.Equal(0, Count("requested"));
        // The saved keys stay, so the next manager is a later launch, and the stub delivers its
        // interstitial one second after the request.
        AdmobManager.instance = null;
        Start();
        Time.Run(1);
        Assert.Equal(1, Count("displayed"));
        Time.Run(5);
        Assert.Equal(2, Count("requested"));
        Assert.Equal(1, Count("displayed"));
    }

    [Fact]
    public void InterstitialsShowEachFourthCallAndFiveMinutes() {
        var manager = Start();
        Time.Run(2);
        ShowInterstital(manager, 3);
        Assert.Equal(0, Count("requested"));
        manager.ShowInterstital();
        Time.Run(1);
        Assert.Equal(1, Count("displayed"));
        Time.Run(10);
        ShowInterstital(manager, 4);
        Assert.Equal(1, Count("displayed"));
        Time.Run(300);
        // The clock does not move before the assert, so this call shows an interstitial that was
        // already loaded.
        manager.ShowInterstital();
        Assert.Equal(2, Count("displayed"));
        Time.Run(301);
        manager.ShowInterstital();
        Assert.Equal(2, Count("displayed"));
    }

    [Fact]
    public void ShowRequetedInterstitaWaitsTwoSeconds() {
        var manager = Start();
        manager.showEachRequest = 1;
        manager.fullScreenBunnerAndroid = "full-screen-id";
        manager.ShowRequetedInterstita();
        Time.Run(1.5f);
        Assert.Equal(0, Count("requested"));
        Time.Run(0.5f);
        Assert.Equal(1, Count("requested: full-screen-id"));
    }

    [Fact]
    public void NoAdsStopsEveryAd() {
        PlayerPrefs.SetString("canShowAd", "true");
        PlayerPrefs.SetString("no_ads", "true");
        var manager = Start();
        manager.showEachRequest = 1;
        manager.Show();
        manager.LoadInterstital();
        manager.ShowInterstital();
        Time.Run(10);
        Assert.True(manager.isPremium);
        Assert.Equal(0, Count("banner") + Count("interstitial"));
    }
}
