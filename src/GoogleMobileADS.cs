/*
 * Loads and shows banner, interstitial and reward-video ads, and acts as a single persistent
 * instance. Awake sets up the singleton and initializes the SDK, which requests all three ad
 * types. Button clicks from ButtonClickController show interstitials or reward videos, and
 * scene-load events from SceneLoader show or hide the banner. Each closed interstitial, reward
 * video or banner triggers a fresh request, so the next show can use a loaded ad. The reward
 * amount from the last reward-video click is kept in a field and sent out through OnPlayerRewarded
 * when the SDK reports the reward.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class GoogleMobileADS : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Set by the first instance to run Awake; later copies destroy their game object.
    /// </summary>
    public static GoogleMobileADS Instance { get; private set; }

    #endregion

    public RewardBasedVideoAd rewardBasedVideo;
    public BannerView bannerView;
    public InterstitialAd interstitial;

    public Text text;
    public static event Action<int> OnPlayerRewarded = (a) => { };
    public static event Action<bool> OnAdsActive = (a) => { };

    public static event Action OnRewardVideoState = () => { };

    public static event Action OnRewardVideoLoadFailure = () => { };

    public string test_android_banner_id = "ca-app-pub-3940256099942544/6300978111";
    public string test_android_interstitial_id = "ca-app-pub-3940256099942544/1033173712";
    public string test_android_video_id = "ca-app-pub-3940256099942544/5224354917";
    public string test_ios_banner_id = "ca-app-pub-3940256099942544/2934735716";
    public string test_ios_interstitial_id = "ca-app-pub-3940256099942544/4411468910";
    public string test_ios_video_id = "ca-app-pub-3940256099942544/1712485313";

    /// <summary>
    /// When set, the matching platform uses the test_ IDs instead of the serialized IDs below.
    /// </summary>
    [SerializeField] public bool useAndroidTestID;
    [SerializeField] public bool useiOSTestID;

    [SerializeField] public string android_banner_id;

    [SerializeField] public string android_interstitial_id;

    [SerializeField] public string android_video_id;

    [SerializeField] public string ios_banner_id;

    [SerializeField] public string ios_interstitial_id;

    [SerializeField] public string ios_video_id;


    /// <summary>
    /// Set on each reward-video click, before the loaded check, and read when the reward callback
    /// fires; a click while no video is loaded still overwrites it.
    /// </summary>
    private int _rewardAmount;

    /// <summary>
    /// Subscriptions follow the enabled state, so a disabled object ignores clicks and scene loads.
    /// </summary>
    private void OnEnable()
    {
        ButtonClickController.OnButtonClick += ShowRewardVideo;
        ButtonClickController.OnInterstitialClick += ShowInterstitial;

        SceneLoader.OnMainSceneLoaded += ShowBanner;
        SceneLoader.OnBlenderSceneLoaded += HideBanner;
    }

    private void OnDisable()
    {
        ButtonClickController.OnButtonClick -= ShowRewardVideo;
        ButtonClickController.OnInterstitialClick -= ShowInterstitial;

        SceneLoader.OnMainSceneLoaded -= ShowBanner;
        SceneLoader.OnBlenderSceneLoaded -= HideBanner;
    }

    //Setting up the singleton
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // The duplicate object is destroyed and stops here, so it does not initialize ads.
            Destroy(this.gameObject);
            return;
        }

        // The parent object is kept across scene loads, which also keeps this child; with no
        // parent, this call is skipped.
        if (transform.parent != null)
        {
            DontDestroyOnLoad(transform.parent);
        }

        InitializeADS();
    }

    public void InitializeADS()
    {
        Debug.Log("<color=red> Android: " + android_banner_id + "</color>");
        Debug.Log("<color=magenta> iOS: " + ios_banner_id + "</color>");
        string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        MobileAds.Initialize(appId);

        // The reward-video object is shared through RewardBasedVideoAd.Instance, so the reward and
        // closed handlers are attached once here and are not attached again in
        // RequestRewardBasedVideo.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdRewarded += GetReward;
        this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        // Each request runs only after MobileAds.Initialize has been called above.
        RequestBanner();
        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    private void RequestBanner()
    {
        // The iPhone takes the iOS IDs, every other platform the Android ones.
        string banner_id = (Application.platform == RuntimePlatform.IPhonePlayer)
            ? ((useiOSTestID) ? test_ios_banner_id : ios_banner_id)
            : ((useAndroidTestID) ? test_android_banner_id : android_banner_id);
        // An existing banner is destroyed before it is replaced, so only one banner view is held
        // at a time.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        this.bannerView = new BannerView(banner_id, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        // A handler is added to each new banner, so a closed banner leads to a new request.
        this.bannerView.OnAdClosed += HandleBannerClosed;
        this.bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        string interstitial_id = (Application.platform == RuntimePlatform.IPhonePlayer)
            ? ((useiOSTestID) ? test_ios_interstitial_id : ios_interstitial_id)
            : ((useAndroidTestID) ? test_android_interstitial_id : android_interstitial_id);
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        this.interstitial = new InterstitialAd(interstitial_id);
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// Reuses the shared reward-video object and only loads a new ad into it, choosing the ID the
    /// same way as the banner.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        string rewardVideo_id = (Application.platform == RuntimePlatform.IPhonePlayer)
            ? ((useiOSTestID) ? test_ios_video_id : ios_video_id)
            : ((useAndroidTestID) ? test_android_video_id : android_video_id);
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, rewardVideo_id);
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            Debug.Log("BannerShow");
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            Debug.Log("BannerHide");
        }
    }

    /// <summary>
    /// Does nothing when no interstitial is loaded, for example before the first load finishes.
    /// </summary>
    public void ShowInterstitial()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
    }

    public void ShowRewardVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Handles the click event; with showOnce the button loses all its listeners only after a show,
    /// so a click with nothing loaded leaves the button working.
    /// </summary>
    public void ShowInterstitial(Button button, bool showOnce)
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            if (showOnce)
            {
                button.onClick.RemoveAllListeners();
            }
        }
    }

    public void ShowRewardVideo(Button button, bool showOnce, int rewardAmount)
    {
        _rewardAmount = rewardAmount;
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            if (showOnce)
            {
                button.onClick.RemoveAllListeners();
            }
        }
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefs.SetInt("RateUs", 1);
    }

    /// <summary>
    /// Reloading after close gives the next click an ad to show.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        this.RequestRewardBasedVideo();
    }
    
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        this.RequestInterstitial();
    }


    public void HandleBannerClosed(object sender, EventArgs args)
    {
        this.RequestBanner();
    }

    /// <summary>
    /// Sends the amount stored by the last ShowRewardVideo call; subscribers do not get the amount
    /// from the SDK's event arguments.
    /// </summary>
    private void GetReward(object sender, EventArgs args)
    {
        OnPlayerRewarded(_rewardAmount);
    }
}
