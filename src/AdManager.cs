/*
 * Wraps the IronSource SDK as a singleton for banners, interstitials and rewarded videos.
 * InitAdManager must run first: it creates one availability callback slot per RewardPlacement,
 * subscribes the SDK event handlers and, unless ads are removed, starts loading a banner and an
 * interstitial. The show methods keep the caller's callbacks in private fields, and the SDK close
 * events later invoke and clear them. Banner visibility is kept as a requested state, so a banner
 * that finishes loading later is shown or hidden to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenneVio.Patterns;
using RenneVio.Sdb;
using UnityEngine;


public class AdManager : Singleton<AdManager>
{
    /// <summary>
    /// Set true when a rewarded video is requested and false in its close handler; while it is
    /// true, further ShowRewardVideo calls return early.
    /// </summary>
    [HideInInspector]
    public bool isRewardVideoShown = false;
    /// <summary>
    /// Reset to false before each rewarded video and set true by the SDK rewarded event; the close
    /// handler reads it to choose the success or fail callback.
    /// </summary>
    public bool isRewarded = false;
    /// <summary>
    /// Handed to adListener.coinUpTrs during InitAdManager.
    /// </summary>
    public Transform centerTrs;
    public AdListener adListener = new AdListener();
    public bool IsInit { get; private set; }
    Coroutine ChangeDelayCo;
    /// <summary>
    /// Pending callbacks run by the SDK close handlers, then set to null so each one runs at most
    /// once.
    /// </summary>
    private Action _interEndAction;
    private Action _rewardSucess;
    private Action _rewardFail;
    /// <summary>
    /// Becomes true only after the SDK reports a loaded banner; until then a show request starts a
    /// load instead, and a hide request makes no SDK call.
    /// </summary>
    private bool isLoadedBanner;
    /// <summary>
    /// Last requested banner visibility, read by OnLoadedBannerEvent when a load completes.
    /// </summary>
    bool isShownBanner;
    bool _isShowBannerDuringBackground;
    /// <summary>
    /// Setting true cancels any pending ShowDelayBanner and schedules a new one after 0.1 s, so
    /// repeated sets do not stack; setting false hides the banner at once.
    /// </summary>
    public bool IsShowBannerDuringBackground
    {
        get { return _isShowBannerDuringBackground; }
        set
        {
            _isShowBannerDuringBackground = value;

            CancelInvoke("ShowDelayBanner");

            if (_isShowBannerDuringBackground)
            {
                Invoke("ShowDelayBanner", 0.1f);
            }
            else
            {
                ShowBanner(false);
            }
        }
    }

    public void InitAdManager()
    {
        adListener.coinUpTrs = centerTrs;
        // One null entry is added per RewardPlacement by casting 0..n-1, so the enum values must
        // run contiguously from zero; ButtonChange indexes this dictionary and needs every key to
        // exist.
        adListener.OnChangedRewardAvailablity = new Dictionary<RewardPlacement, Action<bool>>();
        for (int i = 0; i < Enum.GetNames(typeof(RewardPlacement)).Length; i++)
        {
            adListener.OnChangedRewardAvailablity.Add((RewardPlacement)i, null);
        }
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);

        // SDK integration checks and adapter logging run only when CommonSetting.isAdDebug is set.
        if (SdbManager.GetSdbOrNull<CommonSetting>().isAdDebug)
        {
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setAdaptersDebug(true);
        }
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;

        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

        IronSourceEvents.onBannerAdLoadedEvent += OnLoadedBannerEvent;
        // With ads removed, neither a banner nor an interstitial is preloaded here.
        if (!Main.Instance.RemoveAd)
        {
            IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            IronSource.Agent.loadInterstitial();
        }

        // Set last; ShowBanner and both ShowInterstitial overloads return early until it is true.
        IsInit = true;
    }
    private IEnumerator ChangeDelay(float delay)
    {
        float currTime = 0;
        while (currTime <= delay)
        {
            currTime += Time.deltaTime;
            if (Application.internetReachability == NetworkReachability.NotReachable)
                yield break;

            yield return null;
        }
    }

    Coroutine RestartCo(Coroutine stopCo, IEnumerator startCo)
    {
        if (stopCo != null)
        {
            StopCoroutine(stopCo);
            stopCo = null;
        }
        if (startCo != null)
        {
            return StartCoroutine(startCo);
        }
        return null;
    }

    #region Banner Setting

    /// <summary>
    /// The requested state is stored in isShownBanner even when nothing is loaded yet, so
    /// OnLoadedBannerEvent can apply it later; a show request with ads removed returns before that
    /// field changes.
    /// </summary>
    public void ShowBanner(bool isShow)
    {
        if (!IsInit)
            return;

        if (isShow)
        {
            if (Main.Instance.RemoveAd)
                return;

            if (isLoadedBanner)
            {
                IronSource.Agent.displayBanner();
            }
            else
            {
                // Not loaded yet: start a load, and the display happens in OnLoadedBannerEvent
                // because isShownBanner becomes true below.
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            }

            Debug.Log("[DB] SHOW BANNER!!");
        }
        else
        {
            if (isLoadedBanner)
            {
                IronSource.Agent.hideBanner();
            }
            Debug.Log("[DB] HIDE BANNER!!");
        }

        isShownBanner = isShow;
    }

    /// <summary>
    /// A banner that loads after a hide request is hidden again; one that loads after a show
    /// request is displayed unless the user cache marks ads as removed.
    /// </summary>
    void OnLoadedBannerEvent()
    {
        Debug.Log("[DB] BANNER LOADED!!!");
        isLoadedBanner = true;
        if (!isShownBanner)
        {
            Debug.Log("[DB] LOAD AF HIDE!!");
            IronSource.Agent.hideBanner();
            return;
        }
        else
        {
            if (GameDataManager.userInfoCache.isRemovedAd)
                return;
            IronSource.Agent.displayBanner();
        }
    }
    #endregion

    #region Interstitial 
    /// <summary>
    /// The callback always runs: at once when not initialised, ads are removed, the placement is
    /// capped or no interstitial is ready (which also starts a reload), otherwise from
    /// InterstitialAdClosedEvent.
    /// </summary>
    public void ShowInterstitial(Action callBack = null, InterPlacement interPlacement = InterPlacement.DefaultInterstitial)
    {
        if (!IsInit || Main.Instance.RemoveAd || IsCappedIntersitial(interPlacement))
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }

        if (IronSource.Agent.isInterstitialReady())
        {
            // Stored before the show so the close event can find it; a second show before the
            // close replaces the earlier callback.
            _interEndAction = callBack;
            IronSource.Agent.showInterstitial(interPlacement.ToString());
        }
        else
        {
            IronSource.Agent.loadInterstitial();
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    public bool IsCappedIntersitial(InterPlacement intersitialPlacement)
    {
        return IronSource.Agent.isInterstitialPlacementCapped(intersitialPlacement.ToString());
    }

    /// <summary>
    /// Time-gated overload: with intervalMin 3 the limit is 180 s, so an interstitial is attempted
    /// only when at least 180 seconds have passed since oldTime by local clock.
    /// </summary>
    public void ShowInterstitial(DateTime oldTime, int intervalMin)
    {
        if (!IsInit)
            return;

        if (Main.Instance.RemoveAd)
            return;

        Debug.Log("TIME DIFF :" + (DateTime.Now - oldTime).TotalSeconds);
        int second = intervalMin * 60;
        if ((DateTime.Now - oldTime).TotalSeconds >= second)
        {
            ShowInterstitial(null, InterPlacement.DefaultInterstitial);
        }
    }

    private void InterstitialAdClosedEvent()
    {
        Debug.Log("[MELMEMEX] INTER_AD_CLOSE");
        if (_interEndAction != null)
        {
            _interEndAction();
            _interEndAction = null;
        }
        // Reloads after every close so the next interstitial can be ready.
        IronSource.Agent.loadInterstitial();
    }

    #endregion

    #region Rewarded Vdieo

    /// <summary>
    /// Returns silently when the placement is capped, no video is available or one is already
    /// showing; neither callback runs in those cases.
    /// </summary>
    public void ShowRewardVideo(RewardPlacement rewardPlacement, Action rewardSuccess, Action rewardFail = null)
    {
        if (IsCapped(rewardPlacement))
        {
            Debug.Log("[MELMEMEX] RewardVideo Capped!!, Placement: " + rewardPlacement.ToString());
            return;
        }

        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("[MELMEMEX] RewardVideo Available Fail..");
            return;
        }

        if (isRewardVideoShown)
            return;

        // Null arguments leave any previously stored callback in place.
        if (rewardSuccess != null)
        {
            _rewardSucess = rewardSuccess;
        }

        if (rewardFail != null)
        {
            _rewardFail = rewardFail;
        }


        isRewardVideoShown = true;
        isRewarded = false;
        IronSource.Agent.showRewardedVideo(rewardPlacement.ToString());
    }

    void RewardedVideoAvailabilityChangedEvent(bool _available)
    {
        ButtonChange(_available);
    }

    /// <summary>
    /// Fans the SDK availability flag out to every placement listener.
    /// </summary>
    public void ButtonChange(bool on)
    {
        foreach (var reward in adListener.OnChangedRewardAvailablity)
        {
            ButtonChange(reward.Key, on);
        }
    }

    /// <summary>
    /// An available video is reported as unavailable for a capped placement: on = true with GetCoin
    /// capped sends false; on = false always stays false.
    /// </summary>
    public void ButtonChange(RewardPlacement reward, bool on)
    {
        var realOn = on;
        if (realOn)
            realOn = !IsCapped(reward);

        if (adListener.OnChangedRewardAvailablity[reward] != null)
        {
            adListener.OnChangedRewardAvailablity[reward](realOn);
        }
    }

    /// <summary>
    /// If the rewarded event has not set isRewarded by the time this runs, the fail callback runs
    /// instead of the success callback.
    /// </summary>
    private void RewardedVideoAdClosedEvent()
    {
        isRewardVideoShown = false;

        if (isRewarded)
        {
            if (_rewardSucess != null)
            {
                _rewardSucess();
                _rewardSucess = null;
            }
        }
        else
        {
            if (_rewardFail != null)
            {
                _rewardFail();
                _rewardFail = null;
            }
        }
        // Refreshes the GetCoin listener, since a finished view can change that placement's cap.
        ButtonChange(RewardPlacement.GetCoin, !IsCapped(RewardPlacement.GetCoin));
        Debug.Log("[MELMEMEX] Reward_Ad_Close_Event");
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        //Access and reward user according to placements
        // placement parameter holds rewarded placement object.
        Debug.Log("[MELMEMEX] Reward Event!: " + placement.ToString());

        isRewarded = true;

        string placementName = placement.getPlacementName();


        // Enum.Parse throws ArgumentException when the SDK placement name matches no
        // RewardPlacement member, so the configured placement names must equal the enum names that
        // ShowRewardVideo passes through ToString.
        RewardPlacement rewardPlacemntResult = (RewardPlacement)Enum.Parse(typeof(RewardPlacement), placementName);

        adListener.OnShowDoneRewardVideo(rewardPlacemntResult);
    }

    public bool IsCapped(RewardPlacement rewardPlacement)
    {
        return IronSource.Agent.isRewardedVideoPlacementCapped(rewardPlacement.ToString());
    }

    /// <summary>
    /// True only when the SDK has a video and this placement is not capped.
    /// </summary>
    public bool IsRewardedVideoReady(RewardPlacement rewardPlacement)
    {
        return IronSource.Agent.isRewardedVideoAvailable() && !IsCapped(rewardPlacement);
    }

    #endregion
    /// <summary>
    /// Forwards the pause state to the SDK; when banners are kept during background, the banner is
    /// hidden on pause and shown again 0.5 s after resume.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
        if (IsShowBannerDuringBackground)
        {
            CancelInvoke("ShowDelayBanner");
            if (isPaused)
            {
                ShowBanner(false);
            }
            else
            {
                Invoke("ShowDelayBanner", .5f);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke, so renaming it breaks those string calls;
    /// skips the show when the banner is already requested visible.
    /// </summary>
    private void ShowDelayBanner()
    {
        if (isShownBanner) return;

        ShowBanner(true);
    }
}
