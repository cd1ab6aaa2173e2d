/*
 * Drives the ads manager against the stubbed ad, sign-in and Android services and checks the
 * outcome in the printed output or the stubs' state. Each test builds a configured manager with
 * Ads and steps one frame, so that it has received Start before it is used. The rewarded-video
 * test changes static state, the viewer result and the reward handlers, and puts it back in a
 * finally block so that later tests start from the defaults.
 */
using System.IO;
using System.Text.RegularExpressions;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : SceneTest
{
    static AdsManager Ads()
    {
        AdsManager ads = Build<AdsManager>("AdsManager", a =>
        {
            a.adUnitId = "unit-1";
            a.TestDevicID = "device-1";
            a.gameTitle = "Racing";
            a.socialMessage = "Beat me";
        });
        // Engine.Step sends Start to behaviours not yet started, and the AdMob test expects an ad
        // to be loaded by the end of this frame.
        Engine.Step();
        return ads;
    }

    [Fact]
    public void AdmobInterstitialLoadsShowsAndLoadsAgainAfterClosing()
    {
        AdsManager ads = Ads();
        Assert.Equal("Admob Ad Loaded", Output.Split('\n')[0]);
        ads.ShowAdmobInterstitial();
        // The stub's Show prints its line and then raises OnAdClosed, so a second "Admob Ad
        // Loaded" right after it means the manager reloads when the ad closes.
        Assert.EndsWith("[AdMob] interstitial unit-1 shows\nAdmob Ad Loaded\n", Output);
    }

    [Fact]
    public void ChartboostInterstitialShowsAndIsCachedAgainAfterClosing()
    {
        AdsManager ads = Ads();
        ads.ShowChartboostInterstitial();
        Assert.Contains("[Chartboost] interstitial shows at Default", Output);
        // The stub's show removes the location from the cache, so a true result means the manager
        // cached it again after the show.
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
    }

    [Fact]
    public void RewardedVideoRewardsFinishedCancelsSkippedAndFallsBackOnFailure()
    {
        int completed = 0, cancelled = 0;
        AdsManager.OnCompleteRewardVideo = () => completed++;
        AdsManager.OnCancelRewardVideo = () => cancelled++;
        try
        {
            AdsManager ads = Ads();
            ads.ShowRewarededVideo();
            Assert.Equal((1, 0), (completed, cancelled));
            Advertisement.viewerResult = ShowResult.Skipped;
            ads.ShowRewarededVideo();
            Assert.Equal((1, 1), (completed, cancelled));
            Advertisement.viewerResult = ShowResult.Failed;
            // The stub's viewer result is now Failed, and completed still rises to 2 because the
            // Chartboost rewarded video shown instead raises its completion event.
            ads.ShowRewarededVideo();
            Assert.Contains("[Chartboost] rewarded video shows", Output);
            Assert.Equal((2, 1), (completed, cancelled));
        }
        finally
        {
            Advertisement.viewerResult = ShowResult.Finished;
            AdsManager.OnCompleteRewardVideo = null;
            AdsManager.OnCancelRewardVideo = null;
        }
    }

    [Fact]
    public void PlayGamesSignsInPostsTheScoreAndShowsTheBoard()
    {
        AdsManager ads = Ads();
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        ads.PostScoreToGooglePlayLeaderboards(120);
        ads.ShowPlayGameLeaderboards();
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_high_scores + ": best score 120", Output);
    }

    [Fact]
    public void ShareScreenshotSharesTheMessageWithTheStoreLinkAndTheImage()
    {
        Application.identifier = "com.test.racing";
        Ads().ShareScreenshot();
        // The Android stub prints the started chooser intent together with its recorded calls; the
        // group captures the path of the PNG from the file Uri.
        Match shared = Regex.Match(Output, @"starts android.content.Intent.createChooser\(.*Uri.parse\(file://(\S+\.png)\)");
        Assert.True(File.Exists(shared.Groups[1].Value));
        // The capture stub writes into a folder under the temp path, so the file is removed once
        // its existence is checked.
        File.Delete(shared.Groups[1].Value);
        Assert.Contains("EXTRA_TEXT, Beat me\n https://play.google.com/store/apps/details?id=com.test.racing)", Output);
    }
}
