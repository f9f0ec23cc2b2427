/*
 * Drives AdMob ads on Android as a persistent singleton: a smart banner and interstitials, both
 * suppressed for premium players. Start calls Init, which initialises the plugin, schedules the
 * banner and, from the second launch on, shows an interstitial as soon as one loads.
 * ShowInterstital then limits later interstitials by call count and elapsed time.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {

    public static AdmobManager instance;

    float lastShowTime = 0;
    int requestCount = 0;
    public bool showGUITestButtons = false;

    public bool isPremium = false;

    public bool isAdmobInited = false;

    public string smartSizeBunnerAdIdAndroid = "xx-xxx-xxx-000/000";
    public string smartSizeBunnerAdIdIOS = "xx-xxx-xxx-000/000";

    public AdMobAdPlacement smartSizeBunnerPosition = AdMobAdPlacement.BottomCenter;
    public bool showSmartBunnerOnStart = true;

    public string fullScreenBunnerAndroid = "xx-xxx-xxx-000/000";

    public string fullScreenBunnerIOS = "xx-xxx-xxx-000/000";

    public int showEachRequest = 4;
    public float showNotOftenMin = 5;

    /// <summary>
    /// A second copy destroys itself, so the first instance and its state persist across scenes; a
    /// stored no_ads value of "true" marks the player premium.
    /// </summary>
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true") {
            isPremium = true;
            return;
        }
    }

    void Start() {
        Init();
    }

    public void ShowMoreGames() {
    }

    /// <summary>
    /// The flag makes the body run once per instance.
    /// </summary>
    public void Init() {
        if (!isAdmobInited) {
            isAdmobInited = true;
            print("InitAdmob");
            AdMobAndroid.init(smartSizeBunnerAdIdAndroid);
            if (showSmartBunnerOnStart) {
                Invoke("Show", 1);
            }
            // we want to show the first ad asap
            lastShowTime = -showNotOftenMin * 60;

            // The first launch only writes the canShowAd key; later launches request an
            // interstitial and ShowOnStart displays it on arrival.
            if (!PlayerPrefs.HasKey("canShowAd")) {
                PlayerPrefs.SetString("canShowAd", "true");
            } else {
                AdMobAndroidManager.interstitialReceivedAdEvent += ShowOnStart;
                LoadInterstital();
            }
        }
    }

    void ShowOnStart() {
        // Unsubscribing first limits this to the first loaded interstitial; a replacement is
        // requested two seconds after display.
        AdMobAndroidManager.interstitialReceivedAdEvent -= ShowOnStart;
        AdMobAndroid.displayInterstital();
        Invoke("LoadInterstital", 2);
    }

    void CreateAndroidBunner() {
        if (!isPremium) {
            AdMobAndroid.createBanner(AdMobAndroidAd.SmartBanner, smartSizeBunnerPosition);
        }
    }

    public void LoadInterstital() {
        if (!isPremium) {
            AdMobAndroid.requestInterstital(fullScreenBunnerAndroid);
        }
    }

    public void ShowRequetedInterstita() {
        Invoke("ShowInterstital", 2);
    }

    public void ShowInterstital() {
        if (isPremium) {
            return;
        }

        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true") {
            return;
        }

        // Removing the handler first keeps retry subscriptions from stacking.
        AdMobAndroidManager.interstitialReceivedAdEvent -= ShowInterstital;
        requestCount++;

        // With defaults 5 and 4, shows need a 300-second gap and at least four calls; Init's
        // lastShowTime of -300 makes the time test pass once Time.time exceeds zero.
        var passedTime = Time.time - lastShowTime > showNotOftenMin * 60;
        var passedRequest = requestCount >= showEachRequest;
        var isFSReady = AdMobAndroid.isInterstitalReady();

        if (passedTime && passedRequest) {
            print("SHOW FS");
            // The counter stays unreset, so the retry fired on load is still eligible.
            if (!isFSReady) {
                LoadInterstital();
                AdMobAndroidManager.interstitialReceivedAdEvent += ShowInterstital;
            } else {
                requestCount = 0;
                lastShowTime = Time.time;
                Invoke("LoadInterstital", 2);
                AdMobAndroid.displayInterstital();
            }
        }
    }

    public void Show() {
        if (isPremium) {
            return;
        }

        // Also catches a no_ads value stored after Awake read it.
        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true") {
            return;
        }
        CreateAndroidBunner();
    }

    public void Hide() {
        AdMobAndroid.hideBanner(true);
    }
}
