// Stand-in for the Chartboost SDK, which can't run here: caching an ad succeeds at once, and a
// shown ad uses its cache up, prints, and raises the events of a viewer who watches it to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name) => this.name = name;

        public override string ToString() => name;
    }

    /// <summary>
    /// Has no members in this stub; the SDK's enum lists the reasons a load can fail.
    /// </summary>
    public enum CBImpressionError
    {
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();

        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> willDisplayVideo;

        public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location);
        public static bool hasRewardedVideo(CBLocation location) => rewardedVideos.Contains(location);

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
            didCacheInterstitial?.Invoke(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            interstitials.Remove(location);
            Debug.Log("[Chartboost] interstitial shows at " + location);
            didDisplayInterstitial?.Invoke(location);
            didDismissInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            rewardedVideos.Remove(location);
            Debug.Log("[Chartboost] rewarded video shows at " + location);
            didDisplayRewardedVideo?.Invoke(location);
            // Passes a fixed reward of 1 here; the SDK passes the reward amount configured for the
            // location.
            didCompleteRewardedVideo?.Invoke(location, 1);
            didDismissRewardedVideo?.Invoke(location);
            didCloseRewardedVideo?.Invoke(location);
        }
    }
}
