// Stand-in for the TabTale PSDK (TabTale.Plugins.PSDK): PSDKMgr, its services and listener services as the
// game's PSDKSetup.cs and PSDKRewardedAds.cs use them. Setup succeeds and onPsdkReady is raised on the next
// frame. A rewarded video is ready; ShowAd makes it play and, on the next frame, raises adWillShowEvent and then
// adDidClosedWithResultEvent(RewardedGrants). Host knobs: PSDKMgr.RewardedReady, PSDKMgr.RewardedGrants,
// PSDKMgr.RewardedShown. Host.Resetting restores the defaults and drops every subscriber.
using System;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAppLifeCycleManager { }

    public interface IPsdkRewardedAds
    {
        bool IsAdReady();
        bool IsAdPlaying();
        bool ShowAd();
    }

    public class PSDKMgr
    {
        /// <summary>Host: whether a rewarded video is ready (default true).</summary>
        public static bool RewardedReady = true;
        /// <summary>Host: whether a shown rewarded video closes with a reward (default true).</summary>
        public static bool RewardedGrants = true;
        /// <summary>Host: how many rewarded videos were shown.</summary>
        public static int RewardedShown;

        static PSDKMgr instance;
        static PSDKMgr()
        {
            Host.Resetting += () => { instance = null; RewardedReady = true; RewardedGrants = true; RewardedShown = 0; };
        }
        public static PSDKMgr Instance => instance ??= new PSDKMgr();

        readonly LifeCycle lifeCycle = new LifeCycle();
        readonly RewardedAds rewardedAds = new RewardedAds();

        public bool Setup(string config, string language)
        {
            Debug.Log("PSDK: setup");
            PsdkDriver.Later(() => PsdkStartupListnerService.Instance.RaiseReady());
            return true;
        }

        public IPsdkAppLifeCycleManager GetAppLifecycleManager() => lifeCycle;
        public IPsdkRewardedAds GetRewardedAdsService() => rewardedAds;

        class LifeCycle : IPsdkAppLifeCycleManager { }

        class RewardedAds : IPsdkRewardedAds
        {
            bool playing;
            public bool IsAdReady() => RewardedReady && !playing;
            public bool IsAdPlaying() => playing;
            public bool ShowAd()
            {
                if (!IsAdReady()) return false;
                playing = true;
                RewardedShown++;
                Debug.Log("PSDK: rewarded video shows");
                PsdkDriver.Later(() =>
                {
                    var listener = PsdkRewardedAdsListnerService.Instance;
                    listener.RaiseWillShow();
                    playing = false;
                    Debug.Log("PSDK: rewarded video closed, reward " + RewardedGrants);
                    listener.RaiseClosed(RewardedGrants);
                });
                return true;
            }
        }
    }

    public class PsdkStartupListnerService
    {
        static PsdkStartupListnerService instance;
        static PsdkStartupListnerService() { Host.Resetting += () => instance = null; }
        public static PsdkStartupListnerService Instance => instance ??= new PsdkStartupListnerService();

        public event Action onPsdkReady;

        internal void RaiseReady()
        {
            Debug.Log("PSDK: ready");
            onPsdkReady?.Invoke();
        }
    }

    public class PsdkRewardedAdsListnerService
    {
        static PsdkRewardedAdsListnerService instance;
        static PsdkRewardedAdsListnerService() { Host.Resetting += () => instance = null; }
        public static PsdkRewardedAdsListnerService Instance => instance ??= new PsdkRewardedAdsListnerService();

        public event Action adWillShowEvent;
        public event Action<bool> adDidClosedWithResultEvent;
        public event Action adIsNotReadyEvent;
        public event Action adIsReadyEvent;

        internal void RaiseWillShow() => adWillShowEvent?.Invoke();
        internal void RaiseClosed(bool reward) => adDidClosedWithResultEvent?.Invoke(reward);
    }
}
