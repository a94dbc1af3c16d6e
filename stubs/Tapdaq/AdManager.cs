// Stand-in for the Tapdaq ad network's plug-in: banners, interstitials and rewarded videos. A loaded
// video is ready a second later (AdAvailable); the user of the host decides, before it is shown, whether
// it is watched to the end and whether the ad is clicked. It remembers and prints what it showed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    public enum TDBannerPosition
    {
        Top
    }

    public enum TDMBannerSize
    {
        TDMBannerSmart
    }

    public class TDAdEvent
    {
        public string adType;
        public string tag;
    }

    public class TDVideoReward
    {
        public string Tag;
        public bool RewardValid;
    }

    public static class TDCallbacks
    {
        public static Action<TDVideoReward> RewardVideoValidated;
        public static Action<TDAdEvent> AdAvailable;
        public static Action<TDAdEvent> AdNotAvailable;
        public static Action<TDAdEvent> AdWillDisplay;
        public static Action<TDAdEvent> AdClicked;
    }

    public static class AdManager
    {
        // The user's choices for the next video shown.
        public static bool watchToEnd = true;
        public static bool clickAd;
        public static readonly List<string> shown = new List<string>();
        static readonly HashSet<string> readyVideos = new HashSet<string>();

        internal static void Reset()
        {
            watchToEnd = true;
            clickAd = false;
            shown.Clear();
            readyVideos.Clear();
        }

        /// <summary>
        /// Empty here; the plug-in's Init starts the ad SDK.
        /// </summary>
        public static void Init()
        {
        }

        public static void RequestBanner(TDMBannerSize size)
        {
        }

        public static void ShowBanner(TDBannerPosition position)
        {
            Show("banner " + position);
        }

        public static void HideBanner()
        {
            Debug.Log("Ad: banner hidden");
        }

        public static void LoadInterstitialWithTag(string tag)
        {
        }

        /// <summary>
        /// Shows any tag with nothing loaded first, since LoadInterstitialWithTag is empty here;
        /// the plug-in needs a loaded interstitial.
        /// </summary>
        public static void ShowInterstitial(string tag)
        {
            Show("interstitial " + tag);
        }

        public static void LoadRewardedVideoWithTag(string tag)
        {
            // Every load succeeds after a fixed second; the plug-in's loads can fail and report
            // AdNotAvailable.
            Runtime.Later(1, () =>
            {
                readyVideos.Add(tag);
                TDCallbacks.AdAvailable?.Invoke(new TDAdEvent { adType = "REWARD_AD", tag = tag });
            });
        }

        public static bool IsRewardedVideoReadyWithTag(string tag)
        {
            return readyVideos.Contains(tag);
        }

        public static void ShowRewardVideo(string tag)
        {
            if (!readyVideos.Remove(tag))
            {
                return;
            }
            Show("rewarded video " + tag + (watchToEnd ? ", watched to the end" : ", closed early") + (clickAd ? ", clicked" : ""));
            TDAdEvent e = new TDAdEvent { adType = "REWARD_AD", tag = tag };
            TDCallbacks.AdWillDisplay?.Invoke(e);
            TDCallbacks.RewardVideoValidated?.Invoke(new TDVideoReward { Tag = tag, RewardValid = watchToEnd });
            if (clickAd)
            {
                TDCallbacks.AdClicked?.Invoke(e);
            }
        }

        static void Show(string ad)
        {
            shown.Add(ad);
            Debug.Log("Ad: " + ad);
        }
    }
}
