/*
 * Connects in-game requests for rewarded videos to the PSDK rewarded-ads service and turns each
 * close result into a game reward raised through static events. Handlers for the UnlockUI,
 * FinishUI and VideoUI events set flags that record which kind of video was requested, then call
 * Show. The flags stay as they are until the listener service reports the ad closed. adDidClose
 * then reads them to choose which reward event to raise and which analytics event to log. Sound is
 * muted when an ad is about to show and unmuted on every close, whether or not the ad rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PSDKRewardedAds : MonoBehaviour {
    
    public static event Action OnUnlockLevel;
    public static event Action OnAddStrawberries;
    public static event Action OnAddVideoBonus;
    public static event Action OnAddFinishVideoBonus;
    
    public static event Action UnMuteSound;
    public static event Action MuteSound;
    
    private TabTale.Plugins.PSDK.IPsdkRewardedAds _rewardedAdsService;

    private bool inGameVideo = false; // in game video will add strawberries only
    private bool videoForStrawberries = false; // this flag differenciates video for level unlock or strawberries
    /// <summary>
    /// Each in-game handler sets videoFromBanner and videoFromFinish to opposite values, and
    /// adDidClose uses them to pick the banner bonus or the finish bonus.
    /// </summary>
    private bool videoFromBanner = false;
    private bool videoFromFinish;

    public void Awake()
    {
        // subscribe events
        TabTale.Plugins.PSDK.PsdkRewardedAdsListnerService.Instance.adWillShowEvent += adWillShow;
        // Close, ready and not-ready callbacks come from the shared listener singleton, not from
        // the service object fetched in Start.
        TabTale.Plugins.PSDK.PsdkRewardedAdsListnerService.Instance.adDidClosedWithResultEvent += adDidClose;
        TabTale.Plugins.PSDK.PsdkRewardedAdsListnerService.Instance.adIsNotReadyEvent += adIsNotReady;
        TabTale.Plugins.PSDK.PsdkRewardedAdsListnerService.Instance.adIsReadyEvent += adIsReady;
    }

    // Use this for initialization
    public void Start () 
    {
        // Show asks for the service again if it is still null here, so a request that arrives
        // before Start or before PSDK is ready does not stay broken.
        _rewardedAdsService = TabTale.Plugins.PSDK.PSDKMgr.Instance.GetRewardedAdsService();
    }

    void OnEnable() 
    {
        // Each UI subscription is paired with a removal in OnDisable, so a disabled component gets
        // no video requests.
        UnlockUI.OnVideoShow += HandleVideoShow;
        UnlockUI.OnVideoForStrawberriesShow += HandleVideoForStrawberriesShow;

        FinishUI.OnVideoForStrawberriesShow += HandleInGameVideoShowFinish;
        
        VideoUI.OnVideoShow += HandleInGameVideoShow;    
    }

    void OnDisable() 
    {
        UnlockUI.OnVideoShow -= HandleVideoShow;
        UnlockUI.OnVideoForStrawberriesShow -= HandleVideoForStrawberriesShow;

        FinishUI.OnVideoForStrawberriesShow -= HandleInGameVideoShowFinish;
        VideoUI.OnVideoShow -= HandleInGameVideoShow;
    }

    /// <summary>
    /// A level-unlock video clears both flags, which sends adDidClose to its unlock branch.
    /// </summary>
    void HandleVideoShow ()
    {
        inGameVideo = false;
        videoForStrawberries = false;

        Show();
    }

    void HandleVideoForStrawberriesShow ()
    {
        inGameVideo = false;
        videoForStrawberries = true;

        Show();
    }

    /// <summary>
    /// A banner video sets inGameVideo so that on close only OnAddVideoBonus can fire.
    /// </summary>
    void HandleInGameVideoShow ()
    {
        inGameVideo = true;
        videoFromBanner = true;
        videoFromFinish = false;

        Show();
    }

    void HandleInGameVideoShowFinish ()
    {
        inGameVideo = true;
        videoFromBanner = false;
        videoFromFinish = true;

        Show();
    }

    /// <summary>
    /// If no ad is ready, Show only logs, and the flags set by the caller stay for whatever close
    /// comes next.
    /// </summary>
    public void Show() 
    {
        if (_rewardedAdsService == null)
        {
            _rewardedAdsService = TabTale.Plugins.PSDK.PSDKMgr.Instance.GetRewardedAdsService();
        }
        
        if (_rewardedAdsService == null)
        {
            Debug.LogError("Null --- rewardedAds service");
            return;
        }

        Debug.Log ("1) Is Rewarded Ad playing before show : " + _rewardedAdsService.IsAdPlaying ());

        if(_rewardedAdsService.IsAdReady()) {
            Debug.Log("Show Rewarded Ad");
            bool res = _rewardedAdsService.ShowAd();
            Debug.Log ("2) Is Rewarded Ad playing after show : " + _rewardedAdsService.IsAdPlaying ());
        } else {
            Debug.Log ("RewardedAd  not ready !!");
        }
    }
    
    /// <summary>
    /// Unlike Show, this does not fetch the service again; it returns false while the service is
    /// null.
    /// </summary>
    public bool IsAdReady()
    {
        if (_rewardedAdsService == null)
        {
            Debug.LogError("Null -- appShelf");
            return false;
        }
        
        return _rewardedAdsService.IsAdReady();
    }	
    
    public bool IsAdPlaying()
    {
        if (_rewardedAdsService == null)
        {
            Debug.LogError("Null -- RewardedAds");
            return false;
        }
        
        return _rewardedAdsService.IsAdPlaying();
    }
    
    private void adIsReady() 
    {
        Debug.Log ("RewardedAds::adIsReady !");
    }
    
    private void adIsNotReady() {
        Debug.Log ("RewardedAds::adIsNotReady !");
    }
    
    private void adWillShow () 
    {
        Debug.Log ("RewardedAds::adWillShow !");

        if (MuteSound != null) MuteSound();
    }
    
    /// <summary>
    /// The reward path depends on inGameVideo, then on the reward flag, then on
    /// videoForStrawberries or the banner and finish flags; a close without reward grants nothing.
    /// </summary>
    private void adDidClose (bool myAdShouldReward) 
    {
        Debug.Log ("RewardedAds::adDidClose ! shouldReward:" + myAdShouldReward);
        // Recorded on every close, including unlock and strawberry videos.
        Settings.inGameVideoIsWatched = myAdShouldReward;

        if (UnMuteSound != null) UnMuteSound();

		if (inGameVideo)
		{

			if (myAdShouldReward) 
			{

				// The analytics event and the bonus are both skipped when no listener is
				// subscribed.
				if (OnAddVideoBonus != null && videoFromBanner) 
				{
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Videos", new Dictionary<string, string> {{"Video_Completed_Watch", "Level_" + Registry.currentLevel + "_Banner"}}, false);
					OnAddVideoBonus ();
				}

				if (OnAddFinishVideoBonus != null && videoFromFinish) {
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Videos", new Dictionary<string, string> {{"Video_Completed_Watch", "Level_" + Registry.currentLevel + "_Finish_PopUp"}}, false);
					OnAddFinishVideoBonus ();
				}


			}
		}
		else 
		{
			if (myAdShouldReward) 
			{	
				if (videoForStrawberries) 
				{
					// The free-strawberry video counter drops once for each rewarded strawberry
					// video.
					Settings.videoCountForFreeStrawberries--;

					// refer stays empty when the referer matches none of the four cases, and it is
					// still logged. For example, "unlock" with clickedLevel 7 gives
					// "Level_7_Unlock_PopUp".
					string refer = string.Empty;
					switch (Settings.unlockPopupReferer)
					{
					case "map" : 
						refer = "Map_Store_Button";
						break;
					case "bar" : 
						refer = "Strawberry_Bar";
						break;
					case "cover" : 
						refer = "Cover_Store_Button";
						break;
					case "unlock" : 
						refer = "Level_" + Settings.clickedLevel + "_Unlock_PopUp";
						break;
					}

					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Videos", new Dictionary<string, string> {{"Video_Completed_Watch", refer}}, false);
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Economy", new Dictionary<string, string> {{"Winning_Strawberries", refer}}, false);

					if (OnAddStrawberries != null) 
					{
						OnAddStrawberries ();
					}
				}
				else 
				{
					// A rewarded video that was neither in-game nor for strawberries counts toward
					// unlocking a level.
					Settings.videoCountForLevelUnlock--;
					
					if (OnUnlockLevel != null) 
					{
						OnUnlockLevel ();
					}
				}
			}
		}
    }
}
