/*
 * Connects a level's reward-video and interstitial buttons to LevelManager menus and to continuing
 * the level. Update sets the ready flags from network reachability each frame, and AdsClickEvent
 * reads them to choose between the no-connection menu and playing an ad. On "watch" or
 * "retry_video" it calls a static method on an Android Java class, then runs RewardedVideo
 * directly, which restores moves or time on the LevelManager. Most Google Mobile Ads callbacks
 * only log; the reward-video ones lead to RewardedVideo and CloseRewardVideo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;
    NativeExpressAdView nativeExpressAdView;
    RewardBasedVideoAd rewardBasedVideo;

    private static string outputMessage = string.Empty;
    float deltaTime = 0.0f;
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }
    public GameObject levelmanagerGameObject;
    private LevelManager _levelmanager;
    /// <summary>
    /// Set by Update from reachability; it gates the watch and retry buttons.
    /// </summary>
    bool Requested_RewardVideo = false;
    /// <summary>
    /// Blocks repeated retries. It is set by LoadingRewardVideo or a retry and cleared only by
    /// "closemenu_loading".
    /// </summary>
    bool loadingVideo;
    /// <summary>
    /// Set by RewardedVideo; CloseRewardVideo fails the level while it is still false.
    /// </summary>
    bool watchtoendvideo = false;
    /// <summary>
    /// Ends the polling loop in LoadingRewardVideo when set.
    /// </summary>
    bool stopthreatLoadVideo = false;
    bool Requested_Interstitial = false;
    bool startcheckvideo = false;
    bool reinstancevideo = false;
    public bool FullBannerLoaded = false;
    void Awake()
    {
    }
    /// <summary>
    /// levelmanagerGameObject must carry a LevelManager, because every menu call goes through
    /// _levelmanager. reinstancevideo stays true only when the device is offline at start.
    /// </summary>
    public void Start()
    {
        reinstancevideo = true;
        _levelmanager = levelmanagerGameObject.GetComponent<LevelManager>();

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            InstanceRewardVideo();
            reinstancevideo = false;
        }
        StartCoroutine(WaitLoadAdsVideo());
    }
    void InstanceRewardVideo()
    {

    }
    /// <summary>
    /// Sets startcheckvideo ten seconds after Start.
    /// </summary>
    IEnumerator WaitLoadAdsVideo()
    {
        yield return new WaitForSeconds(10f);
        startcheckvideo = true;
        yield return null;
    }
    /// <summary>
    /// Unsubscribes the reward-video handlers, or returns at once when no reward-video object is
    /// set.
    /// </summary>
    void OnDisable()
    {
        if (rewardBasedVideo == null)
        {
            return;
        }
        rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Polls once per frame until the video reports loaded or "closemenu_loading" sets
    /// stopthreatLoadVideo. The show step runs only in the first case, so cancelling leaves the
    /// reward menu up without playing.
    /// </summary>
    IEnumerator LoadingRewardVideo()
    {
        loadingVideo = true;
        _levelmanager.HideMenu(_levelmanager.menuRewardvideo);
        _levelmanager.ShowMenu(_levelmanager.menuLoadingVideo);
        while (!stopthreatLoadVideo && !rewardBasedVideo.IsLoaded())
        {
            yield return null;
        }
        if (!stopthreatLoadVideo)
        {
            _levelmanager.menuLoadingVideo.SetActive(false);
            ShowRewardBasedVideo();
        }
        yield return null;
    }
    public void AdsClickEvent(string buttoneventname)
    {
        if (buttoneventname == "watch")
        {
            // isadding is set before the branch, so it stays set on the no-connection path;
            // RewardedVideo clears it.
            GameManager.isadding = true;
            if (!Requested_RewardVideo)
            {
                _levelmanager.HideMenu(_levelmanager.menuRewardvideo);
                _levelmanager.ShowMenu(_levelmanager.menuNoConection);
            }
            else
            {
                stopthreatLoadVideo = false;
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    AndroidJavaClass ajc = new AndroidJavaClass("com.velretro.comfo.Vistati");
                    ajc.CallStatic("newVideo");
                    RewardedVideo();
                }
            }
        }
        else if (buttoneventname == "closemenu_reward")
        {
            _levelmanager.HideMenu(_levelmanager.menuRewardvideo);
            _levelmanager.CheckLevelStatus();
        }
        else if (buttoneventname == "closemenu_noconection")
        {
            _levelmanager.HideMenu(_levelmanager.menuNoConection);
            _levelmanager.ShowMenu(_levelmanager.menuRewardvideo);
        }
        else if (buttoneventname == "closemenu_loading")
        {
            loadingVideo = false;
            stopthreatLoadVideo = true;
            _levelmanager.HideMenu(_levelmanager.menuLoadingVideo);
            _levelmanager.ShowMenu(_levelmanager.menuRewardvideo);
        }
        else if (buttoneventname == "retry_video" && Requested_RewardVideo)
        {
            _levelmanager.menuNoConection.SetActive(false);
            stopthreatLoadVideo = false;
            if (!loadingVideo)
            {
                loadingVideo = true;
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    AndroidJavaClass ajc = new AndroidJavaClass("com.velretro.comfo.Vistati");
                    ajc.CallStatic("newVideo");
                    RewardedVideo();
                }
            }
        }
    }
    /// <summary>
    /// Sets the ad-ready flags every frame while the device is online; when it goes offline the
    /// video flag is cleared, so "watch" shows the no-connection menu.
    /// </summary>
    public void Update()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Requested_RewardVideo = true;
            // These two flags are set while online but not cleared when offline; only
            // HandleInterstitialClosed clears them.
            FullBannerLoaded = true;
            Requested_Interstitial = true;
        }
        else
        {
            Requested_RewardVideo = false;
        }
    }
    // Returns an ad request.
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }
    private void RequestBanner()
    {

    }
    private void RequestInterstitial()
    {

    }
    private void RequestNativeExpressAdView()
    {
    }
    private void RequestRewardBasedVideo()
    {
    }

    // Show the interstitial ad.
    public void ShowInterstitial()
    {
        // Calls a static method on an Android Java class rather than using the interstitial field.
        // AndroidJavaClass works only in an Android player.
        AndroidJavaClass ajc = new AndroidJavaClass("com.velretro.comfo.Vistati");
        ajc.CallStatic("newInter");
    }
    // Show the rewarded video ad.
    void ShowRewardBasedVideo()
    {
        // Shows the video only once it is loaded; otherwise it just logs.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    #region Banner callback handlers
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        FullBannerLoaded = true;
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        FullBannerLoaded = false;
        Requested_Interstitial = false;
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }


    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region NativeExpress callback handlers
    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
    }

    #endregion

    #region RewardedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        CloseRewardVideo();
    }
    /// <summary>
    /// Hides all three reward menus. If the reward was not granted, the level is failed and
    /// isadding is set again.
    /// </summary>
    void CloseRewardVideo()
    {
        _levelmanager.HideMenu(_levelmanager.menuRewardvideo);
        _levelmanager.HideMenu(_levelmanager.menuLoadingVideo);
        _levelmanager.HideMenu(_levelmanager.menuNoConection);
        if (!watchtoendvideo)
        {
            _levelmanager.LevelFailed();
            GameManager.isadding = true;
        }
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        RewardedVideo();
    }
    /// <summary>
    /// Assigns rather than adds: a bonus-moves level gets exactly 3 moves and a bonus-time level 20
    /// on its time countdown, so 1 move left becomes 3. A timed level also restarts its countdown.
    /// Finally isadding is cleared.
    /// </summary>
    void RewardedVideo()
    {
        watchtoendvideo = true;
        if (_levelmanager.bonusMoves)
        {
            _levelmanager.MovesCountDown = 3;
        }

        if (_levelmanager.bonusTime)
        {
            _levelmanager.TimesCountDown = 20;
        }

        if (_levelmanager.limittime)
        {
            _levelmanager.StopTimeCountDown = false;
            _levelmanager.ContinuesCountDownTime();
        }
        GameManager.isadding = false;
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion


}
