// Stand-in for the ad plug-ins (namespaces admob and UnityEngine.Advertisements). No ad service is
// reached: an interstitial is ready once loaded and closes when shown; the video finishes at once.
using System;
using UnityEngine;

namespace admob
{
    public static class AdmobEvent
    {
        public const string onAdClosed = "onAdClosed";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdLeftApplication = "onAdLeftApplication";
    }

    public class Admob
    {
        public delegate void AdmobEventHandler(string eventName, string msg);

        static Admob _instance;

        bool _isInterstitialReady;

        /// <summary>
        /// Stand-in only: how many interstitials were shown.
        /// </summary>
        public int shownCount;

        public event AdmobEventHandler interstitialEventHandler;

        public static Admob Instance()
        {
            if (_instance == null) _instance = new Admob();
            return _instance;
        }

        public void initAdmob(string bannerId, string interstitialId)
        {
            Debug.Log("Admob init : " + interstitialId);
        }

        public void loadInterstitial() { _isInterstitialReady = true; }

        public bool isInterstitialReady() { return _isInterstitialReady; }

        public void showInterstitial()
        {
            if (!_isInterstitialReady) return;
            _isInterstitialReady = false;
            ++shownCount;
            if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdClosed, "");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Stand-in only: what Show reports; a test's own call may set Skipped or Failed.
        /// </summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(nextResult);
        }
    }
}
