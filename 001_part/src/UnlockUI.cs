/*
 * Runs the pop-up for unlocking a level and for the strawberry store. Events from the map, the
 * main UI, the rewarded-ad helper and the store service open the panel or react to a result. Each
 * frame, Update polls the panel's buttons by name. Presses start a video, a store purchase or a
 * strawberry payment. Opening the panel decides the button layout with getSubmode, which also
 * records whether each video button can be used. Hiding the panel goes through Show(false), which
 * also clears the entries in Settings.activePopups and ends any wait for a purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using System;

public class UnlockUI : MonoBehaviour
{
	/// <summary>
	/// Seconds the panel takes to slide from its start offset into place when it opens.
	/// </summary>
	private const float POPUP_SHOW_DURATION = 0.75f;
	public GameObject unlockPanel;

	public GameObject blackBg;
	public GameObject gameMap;
	public GameObject map;
	public GameObject main;

	public GameObject levelTitle;
	public GameObject levelLabel;
    public GameObject storeTitle;

    public GameObject strawberriesLabel;
	public GameObject notEnoughStrawberriesSprite;
	public GameObject unlockWithStrawberriesButton;
    public GameObject strawberriesRibbon;
    public GameObject unlockWithVideoButton;
    public GameObject freeRibbon;
    public GameObject strawberriesWithVideoButton;
    public GameObject unlockWithMoneyButton;
    public GameObject moneyRibbon;
    public GameObject laterFreeLevelunlockSprite;
    public GameObject laterFreeStrawberriesSprite;
	public GameObject coinsLabel;
	public GameObject removeAdsButton;
	public GameObject restorePurchaseButton;
	public GameObject closeButton;

	public ParticleSystem fireworksParticles;

	/// <summary>
	/// Label objects inside the three buttons whose text switches between the enabled and disabled
	/// wording, with that wording kept in the string fields below.
	/// </summary>
	private GameObject unlockWithVideoButtonLabel;
	private GameObject unlockWithStrawberriesButtonLabel;
	private GameObject getFreeStrawberriesButtonLabel;

	private string unlockWithVideoButtonLabel_text;
	private string unlockWithStrawberriesButtonLabel_text;
	private string getFreeStrawberriesButtonLabel_text;

	private string unlockWithVideoDisabledButtonLabel_text;
	private string unlockWithStrawberriesDisabledButtonLabel_text;
	private string getFreeStrawberriesDisabledButtonLabel_text;

	/// <summary>
	/// Bar sprites of the same buttons, set to "bar-gray" when a button cannot be used.
	/// </summary>
	private GameObject unlockWithVideoButton_Bar;
	private GameObject unlockWithStrawberriesButton_Bar;
	private GameObject getFreeStrawberriesButton_Bar;

	/// <summary>
	/// Checked when the video buttons are pressed; these stay false until ChangeVideoButtonsStatus
	/// copies the flags that getSubmode last computed.
	/// </summary>
	private bool unlockWithVideoButton_Enabled;
	private bool getFreeStrawberriesButton_Enabled;

	public float scaleFactor = 0.8f;
	/// <summary>
	/// Written by getSubmode on each opening, then read by ChangeVideoButtonsStatus, so that method
	/// shows the state from the most recent opening.
	/// </summary>
	private bool buttonStateStrawberies = true;
	private bool buttonStateLevel = true;

	public GameObject waitingCircle;
	public GameObject circleBg;
	/// <summary>
	/// True between EnableWaiting and DisableWaiting; while set, Update spins the waiting circle.
	/// </summary>
	private bool waitingForPurchase = false;

	/// <summary>
	/// Buttons whose colliders EnableUnlockButtons turns off and on; Start creates the list before
	/// FindUIElements fills it.
	/// </summary>
	List<GameObject> windowButtons;

	private GameObject sounds;

	/// <summary>
	/// Level shown in the pop-up; 0 when the store is opened, which the unlock paths reject with
	/// their levelToUnlock &gt; 0 check.
	/// </summary>
	public int levelToUnlock;
	/// <summary>
	/// With testMode set, getGameMode returns unlockUIMode instead of Settings.gameMode;
	/// testSubmode and unlockUISubmode do the same for getSubmode.
	/// </summary>
	public bool testMode;
	public int unlockUIMode;

	public bool testSubmode;
	public int unlockUISubmode;

	/// <summary>
	/// Raised after the sound is muted so a listener can play a rewarded video; the mute is undone
	/// through PSDKRewardedAds.UnMuteSound.
	/// </summary>
	public static event System.Action OnVideoShow;
	public static event System.Action OnVideoForStrawberriesShow;

	public float currentVolume;

	public InternetDialogUI internetDialogUI;

	/// <summary>
	/// Built anew on each unlock opening; the per-button tracking calls run only while it exists
	/// and "unlock" is in the active pop-ups.
	/// </summary>
	UnlockFlurryEvents unlockFlurryEvents;

	int sW, sH;
	GameObject psdkSetup;

	void Awake ()
	{//scale popups depending on screen resolution. 1500 px MODE SHOULD BE CALLED FIRST!
		bool mode_check = true;
		psdkSetup = GameObject.Find ("PSDKSetup");

		float width = (float)MDUtils.GetResolution () ["width"];
		float height = (float)MDUtils.GetResolution () ["height"];
		sW = (int)width;
		sH = (int)height;

		if (height > 1500 && mode_check) {
			scaleFactor = 1.9f;
			mode_check = false;
		}

		if (height > 700 && mode_check) {
			scaleFactor = 1.2f;
		}

		// The scale kept is proportional to screen height. For example, a height of 1600 gives 1.2
		// * 1600 / 800 = 2.4, and a height of 800 gives 1.2.
		scaleFactor = 1.2f * height / 800;

		// The scale is applied here only to a panel assigned in the inspector; FindUIElements
		// scales a panel it finds itself, so either way it is scaled once.
		if (unlockPanel) {
			unlockPanel.transform.localScale *= scaleFactor;
		}

		// The default button wording must be loaded before any opening swaps label texts.
		GetButtonsLabels ();
	}
	void Start ()
	{
		if (unlockPanel) {
			NGUITools.SetActive (unlockPanel, true);
		}

		// The list must exist before FindUIElements adds to it and before DisableWaiting walks it.
		windowButtons = new List<GameObject> ();
		FindUIElements ();
		AllowDragMap ();
		DisableWaiting ();

		GameObject cnsUI = GameObject.Find ("InternetDialogUI");
		if (cnsUI) {
			internetDialogUI = cnsUI.GetComponent<InternetDialogUI> ();
		}

		Debug.LogWarning ("Internet UI:" + internetDialogUI);


		// Starts hidden; this also sets Settings.popupActive to false and re-enables the button
		// colliders.
		Show (false);

	}
	/// <summary>
	/// Asks the store for prices at most once while Settings.pricesAreSet stays true; it runs when
	/// the connection is restored.
	/// </summary>
	void InitStore ()
	{


		if (!Settings.pricesAreSet) {
			StoreService.GetInstance ().getPrices ();
			Settings.pricesAreSet = true;
		}


	}
	/// <summary>
	/// The events are static, so each handler added here is removed in OnDisable to keep events
	/// from calling a disabled component.
	/// </summary>
	void OnEnable ()
	{
		GameMap.OnUnlockLevel += HandUnlockLevel;
		GameMap.OnShowStore += HandleShowStore;
		MainUI.OnShowStore += HandleShowStore;
		PSDKRewardedAds.OnAddStrawberries += AddStrawberriesAfterVideo;
		PSDKRewardedAds.OnUnlockLevel += UnlockLevelAfterVideo;
		PSDKRewardedAds.UnMuteSound += UnMuteSound;
		StoreService.OnPurchaseDone += CloseWindow;
		StoreService.OnDisableWaiting += DisableWaiting;
		BackButtonListener.OnBackPressed += CloseWindow;
		InternetDialogUI.OnInternetDialogClosed += DisableWaiting;
		StoreService.OnGotPrices += SetPriceLabels;
		CheckInternet.ConnectionRestored += InitStore;
	}

	void OnDisable ()
	{
		GameMap.OnUnlockLevel -= HandUnlockLevel;
		GameMap.OnShowStore -= HandleShowStore;
		MainUI.OnShowStore -= HandleShowStore;
		PSDKRewardedAds.OnAddStrawberries -= AddStrawberriesAfterVideo;
		PSDKRewardedAds.OnUnlockLevel -= UnlockLevelAfterVideo;
		PSDKRewardedAds.UnMuteSound -= UnMuteSound;
		StoreService.OnPurchaseDone -= CloseWindow;
		StoreService.OnDisableWaiting -= DisableWaiting;
		BackButtonListener.OnBackPressed -= CloseWindow;
		InternetDialogUI.OnInternetDialogClosed -= DisableWaiting;
		StoreService.OnGotPrices -= SetPriceLabels;
		CheckInternet.ConnectionRestored -= InitStore;
	}

	/// <summary>
	/// Buttons are polled every frame rather than wired to callbacks; each handler acts only on the
	/// frame a press ends.
	/// </summary>
	void Update ()
	{
		

		CloseBtnPressed ();
		UnlockWithVideoPressed ();
		StrawberriesWithVideoPressed ();
		UnlockWithMoneyPressed ();
		UnlockWithStrawberriesPressed ();
		RestorePurchasePressed ();
		RemoveAdsPressed ();

		// Refreshed every frame so the strawberry total reflects coins added by a video or spent
		// on an unlock.
		if (coinsLabel) {
			coinsLabel.GetComponent<UILabel> ().text = CoinManager.GetInstance ().GetTotalCoins ().ToString ();
		}

		if (waitingCircle && waitingForPurchase) {
			waitingCircle.transform.RotateAround (waitingCircle.transform.position, waitingCircle.transform.forward, Time.deltaTime * -300);
		}
	}

	/// <summary>
	/// Shared by the purchase-done and back-button events; it does nothing unless the store or
	/// unlock pop-up is open. The slide-in tween is killed first so it cannot keep moving the panel
	/// after Show(false) places it.
	/// </summary>
	void CloseWindow ()
	{
		if (Settings.activePopups.Contains ("store") || Settings.activePopups.Contains ("unlock")) {
			if (map) {
				map.GetComponent<GameMap> ().ResetAllStars ();
			}
			HOTween.Kill (unlockPanel.GetComponent<UIAnchor> ());
			Show (false);
		}
	}

	/// <summary>
	/// An anchor offset of 0 puts the panel in place; 2 moves it out of view. Hiding also removes
	/// both pop-up entries and ends any purchase wait.
	/// </summary>
	void Show (bool show)
	{
		if (unlockPanel) {
			unlockPanel.GetComponent<UIAnchor> ().relativeOffset = new Vector2 (0, (show) ? 0 : 2);
		}
		ShowBlackBg (show);
		Settings.popupActive = show;

		if (!show) {
			Settings.activePopups.Remove ("store");
			Settings.activePopups.Remove ("unlock");
			DisableWaiting ();
		}
	}

	/// <summary>
	/// Fades the background from alpha 0 to Settings.BLACK_BG_ALPHA over half a second, and turns
	/// the map and main-menu buttons off while the pop-up is shown.
	/// </summary>
	void ShowBlackBg (bool show)
	{
		if (blackBg) {
			NGUITools.SetActive (blackBg, show);

			if (show) {
				blackBg.GetComponent<UIPanel> ().alpha = 0;
				TweenParms parms = new TweenParms ()
					.Prop ("alpha", Settings.BLACK_BG_ALPHA);
				HOTween.To (blackBg.GetComponent<UIPanel> (), 0.5f, parms);
			}

		}
		if (map) {
			map.GetComponent<GameMap> ().EnableMapButtons (!show);
		}
		if (main) {
			main.GetComponent<MainUI> ().EnableMainButtons (!show);
		}
	}

	void CloseBtnPressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("UnlockCloseB");
		if (vcb) {
			
			// A press counts only when it ends this frame with the touch still on the button; in
			// the editor, ending the press is enough.
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					// Flurry
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Stores", new Dictionary<string, string> {
                        {"Main_Store_Clicks", "Close"}
                    }, false);
					// Local events

					if (unlockFlurryEvents != null && Settings.activePopups.Contains ("unlock")) {
						unlockFlurryEvents.PopupClosed (levelToUnlock.ToString ());
					}
					 

					Debug.LogWarning ("UnlockCloseB pressed at > " + Time.time);
					DisableWaiting ();
					Show (false);
					if (sounds) {
						sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
					}
					// Map dragging is allowed again a tenth of a second after closing, so the same
					// touch that closed the pop-up is not taken as a drag.
					Invoke ("AllowDragMap", 0.1f);

				}
			}
			// While the close button is held, map dragging is blocked.
			if (vcb.Pressed) {
				Settings.allowDragMap = false;
			}

		}
	}

	void LogVideoButtonEvent (string eventName, string key)
	{
		string storeItem = GetVideoEventValue ();
		 
		// Flurry
		FlurryStats.GetInstance ().LogPrefixedEventWithParams (eventName, new Dictionary<string, string> {
                        {key, storeItem}
                    }, false);
	}

	void LogVideoButtonShowEvent ()
	{
		string storeItem = GetVideoEventValue ();
		 
		// Flurry
		FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Videos_Impressions", new Dictionary<string, string> {
                        {"Video_Impressions", storeItem}
                    }, false);
	}

	/// <summary>
	/// Maps Settings.unlockPopupReferer to an analytics value. For example, "unlock" with level 7
	/// gives "Level_7_Unlock_PopUp". Any other referer gives an empty string.
	/// </summary>
	string GetVideoEventValue ()
	{
		string lvl = levelToUnlock.ToString ();

		string storeItem = string.Empty;
		switch (Settings.unlockPopupReferer) {
		case "unlock":
			storeItem = "Level_" + lvl + "_Unlock_PopUp";
			break;
		case "bar":
			storeItem = "Strawberry_Bar";
			break;
		case "map":
			storeItem = "Map_Store_Button";
			break;
		case "cover":
			storeItem = "Cover_Store_Button";
			break;
		}
		return storeItem;
	}

	void UnlockWithVideoPressed ()
	{

		VCButtonBase vcb = VCButtonBase.GetInstance ("UnlockWithVideoBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {





					// A press while no video can be shown is logged as an unavailable click and
					// goes no further. This is the case when the level-unlock video count is used
					// up, the ad is not ready, or the button was marked disabled.
					if (Settings.videoCountForLevelUnlock <= 0 ||
						!psdkSetup.GetComponent<PSDKRewardedAds> ().IsAdReady () ||
						!unlockWithVideoButton_Enabled
					) {
						LogVideoButtonEvent ("Videos", "Video_Unavailable_Clicks");
						if (unlockFlurryEvents != null && Settings.activePopups.Contains ("unlock")) {
							unlockFlurryEvents.UnlockWithRVDisabled (levelToUnlock.ToString ());
						}

						return;
					}

					if (unlockFlurryEvents != null && Settings.activePopups.Contains ("unlock")) {
						unlockFlurryEvents.UnlockWithRV (levelToUnlock.ToString ());
					}


					LogVideoButtonEvent ("Videos_Watch", "Video_Available_Clicks");


					// Flurry
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Levels", new Dictionary<string, string> {
                        {"Unlock_with_Video", levelToUnlock.ToString ()}
                    }, false);

					Debug.LogWarning ("UnlockWithVideoBtn pressed at > " + Time.time);

					// The sound is muted only when a listener exists to play the video, so audio
					// is not silenced with nothing to restore it.
					if (OnVideoShow != null) {
						Debug.Log ("Mute sound for rewarded AD");
						AudioListener.volume = 0;
						OnVideoShow ();
					}




					if (sounds) {
						sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
					}
				}
			}
		}
	}

	void StrawberriesWithVideoPressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("StrawberriesWithVideoBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					// Same gate as the level video, but using the free-strawberry video count and
					// flag.
					if (!psdkSetup.GetComponent<PSDKRewardedAds> ().IsAdReady () ||
						Settings.videoCountForFreeStrawberries <= 0 ||
						!getFreeStrawberriesButton_Enabled
					) {
						LogVideoButtonEvent ("Videos", "Video_Unavailable_Clicks");
						return;
					}
					Debug.LogWarning ("StrawberriesWithVideoBtn pressed at > " + Time.time);

					LogVideoButtonEvent ("Videos_Watch", "Video_Available_Clicks");

					if (OnVideoForStrawberriesShow != null) {
						Debug.Log ("Mute sound for rewarded AD");
						AudioListener.volume = 0;
						OnVideoForStrawberriesShow ();
					}


					if (sounds) {
						sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
					}
				}
			}
		}
	}

	void RestorePurchasePressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("RestorePurchaseBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					// Flurry
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Stores", new Dictionary<string, string> {
                        {"Main_Store_Clicks", "Restore_Purchase"}
                    }, false);
					Debug.LogWarning ("RestorePurchaseBtn pressed at > " + Time.time);
					// Waiting starts before the online check, so even the no-internet path
					// disables the buttons until the dialog's close event calls DisableWaiting.
					EnableWaiting ();

					if (internetDialogUI && !Settings.connectedToInternet) {
						internetDialogUI.Show (true);
					} else {
						StoreService.GetInstance ().restoreCompletedTransactions ();
					}

					if (sounds) {
						sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
					}
				}
			}
		}
	}

	void RemoveAdsPressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("RemoveAdsBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					RemoveAdsPressedProceed ();
				}
			}
		}
	}

	/// <summary>
	/// Shared by the remove-ads button and by the full-version button in game mode 3.
	/// </summary>
	void RemoveAdsPressedProceed ()
	{
		// Flurry
		FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Stores", new Dictionary<string, string> {
                        {"Main_Store_Clicks", "Remove_Ads"}
                    }, false);


		Debug.LogWarning ("RemoveAdsBtn pressed at > " + Time.time);
		EnableWaiting ();

		if (internetDialogUI && !Settings.connectedToInternet) {
			internetDialogUI.Show (true);
		} else {
			StoreService.GetInstance ().purchaseProduct (StoreService.GetProduct ("REMOVE_ADS")); 
		}

		if (sounds) {
			sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
		}
	}

	void UnlockWithMoneyPressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("UnlockWithMoneyBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					
					// Flurry
					FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Stores", new Dictionary<string, string> {
                        {"Main_Store_Clicks", "Full_Version"}
                    }, false);


					// In game mode 3 the full-version button buys ad removal instead of unlocking
					// all levels.
					if (getGameMode () == 3) {
						Debug.LogWarning ("Override UnlockWithMoneyPressed to RemoveAdsPressedProceed");
						RemoveAdsPressedProceed ();
					} else {
						if (unlockFlurryEvents != null && Settings.activePopups.Contains ("unlock")) {
							unlockFlurryEvents.UnlockWithPurchase (levelToUnlock.ToString ());
						}
						 

						Debug.LogWarning ("UnlockWithMoneyBtn pressed at > " + Time.time);
						EnableWaiting ();


						if (internetDialogUI && !Settings.connectedToInternet) {
							internetDialogUI.Show (true);
						} else {
							StoreService.GetInstance ().purchaseProduct (StoreService.GetProduct ("UNLOCK_ALL")); 
						}

						if (sounds) {
							sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
						}
					}
				}
			}
		}
	}

	void UnlockWithStrawberriesPressed ()
	{
		VCButtonBase vcb = VCButtonBase.GetInstance ("UnlockWithStrawberriesBtn");
		if (vcb) {
			if (vcb.PressEndedThisFrame) {
				if (vcb.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode ()) {
					Debug.LogWarning ("UnlockWithStrawberriesBtn pressed at > " + Time.time);

					if (unlockFlurryEvents != null && Settings.activePopups.Contains ("unlock")) {
						unlockFlurryEvents.UnlockWithStrawberries (levelToUnlock.ToString ());
					}
					 
					// Acts only on a real level whose lock status is 0. UseCoins must succeed
					// before the level is unlocked, so a player without enough strawberries gets
					// only the button sound.
					if (levelToUnlock > 0
							&& LevelManager.GetInstance ().GetLockStatus (levelToUnlock) == 0
					   ) {
						if (CoinManager.GetInstance ().UseCoins (LevelManager.GetInstance ().GetCoinsCountToUnlockLevel (levelToUnlock))) {
							// Flurry
							FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Levels", new Dictionary<string, string> {
                                {"Unlock_with_Strawberries", levelToUnlock.ToString ()}
                            }, false);

							// Flurry
							FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Economy", new Dictionary<string, string> {
                                {"Spending_Strawberries", "Level_" + levelToUnlock + "_Unlock"}
                            }, false);
							// The amount charged comes from LevelManager, while the label text
							// comes from the game data value read in HandUnlockLevel.
							LevelManager.GetInstance ().Unlock (levelToUnlock, 1);
							if (map) {
								map.GetComponent<GameMap> ().ResetAllStars ();
							}
							Show (false);
							// The map's load actions run only when the avatar is already at the
							// unlocked spot.
							if (Settings.avatarInUnlockedPosition && map) {
								map.GetComponent<GameMap> ().DoLoadActions ();
							}
						}
					}

					if (sounds) {
						sounds.GetComponent<Sounds> ().PlayButtonPressedAudio ();
					}
				}
			}
		}
	}

	void AllowDragMap ()
	{
		Settings.allowDragMap = true;
	}


	/// <summary>
	/// Reward handler for the strawberry video: adds the configured amount, plays the fireworks
	/// with their sound, and hides the pop-up.
	/// </summary>
	void AddStrawberriesAfterVideo ()
	{
		CoinManager.GetInstance ().AddCoins (Settings.strawberriesCountForVideo);
		if (fireworksParticles) {
			fireworksParticles.Play ();
		}
		if (sounds && fireworksParticles) {
			sounds.GetComponent<Sounds> ().PlayAddedStrawberriesAudio (fireworksParticles.gameObject);
		}
		Show (false);

	}

	/// <summary>
	/// Reward handler for the level video; it uses the same lock-status check as the strawberry
	/// path, so a level already unlocked is not unlocked twice.
	/// </summary>
	void UnlockLevelAfterVideo ()
	{
		if (levelToUnlock > 0
				&& LevelManager.GetInstance ().GetLockStatus (levelToUnlock) == 0
		   ) {

			// Flurry
			FlurryStats.GetInstance ().LogPrefixedEventWithParams ("Videos", new Dictionary<string, string> {
                        {"Video_Completed_Watch", "Level_"+levelToUnlock+"_Unlock_PopUp"}
                    }, false);

			LevelManager.GetInstance ().Unlock (levelToUnlock, 1);
			if (map) {
				map.GetComponent<GameMap> ().ResetAllStars ();
			}
			Show (false);
			if (Settings.avatarInUnlockedPosition) {
				map.GetComponent<GameMap> ().DoLoadActions ();
			}
		}
	}

	/// <summary>
	/// Undoes the mute set before a video by returning the listener volume to 1.
	/// </summary>
	void UnMuteSound ()
	{
		AudioListener.volume = 1;
		Debug.Log ("Back to volume: " + currentVolume);
	}

	int getGameMode ()
	{
		if (testMode) {
			return unlockUIMode;
		} else {
			return Settings.gameMode;
		}

	}

	/// <summary>
	/// Returns the layout index that StoreButtonsUI.positionButtons uses. It looks it up in a small
	/// table chosen by game mode, indexed by video availability and by whether the player can
	/// afford the level. It also stores the two availability flags in fields for
	/// ChangeVideoButtonsStatus.
	/// </summary>
	int getSubmode (bool isStore = false)
	{
		Debug.LogWarning ("UnlockUIL Level to unlock: " + levelToUnlock);
		// The cost falls back to "20" when no game data entry exists for the level; a non-numeric
		// entry makes int.Parse throw.
		int strawberries = int.Parse (Settings.getGameData ("strawberriesToUnlockLevel_" + levelToUnlock, "20"));
		int coins = CoinManager.GetInstance ().GetTotalCoins ();

		bool button_state_level = Settings.videoCountForLevelUnlock > 0
		                          && this.psdkSetup.GetComponent<PSDKRewardedAds> ().IsAdReady ()
		                          && Settings.connectedToInternet;
		buttonStateLevel = button_state_level;
		
		bool texts_state_level = coins >= strawberries;

		bool button_state_strawberies = Settings.videoCountForFreeStrawberries > 0
		                                && this.psdkSetup.GetComponent<PSDKRewardedAds> ().IsAdReady ()
		                                && Settings.connectedToInternet;
		buttonStateStrawberies = button_state_strawberies;
		
		// Only rows 0 and 1 are filled, so cells left unset, and every cell for a game mode not
		// listed below, give layout 0.
		int[,] submodes = new int[4, 2];
		if (isStore) {
			submodes [1, 0] = 0;
			submodes [0, 0] = 1;
		} else if (Settings.gameMode == 0) {
			submodes [1, 1] = 0;
			submodes [1, 0] = 1;
			submodes [0, 1] = 2;
			submodes [0, 0] = 3;
		} else if (Settings.gameMode == 1
			|| Settings.gameMode == 2
			|| Settings.gameMode == 4) {
			submodes [1, 0] = 0;
			submodes [0, 0] = 1;
			submodes [1, 1] = 0;
			submodes [0, 1] = 1;
		}
		
		// The test override and mode 3 return before any lookup, but after the availability fields
		// are updated.
		if (testSubmode) {
			return unlockUISubmode;
		}
		
		if (Settings.gameMode == 3) {
			return 0;
		}
		
		int unlockMode;
		if (isStore) {
			unlockMode = submodes [Extensions.ToInt (button_state_strawberies), 0];
		} else {
			unlockMode = submodes [Extensions.ToInt (button_state_level), Extensions.ToInt (texts_state_level)];
			// Mode 4 instead uses affordability as the row, so enough strawberries gives 0 and too
			// few gives 1.
			if (Settings.gameMode == 4) {
				unlockMode = submodes [Extensions.ToInt (texts_state_level), 0];
			}
		}

		// When the saved allUnlocked flag is set, layout 1 becomes layout 0.
		if (PlayerPrefs.HasKey ("allUnlocked") && unlockMode == 1 && PlayerPrefs.GetInt ("allUnlocked").ToBool ()) {
			unlockMode = 0;
		}
		
		return unlockMode;
	}






	void HandUnlockGate ()
	{

	}

	/// <summary>
	/// Opens the pop-up for one level. It marks it active, lays out the buttons for the current
	/// mode, fills the level and cost labels, and slides the panel in from offset 1 to 0.
	/// </summary>
	void HandUnlockLevel (int lvl)
	{
		ChangeTitleToStore (false);
		Settings.popupActive = true;
		Settings.activePopups.Add ("unlock");

		Settings.unlockPopupReferer = "unlock";
		ShowBlackBg (true);
		levelToUnlock = lvl;

		// getSubmode must run after levelToUnlock is set, because it reads that level's cost.
		this.gameObject.GetComponent<StoreButtonsUI> ().positionButtons (getGameMode (), getSubmode (false), false);
		Debug.LogWarning ("Repositioning buttons for level: " + lvl);
		Debug.LogWarning ("Submode: " + getSubmode (false));

		
		if (levelLabel) {
			levelLabel.GetComponent<UILabel> ().text = lvl.ToString ();
		}
		if (strawberriesLabel) {
			string beforeText = "[b05404]";
			string afterText = "[-]";
			int strawberries = int.Parse (Settings.getGameData ("strawberriesToUnlockLevel_" + lvl, "20"));
			int coins = CoinManager.GetInstance ().GetTotalCoins ();
			// Too few strawberries switches the button text to the disabled wording and greys its
			// bar.
			if (unlockWithStrawberriesButtonLabel) {
				unlockWithStrawberriesButtonLabel.GetComponent<UILabel> ().text = 
					(coins < strawberries) ? 
						unlockWithStrawberriesDisabledButtonLabel_text : 
						unlockWithStrawberriesButtonLabel_text;
			}
			if (unlockWithStrawberriesButton_Bar && coins < strawberries) {
				unlockWithStrawberriesButton_Bar.GetComponent<UISprite> ().spriteName = "bar-gray";
			}


			strawberriesLabel.GetComponent<UILabel> ().text = beforeText + strawberries.ToString () + afterText;

		}
		//animating window appear
		unlockPanel.GetComponent<UIAnchor> ().relativeOffset = new Vector2 (0, 1);
		TweenParms parms = new TweenParms ()
			.Prop ("relativeOffset", new Vector2 (0, 0));

		// Built before the slide starts, so any tracking call made while the panel is moving
		// already has the object.
		InitUnlockFlurryEvents ();

		HOTween.To (unlockPanel.GetComponent<UIAnchor> (), POPUP_SHOW_DURATION, parms);

		LogVideoButtonShowEvent ();
	}

	/// <summary>
	/// getGameMode() + 1 shifts the mode numbers. Raw modes 1 and 2 are reported as having no
	/// strawberries, and raw mode 4 as having no video, whatever the player's coins or ad state.
	/// </summary>
	void InitUnlockFlurryEvents ()
	{
		bool hasStrawberries = true;
		int gameMode = getGameMode () + 1;
		if (CoinManager.GetInstance ().GetTotalCoins () < int.Parse (Settings.getGameData ("strawberriesToUnlockLevel_" + levelToUnlock, "20"))) {
			hasStrawberries = false;
		}

		if (gameMode == 2 || gameMode == 3) {
			hasStrawberries = false;
		}
		Debug.LogWarning ("UnlockUI:: game mode  " + gameMode);
		bool isRewardedVideoAvailable = true;
		if (Settings.videoCountForLevelUnlock <= 0 ||
			!psdkSetup.GetComponent<PSDKRewardedAds> ().IsAdReady () ||
			!unlockWithVideoButton_Enabled
		) {
			isRewardedVideoAvailable = false;
		}

		if (gameMode == 5) {
			isRewardedVideoAvailable = false;
		}

		unlockFlurryEvents = new UnlockFlurryEvents (hasStrawberries, isRewardedVideoAvailable);
		Debug.LogWarning ("flurryEventUnlockUI: " + unlockFlurryEvents);
		unlockFlurryEvents.PopupOpened (levelToUnlock.ToString ());
	}


	void HandleShowStore ()
	{
		HandleShowStore (0);
	}

	/// <summary>
	/// Opens the store form of the same panel. The level is 0 by default, so the unlock paths
	/// reject strawberry and video unlocks for it. The strawberry label shows the reward a video
	/// gives.
	/// </summary>
	void HandleShowStore (int lvl = 0)
	{
		ChangeTitleToStore (true);
		levelToUnlock = lvl;
		Debug.LogWarning ("Repositioning buttons for store");
		this.gameObject.GetComponent<StoreButtonsUI> ().positionButtons (getGameMode (), getSubmode (true), true);
		Settings.popupActive = true;
		Settings.activePopups.Add ("store");
		ShowBlackBg (true);

		if (levelLabel) {
			levelLabel.GetComponent<UILabel> ().text = lvl.ToString ();
		}
		if (strawberriesLabel) {
			strawberriesLabel.GetComponent<UILabel> ().text = "+" + Settings.strawberriesCountForVideo;
		}
		//animating window appear
		unlockPanel.GetComponent<UIAnchor> ().relativeOffset = new Vector2 (0, 1);
		TweenParms parms = new TweenParms ()
			.Prop ("relativeOffset", new Vector2 (0, 0));
		HOTween.To (unlockPanel.GetComponent<UIAnchor> (), POPUP_SHOW_DURATION, parms);
		LogVideoButtonShowEvent ();
	}

	void UnlockGate ()
	{
	}




	/// <summary>
	/// Looks up panel parts by scene path, so renaming objects in the scene makes the matching
	/// field null; most later uses check for null first.
	/// </summary>
	void FindUIElements ()
	{

		if (!unlockPanel) {
			
			unlockPanel = GameObject.Find ("Unlock (C)");
			if (unlockPanel) {
				unlockPanel.transform.localScale *= scaleFactor;
			}
		}




		map = GameObject.Find ("Map");
		main = GameObject.Find ("MainUI");
		levelTitle = GameObject.Find ("Title/unlock-level");
		levelLabel = GameObject.Find ("Title/lvl-lbl");
		// Before any opening, the level label shows the first locked level.
		if (levelLabel) {
			levelLabel.GetComponent<UILabel> ().text = LevelManager.GetInstance ().GetFirstLockedLevel ().ToString ();
		}
		storeTitle = GameObject.Find ("Title/store");
		strawberriesLabel = GameObject.Find ("Label-strawberries/straw-lbl");
		notEnoughStrawberriesSprite = GameObject.Find ("not-enough-strawberries");
		if (notEnoughStrawberriesSprite) {
			// This sprite is made fully transparent here.
			notEnoughStrawberriesSprite.GetComponent<UISprite> ().alpha = 0;
		}
		unlockWithStrawberriesButton = GameObject.Find ("Unlock-with-strawberries");
		if (unlockWithStrawberriesButton) {
			windowButtons.Add (unlockWithStrawberriesButton);
		}
		strawberriesRibbon = GameObject.Find ("Labels/strawberries");
		unlockWithVideoButton = GameObject.Find ("Unlock-with-video");
		if (unlockWithVideoButton) {
			windowButtons.Add (unlockWithVideoButton);
		}
		freeRibbon = GameObject.Find ("Labels/free");
		strawberriesWithVideoButton = GameObject.Find ("Strawberries-with-video");
		if (strawberriesWithVideoButton) {
			windowButtons.Add (strawberriesWithVideoButton);
		}
		unlockWithMoneyButton = GameObject.Find ("Unlock-with-money");
		if (unlockWithMoneyButton) {
			windowButtons.Add (unlockWithMoneyButton);
		}
		moneyRibbon = GameObject.Find ("Labels/money");
		laterFreeLevelunlockSprite = GameObject.Find ("later-free-level-unlock");
		laterFreeStrawberriesSprite = GameObject.Find ("later-free-strawberries");
		coinsLabel = GameObject.Find ("unlock-coins-lbl");
		removeAdsButton = GameObject.Find ("Restore-purchase");
		if (removeAdsButton) {
			windowButtons.Add (removeAdsButton);
		}
		restorePurchaseButton = GameObject.Find ("Remove-ads");
		if (restorePurchaseButton) {
			windowButtons.Add (restorePurchaseButton);
		}
		closeButton = GameObject.Find ("Unlock (C)/CloseB");
		if (closeButton) {
			windowButtons.Add (closeButton);
		}
		waitingCircle = GameObject.Find ("waiting-circle");
		circleBg = GameObject.Find ("circle-bg");


		
		unlockWithVideoButtonLabel = GameObject.Find ("Unlock-with-video/btn-lbl");
		unlockWithStrawberriesButtonLabel = GameObject.Find ("Unlock-with-strawberries/btn-lbl");
		getFreeStrawberriesButtonLabel = GameObject.Find ("Strawberries-with-video/btn-lbl");

		unlockWithVideoButton_Bar = GameObject.Find ("Unlock-with-video/bar");
		unlockWithStrawberriesButton_Bar = GameObject.Find ("Unlock-with-strawberries/bar");
		getFreeStrawberriesButton_Bar = GameObject.Find ("Strawberries-with-video/bar");

		sounds = GameObject.Find ("Sounds");
	}

	void ChangeTitleToStore (bool to_store)
	{
		if (levelTitle) {
			NGUITools.SetActive (levelTitle, !to_store);
		}
		if (levelLabel) {
			NGUITools.SetActive (levelLabel, !to_store);
		}
		if (storeTitle) {
			NGUITools.SetActive (storeTitle, to_store);
		}
	}

	/// <summary>
	/// Applies the availability flags from the last getSubmode call to the video buttons' texts,
	/// bars and enabled flags. It must be called after an opening so the press handlers see current
	/// values.
	/// </summary>
	public void ChangeVideoButtonsStatus ()
	{
		if (unlockWithVideoButtonLabel) {
			unlockWithVideoButtonLabel.GetComponent<UILabel> ().text = (buttonStateLevel) ? unlockWithVideoButtonLabel_text : unlockWithVideoDisabledButtonLabel_text;
		}

		if (unlockWithVideoButton_Bar && buttonStateLevel == false) {
			unlockWithVideoButton_Bar.GetComponent<UISprite> ().spriteName = "bar-gray";
		}
		unlockWithVideoButton_Enabled = buttonStateLevel;

		if (getFreeStrawberriesButtonLabel) {
			getFreeStrawberriesButtonLabel.GetComponent<UILabel> ().text = (buttonStateStrawberies) ? getFreeStrawberriesButtonLabel_text : getFreeStrawberriesDisabledButtonLabel_text;
		}

		if (getFreeStrawberriesButton_Bar && buttonStateStrawberies == false) {
			getFreeStrawberriesButton_Bar.GetComponent<UISprite> ().spriteName = "bar-gray";
		}
		getFreeStrawberriesButton_Enabled = buttonStateStrawberies;
	}

	/// <summary>
	/// Blocks input while a purchase or restore is pending. It moves the background to another
	/// depth, shows the spinner and turns off every window button's collider.
	/// </summary>
	public void EnableWaiting ()
	{
		if (blackBg) {
			blackBg.transform.SetLocalPositionZ (-227);
		}
		if (waitingCircle) {
			NGUITools.SetActive (waitingCircle, true);
		}
		if (circleBg) {
			NGUITools.SetActive (circleBg, true);
		}
		EnableUnlockButtons (false);
		waitingForPurchase = true;
	}

	/// <summary>
	/// Reverses EnableWaiting. It is called on close, on the store's disable event and when the
	/// internet dialog closes.
	/// </summary>
	void DisableWaiting ()
	{
		if (blackBg) {
			blackBg.transform.SetLocalPositionZ (0); 
		}
		if (waitingCircle) {
			NGUITools.SetActive (waitingCircle, false);
		}
		if (circleBg) {
			NGUITools.SetActive (circleBg, false);
		}
		EnableUnlockButtons (true);
		waitingForPurchase = false;
	}

	/// <summary>
	/// Entries that have been destroyed are skipped by the null check.
	/// </summary>
	public void EnableUnlockButtons (bool enable_btn)
	{
		for (int i = 0; i < windowButtons.Count; i++) {
			if (windowButtons [i]) {
				windowButtons [i].collider.enabled = enable_btn;
			}
		}
	}

	/// <summary>
	/// Each text can be overridden in game data; the given strings are used when no entry exists.
	/// </summary>
	void GetButtonsLabels ()
	{
		unlockWithVideoButtonLabel_text = Settings.getGameData ("unlockWithVideoButtonLabel", "Unlock FOR FREE");
		unlockWithStrawberriesButtonLabel_text = Settings.getGameData ("unlockWithStrawberriesButtonLabel", "Unlock with strawberries");
		getFreeStrawberriesButtonLabel_text = Settings.getGameData ("getFreeStrawberriesButtonLabel", "Get strawberries" + "\n" + "for FREE!");
	
		unlockWithVideoDisabledButtonLabel_text = Settings.getGameData ("unlockWithVideoDisabledButtonLabel", "Come back later" + "\n" + "for free level unlock");
		unlockWithStrawberriesDisabledButtonLabel_text = Settings.getGameData ("unlockWithStrawberriesDisabledButtonLabel", "Not enough strawberries");
		getFreeStrawberriesDisabledButtonLabel_text = Settings.getGameData ("getFreeStrawberriesDisabledButtonLabel", "Come back later" + "\n" + "for strawberries");
	}


	/// <summary>
	/// Runs when the store reports its prices, passing the current game mode so the right price
	/// labels are filled.
	/// </summary>
	void SetPriceLabels ()
	{
		this.gameObject.GetComponent<StoreButtonsUI> ().SetPriceLabels (getGameMode ());
	}

}
