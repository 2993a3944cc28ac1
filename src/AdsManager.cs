/*
 * Keeps one ad controller alive across scenes. Awake registers the first instance as Instance and,
 * once, sets up an AdMob interstitial on Android or iOS, while rewarded videos go through Unity
 * Ads under the "rewardedVideo" placement. Every static method here reads Instance, so an
 * AdsManager must have woken before any of them is called.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    static AdsManager Instance = null;

    public ActionManager uActionManager;

    /// <summary>
    /// Becomes true only once AdMob has been initialised; on other platforms it stays false and
    /// isReadyInterstitial reports false.
    /// </summary>
    private bool _isInitAdmob;

    private bool isShowingBanner = false;

    /// <summary>
    /// Static, so only the latest reward callback is held; a new showRewardVideo call replaces one
    /// whose video never finished.
    /// </summary>
    private static System.Action _successAction;
    
    private bool _isInited = false;

    void Awake ()
    {
        // Applies to every AdsManager that wakes, even one that then finds Instance already set.
        DontDestroyOnLoad(this);

        init();
    }

    void init ()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Checked on Instance rather than this, so a second AdsManager waking later finds the flag
        // set and skips setup entirely.
        if (Instance._isInited == false)
        {
            string _banner_ad_unit_id = string.Empty;
            string _interstitial_ad_unit_id = string.Empty;
            
            Instance._isInited = true;

            // Platforms other than Android and iOS leave the unit id empty, so the AdMob block
            // below is skipped.
            if (Application.platform == RuntimePlatform.Android)
            {
                _interstitial_ad_unit_id = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _interstitial_ad_unit_id = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
            }

            if (_interstitial_ad_unit_id != string.Empty)
            {
                admob.Admob.Instance().initAdmob(_banner_ad_unit_id, _interstitial_ad_unit_id);
                // Requests a new interstitial after the shown one closes, fails to load or sends
                // the user out of the app, so another one can become ready.
                admob.Admob.Instance().interstitialEventHandler += delegate(string eventName, string msg)
                {
                    if (eventName == admob.AdmobEvent.onAdClosed 
                        || eventName == admob.AdmobEvent.onAdFailedToLoad
                        || eventName == admob.AdmobEvent.onAdLeftApplication
                    )
                    {
                        admob.Admob.Instance().loadInterstitial();
                    }
                };
                // The first load is requested here; isInterstitialReady stays false until AdMob
                // reports it loaded.
                admob.Admob.Instance().loadInterstitial();
                
                _isInitAdmob = true;
            }
        }
    }

    public static void showBanner ()
    {
        if (Instance.isShowingBanner == true)
            return;

        Instance.isShowingBanner = true;
    }

    public static bool isReadyRewardVideo ()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public static bool isReadyInterstitial ()
    {
        if (Instance._isInitAdmob == true)
            return admob.Admob.Instance().isInterstitialReady();

        return false;
    }

    public static bool showInterstitial()
    {
        if (isReadyInterstitial() == true)
        {
            admob.Admob.Instance().showInterstitial();
            return true;
        }
        return false;
    }

    public static void showRewardVideo(System.Action tSuccessAction)
    {
        _successAction = tSuccessAction;
        ShowOptions options = new ShowOptions();
        // The result arrives later through HandleShowResult on the registered instance, not as a
        // return value.
        options.resultCallback = Instance.HandleShowResult;

        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Runs the callback only for a fully watched video and clears it so it fires once;
                // skipped or failed views leave it stored.
                if (_successAction != null)
                {
                    _successAction();
                    _successAction	= null;
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
