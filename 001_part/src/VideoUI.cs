/*
 * Drives an in-game rewarded-video banner that slides in and out, reports clicks and impressions,
 * and plays a bonus animation when a video reward arrives. Start hides the panel and, after 0.1 s,
 * FillPercentLabel decides whether the banner may appear and schedules the first show.
 * ShowInGameVideoButton and HideInGameVideoButton then reschedule each other through Invoke, using
 * delays read from game data. Pressing the minimize button or receiving a video bonus cancels both
 * pending calls and so ends that cycle. The minimizeVideoPanel flag is shared by MinimizePanel and
 * TweenComplete, so the flag must be toggled before MinimizePanel is called.
 */
#region
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

#endregion

public class VideoUI : MonoBehaviour {

	#region Events
	public static event Action OnVideoShow;
	#endregion

	#region Public variables

	public float scaleFactor = 1.0f;
	public GameObject videoPanel;

	public GameObject videoBonusIcon;
	public GameObject percentLabel;
	#endregion

	#region Private variables

	private bool minimizeVideoPanel = false;
	private bool minimizeButtonPressed = false;

	private bool showVideoButton = true;

	/// <summary>
	/// Public, so it shows in the inspector despite sitting in the private region.
	/// </summary>
	public float currentVolume;

	private VCButtonBase video_btn; //Video button
	private bool video_btn_initialized = false;
	private GameObject sounds;
	private GameObject videoButton;

	//scene size when initialized
	private int sW, sH;

	#endregion

	#region Unity lifecycle

	/// <summary>
	/// Scale tracks screen height, and the third check overrides the first two above 800 px. For
	/// example, a height of 1000 gives 1.25, a height of 1600 gives 2.0 and a height of 750 gives
	/// 1.0. At 700 or below, scaleFactor keeps its inspector value.
	/// </summary>
	private void Awake() {
		bool doScale = true; /* needs to be set to true for initial scaling to happen */

		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];

		if (sH > 1500 && doScale) {
			scaleFactor = 2.0f;
			doScale = false;
		}
		if (sH > 700 && doScale) {
			scaleFactor = 1.0f;
		}
		if (sH > 800) {
			scaleFactor = 1.0f / 800.0f * sH;
		}
		

		if (videoPanel) {
			videoPanel.transform.localScale *= scaleFactor;
		}
		Settings.inGameVideoIsWatched = false;
		Settings.hideInGameVideoBanner = false;
		videoButton = GameObject.Find("Video Button");
	}

	// Use this for initialization
	void Start () {

		FindUIElements();

		//hide video panel
		minimizeVideoPanel = !minimizeVideoPanel;
		//video panel animation
		MinimizePanel();
	}
	
	private void OnEnable() {
		PSDKRewardedAds.OnAddVideoBonus += HandleAddVideoBonus;
		PSDKRewardedAds.MuteSound += MuteSound;
		PSDKRewardedAds.UnMuteSound += UnMuteSound;
	}
	
	private void OnDisable() {
		PSDKRewardedAds.OnAddVideoBonus -= HandleAddVideoBonus;
		PSDKRewardedAds.MuteSound -= MuteSound;
		PSDKRewardedAds.UnMuteSound -= UnMuteSound;
	}

	// Update is called once per frame
	void Update () {
		// The stored flag is re-read every frame, so changing it in PlayerPrefs takes effect
		// without a reload.
		if (PlayerPrefs.HasKey("disableInGameVideoButton")) {
			showVideoButton = !PlayerPrefs.GetInt("disableInGameVideoButton").ToBool();
		}
		if (videoButton) {
			bool setAcive = showVideoButton && Settings.connectedToInternet;
			
			videoButton.SetActive(setAcive);
		}
		MinimizeVideoPanelBtnPressed();

		// The button may not exist yet, so the lookup is retried every frame until it succeeds.
		if(!video_btn_initialized)
		{
			video_btn = VCButtonBase.GetInstance("VideoB");
			Debug.LogWarning("######### "+video_btn);
			if(video_btn)
			{
				video_btn.touchMustBeginOnCollider = true;		// Make the new buttons have the same "press" start check as the menu ones
				video_btn_initialized = true;
			}
		}

		if(video_btn && video_btn.PressBeganThisFrame)
		{
			// Clearing the flag makes each press fire the event and analytics only once.
			video_btn.PressBeganThisFrame = false;

			FlurryStats.GetInstance().LogPrefixedEventWithParams("Videos_Watch", new Dictionary<string, string>{
                { "Video_Available_Clicks", "Level_" + Registry.currentLevel + "_Banner" }
            }, false);

			Debug.LogWarning("Video button pressed at > "+Time.time);
			if (OnVideoShow != null) {
				OnVideoShow();
			}
			
			if(sounds)
			{
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}
	}

	private void ShowInGameVideoButton(){
		Debug.LogWarning("Showing video button for s: " + float.Parse(Settings.getGameData("N2", "10")));
		FlurryStats.GetInstance().LogPrefixedEventWithParams("Videos_Impressions", new Dictionary<string, string>{
			{ "Videos_Impressions", "Level_" + Registry.currentLevel + "_Banner" }
		}, false);
		//show video panel
		if(!minimizeButtonPressed){
			minimizeVideoPanel = !minimizeVideoPanel;
			MinimizePanel();
		}
		// The panel stays visible for the number of seconds in the N2 game-data value (default 10)
		// before the hide runs.
		Invoke("HideInGameVideoButton", float.Parse(Settings.getGameData("N2", "10")));
	}

	private void HideInGameVideoButton(){
		Debug.LogWarning("Hiding video button after s: " + float.Parse(Settings.getGameData("N3", "10")));
		//hide video panel
		minimizeVideoPanel = !minimizeVideoPanel;
		MinimizePanel();
		// After the user has minimized the panel manually, the automatic show/hide cycle stops
		// here.
		if(!minimizeButtonPressed){
			Invoke("ShowInGameVideoButton", float.Parse(Settings.getGameData("N3", "10")));
		}
	}
	#endregion

	#region Private methods

	private void MinimizeVideoPanelBtnPressed() {
		VCButtonBase minimize_btn = VCButtonBase.GetInstance("MinimizeVideoB");
		if(minimize_btn && minimize_btn.PressBeganThisFrame)
		{
			minimize_btn.PressBeganThisFrame = false;
			minimizeButtonPressed = true;
			// Both pending calls are cancelled so the timed cycle cannot undo the user's choice.
			CancelInvoke("HideInGameVideoButton");
			CancelInvoke("ShowInGameVideoButton");
			Debug.LogWarning("Minimize Video Panel button pressed at > "+Time.time);
			//show or hide video panel
			minimizeVideoPanel = !minimizeVideoPanel;
			MinimizePanel();
			
			if(sounds)
			{
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}
	}

	/// <summary>
	/// The tween moves the object named "Video Button", not the videoPanel field. A true flag sends
	/// it to y = -38 (hidden) and a false flag sends it to y = 70 (shown) over 0.5 s, keeping x and
	/// z.
	/// </summary>
	private void MinimizePanel() {
		GameObject videoPanel = GameObject.Find("Video Button");
		if (videoPanel) {
			Vector3 toPos = minimizeVideoPanel ? new Vector3(videoPanel.transform.localPosition.x, -38, videoPanel.transform.localPosition.z) : new Vector3(videoPanel.transform.localPosition.x, 70, videoPanel.transform.localPosition.z);
			var parms = new TweenParms()
				.Prop("localPosition", toPos)
				.OnComplete(TweenComplete)
				.PixelPerfect();
			HOTween.To(videoPanel.transform, 0.5f, parms);
		}
	}

	/// <summary>
	/// The sprites are swapped only after the slide ends, and they reflect the flag's value at that
	/// moment.
	/// </summary>
	private void TweenComplete(TweenEvent e) {
		//change up sprite
		GameObject panelUp = GameObject.Find("Hide Button/up");
		if(panelUp){
			if(minimizeVideoPanel)
				panelUp.GetComponent<UISprite>().spriteName = "video-panel-show";
			else
				panelUp.GetComponent<UISprite>().spriteName = "video-panel-hide";
		}
		
		GameObject panelPress = GameObject.Find("Hide Button/press");
		if (panelPress) {
			panelPress.GetComponent<UISprite>().spriteName = minimizeVideoPanel ? "video-panel-show" : "video-panel-hide";
		}
	}

	private void Show(bool show) {
		Settings.popupActive = show;
	}
	
	private void UnlockLevelAfterVideo() {
    }

	/// <summary>
	/// This handler runs through the rewarded-ads event subscribed in OnEnable. It marks the video
	/// as watched, uses up one bonus count, and stops the show/hide cycle.
	/// </summary>
	private void HandleAddVideoBonus() {
		Settings.inGameVideoIsWatched = true;
		Settings.videoCountForInGameBonus--;
		CancelInvoke("HideInGameVideoButton");
		CancelInvoke("ShowInGameVideoButton");
		Invoke("ShowVideoBonusIcon", 0.5f);
	}

	private void MuteSound(){
		AudioListener.volume = 0f;
	}

	private void UnMuteSound(){
		AudioListener.volume = 1f;
	}

	/// <summary>
	/// percentLabel is set to z = -1 before FillPercentLabel runs 0.1 s later.
	/// </summary>
	private void FindUIElements(){
		videoBonusIcon = GameObject.Find("video-bonus");
		if(videoBonusIcon)
			NGUITools.SetActive(videoBonusIcon, false);
		percentLabel = GameObject.Find("percent-lbl");
		if(percentLabel){
			percentLabel.transform.SetLocalPositionZ(-1f);
		}
		Invoke("FillPercentLabel", 0.1f);
		sounds = GameObject.Find("Sounds");
	}

	private void FillPercentLabel(){
		int level = Registry.currentLevel;
        // The bonus percent for the current level defaults to 20 when no game data exists for it.
        int percent = int.Parse(Settings.getGameData("videoBonusPercentageForLevel_"+level, "20"));
		Debug.LogWarning(">>>>> videoBonusPercentageForLevel_"+level+"="+percent);
		bool readyVideo = false;
		if(GameObject.Find("PSDKSetup") && GameObject.Find("PSDKSetup").GetComponent<PSDKRewardedAds>()){
			readyVideo = GameObject.Find("PSDKSetup").GetComponent<PSDKRewardedAds>().IsAdReady();
		}
		// The banner is suppressed if the percent is 0 or less, if no bonus count remains, or if
		// no ad is ready. A PSDKSetup object that is missing or has no PSDKRewardedAds component
		// counts as not ready.
		if(percent <= 0 || Settings.videoCountForInGameBonus <= 0 || !readyVideo){
			Settings.hideInGameVideoBanner = true;
		}
		if(percentLabel)
			percentLabel.GetComponent<UILabel>().text = string.Empty + percent +"%";
		// The first appearance waits the number of seconds in the N1 game-data value (default 10).
		if(!Settings.hideInGameVideoBanner)
			Invoke("ShowInGameVideoButton", float.Parse(Settings.getGameData("N1", "10")));
	}

	private void ShowVideoBonusIcon(){
		if(videoBonusIcon){
			float animTime = 0.75f;
			NGUITools.SetActive(videoBonusIcon, true);
			videoBonusIcon.GetComponent<UISprite>().alpha = 0.4f;
			// The icon starts at three times its 192×120 size (576×360) and 0.4 alpha. It then
			// shrinks to that size and fades in to full alpha over 0.75 s.
			Vector3 scale = new Vector3(192f, 120f, 1f);
			videoBonusIcon.transform.localScale = scale * 3f;
			HOTween.To(videoBonusIcon.GetComponent<UISprite>(), animTime, new TweenParms()
					.Prop("alpha", 1)
				);
			HOTween.To(videoBonusIcon.transform, animTime, new TweenParms()
					.Prop("localScale", scale)
					.Ease(EaseType.EaseOutQuad)
				);
		}
		if(sounds){
			sounds.GetComponent<Sounds>().PlayCollectiblesCollectedAudio();
		}
	}
	#endregion
}
