// Stand-ins for the ad services (Unity Ads: UnityEngine.Advertisements; AdMob: GoogleMobileAds.Api).
// No ad network is reached: an ad "plays" as one printed line.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static bool isShowing;

        public static void Initialize(string gameId, bool testMode = false) => initialized = true;
        public static bool IsReady(string placementId = null) => initialized;

        /// <summary>Before Initialize the ad fails; after it, it plays and is finished.</summary>
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (initialized) Debug.Log("Ad plays: " + (placementId ?? "video"));
            options?.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        /// <summary>A loaded interstitial shows once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Interstitial ad plays: " + adUnitId);
        }
    }
}
