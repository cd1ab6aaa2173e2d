using System;
using UnityEngine;
using ChartboostSDK;
using UnityEngine.Advertisements;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AdsManager : MonoBehaviour {

    public SimpleToast showToast;

    public delegate void RewardVideoAction();
    public static RewardVideoAction OnCompleteRewardVideo = null;
    public static RewardVideoAction OnCancelRewardVideo;
    bool admobShowOnLoad;
    bool ChartboostShowOnLoad;

    ShowOptions options;

    string zoneId;

    //PlayGame Services variables
    bool isSignedInToPlayGames;

    public string adUnitId;
    InterstitialAd Admobinterstitial;

    public string TestDevicID;

    public string gameTitle;
    public string socialMessage;

    // Use this for static reference
    private static AdsManager _instance;

    // Static singleton property
    public static AdsManager getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();

                //Tell unity not to destroy this object when loading a new scene!
                if (_instance == null)
                {
                    GameObject g = new GameObject();
                    g.hideFlags = HideFlags.HideAndDontSave;
                    _instance = g.AddComponent<AdsManager>();
                }
            }

            return _instance;
        }
    }

    private void OnEnable()
    {
        //Listen to all Chartboost events
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        Chartboost.willDisplayVideo += willDisplayVideo;
    }

    private void OnDisable()
    {
        //Remove event handlers
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        Chartboost.willDisplayVideo -= willDisplayVideo;
    }

    void Awake()
    {
        //Assign this object to a variable so it can be accessed later.
        _instance = this;

    }

    void Start()
    {

        if (String.IsNullOrEmpty(zoneId))

            zoneId = null;

        Admobinterstitial = new InterstitialAd(adUnitId);
        Admobinterstitial.OnAdLoaded += HandleOnAdLoaded;
        Admobinterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        Admobinterstitial.OnAdOpening += HandleOnAdOpened;
        Admobinterstitial.OnAdClosed += HandleOnAdClosed;
        Admobinterstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        // Create an empty ad request.

        AdRequest request = new AdRequest.Builder().AddTestDevice(TestDevicID).Build();
        // Load the interstitial with the request.
        Admobinterstitial.LoadAd(request);

        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        InitializePlayGameServices();
        SignInToPlayGamesServices();
    }

    #region PlayGamesService

    private void InitializePlayGameServices()
    {

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().
            Build();

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    void SignInCallback(bool success)
    {
        isSignedInToPlayGames = success;
    }

    public void SignInToPlayGamesServices()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
        }
    }

    public void ShowPlayGameLeaderboards()
    {
        if (isSignedInToPlayGames)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_high_scores);
        }
        else
        {
            //Sign in to Google Play Game Services
            SignInToPlayGamesServices();
        }
    }

    public void PostScoreToGooglePlayLeaderboards(int score)
    {

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // post score to board
            PlayGamesPlatform.Instance.ReportScore(score, GPGSIds.leaderboard_high_scores, (bool success) => {

                Debug.Log("(Lollygagger) Leaderboard update success: " + success);

            });
        }

    }

    #endregion PlayGamesService

    #region Admob Ads Methods

    public void ShowAdmobInterstitial()
    {
        if (Admobinterstitial.IsLoaded())
        {
            Admobinterstitial.Show();
        }
        else
        {
            admobShowOnLoad = false ;
            AdRequest request = new AdRequest.Builder().AddTestDevice(TestDevicID).Build();
            Admobinterstitial.LoadAd(request);
        }
    }

    #endregion Admob Ads

    #region Chartboost Ads Methods

    public void ShowChartboostInterstitial()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            ChartboostShowOnLoad = true;
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }


    #endregion Chartboost Ads Methods

    #region Unity Ads Methods
    public void ShowRewarededVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show(zoneId, options);
        }
        else 
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
        else
        {
        }
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded");
                if (AdsManager.OnCompleteRewardVideo != null)
                {
                    AdsManager.OnCompleteRewardVideo.Invoke();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                if (AdsManager.OnCancelRewardVideo != null)
                {
                    AdsManager.OnCancelRewardVideo.Invoke();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                if (Chartboost.hasRewardedVideo(CBLocation.Default))
                {
                    Chartboost.showRewardedVideo(CBLocation.Default);
                }
                else
                {
                }
                break;
        }
    }


    #endregion Unity Ads Methods


    #region Admob Event Methods


    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Interstitial Failed to load: " + args.Message);
        // Handle the ad failed to load event.

        AdRequest request = new AdRequest.Builder().AddTestDevice(TestDevicID).Build();
        Admobinterstitial.LoadAd(request);


    }

    void HandleOnAdOpened(object sender, EventArgs args)
    {
    }


    void HandleOnAdClosed(object sender, EventArgs args)
    {
        AdRequest request = new AdRequest.Builder().AddTestDevice(TestDevicID).Build();
        Admobinterstitial.LoadAd(request);
    }

    void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("Admob Ad Loaded");
        if (admobShowOnLoad)
        {
            admobShowOnLoad = false;
            Admobinterstitial.Show();
        }
    }
    #endregion Admob Event Methods

    #region ChartBoost Event Methods

    // Called after an interstitial has been displayed on the screen.
    void didDisplayInterstitial(CBLocation location)
    {

    }

    // Called after an interstitial has been loaded from the Chartboost API
    // servers and cached locally.
    void didCacheInterstitial(CBLocation location)
    {

        if(ChartboostShowOnLoad)
        {
            ChartboostShowOnLoad = false;
            Chartboost.showInterstitial(CBLocation.Default);
        }

    }

    // Called after an interstitial has attempted to load from the Chartboost API
    // servers but failed.
    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {

    }

    // Called after an interstitial has been dismissed, including when the user
    // dismisses the interstitial via a click.
    void didDismissInterstitial(CBLocation location)
    {

    }

    // Called after an interstitial has been closed.
    void didCloseInterstitial(CBLocation location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    // Called after an interstitial has been clicked.
    void didClickInterstitial(CBLocation location)
    {

    }


    // Called after a reward-based video has been displayed on the screen.
    void didDisplayRewardedVideo(CBLocation location)
    {

        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    // Called after a reward-based video has been loaded from the Chartboost API
    // servers and cached locally.
    void didCacheRewardedVideo(CBLocation location)
    {

    }

    // Called after a reward-based video has attempted to load from the Chartboost API
    // servers but failed.
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {

    }

    // Called after a reward-based video has been dismissed.
    void didDismissRewardedVideo(CBLocation location)
    {

    }

    // Called after a reward-based video has been closed.
    void didCloseRewardedVideo(CBLocation location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    // Called after a reward-based video has been clicked.
    void didClickRewardedVideo(CBLocation location)
    {

    }

    // Called after a reward-based video has been viewed completely and user is eligible for reward.
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        if (AdsManager.OnCompleteRewardVideo != null)
        {
            AdsManager.OnCompleteRewardVideo.Invoke();
        }

    }

    // Called after a video has been displayed on the screen.
    void willDisplayVideo(CBLocation location)
    {

    }

    #endregion ChartBoost Event Methods


    #region Analytics Methods

    public void LogResourceEvent()
    {
    }

    public void LogProgressionEvent()
    {
    }

    #endregion Analytics Methods


    #region Social_Media_Methods

    public void ShareScreenshot()
    {

        string appURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;

        ShareScreenshotWithText(socialMessage + "\n " + appURL);

    }

    private void ShareScreenshotWithText(string text)
    {
        string screenShotName = "SampleStudio" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
        string screenShotPath = Application.persistentDataPath + "/" + screenShotName;
        ScreenCapture.CaptureScreenshot(screenShotName);
        {
            Share(text, screenShotPath, gameTitle);
        }
    }


    private void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

#if !UNITY_EDITOR

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);
#endif
    }

    #endregion Social_Media_Methods


}
