/*
 * Runs the end-of-level popup for both regular levels and the mini-game. A finish event from
 * FinishTrigger or MiniGame reaches HandleLevelFinish, which scores stars, credits coins, logs
 * analytics and tweens the panel into place. Each tween's completion passes a state tag to
 * TweenComplete, which reveals the stars one after another and ends with the video-bonus arrow.
 * The earnedCoins field holds the tally on the coin label and grows as each star lands, while
 * bonusCoins links the bonus worked out at finish time with the later rewarded-video callback.
 * Update polls the named buttons every frame to retry, return to the map, advance or ask for a
 * rewarded video.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using HOTween = Holoville.HOTween.HOTween;
using MDFlurry;

public class FinishUI : MonoBehaviour {
	
	/// <summary>
	/// Inspector switches that force the collected flags to true in CheckCollectibles, CheckDiamond
	/// and CheckStars, whatever the level score says.
	/// </summary>
	[Serializable]
	public class Test {
		public bool itemsCollected = false;
		public bool gemCollected = false;
	}
	
	// Constants
	private const float POPUP_SHOW_DURATION	= 0.75f; 
	private const float STAR_SHOW_DURATION	= 0.75f; 
			
	// UI Elements
	public GameObject finishPanel	  	= null;
	public GameObject blackBg			= null;
	public GameObject coinsEarned   	= null;
	public GameObject coinsLabel	  	= null;
	public GameObject earnedBlink	  	= null;
	public GameObject flagIcon   	  	= null;
	public GameObject diamondIcon 	  	= null;
	public GameObject strawberryIcon	= null;
	public GameObject videoBonusIcon	= null;
	public GameObject doublePrizeButton	= null;
	public GameObject doublePrizeCollected = null;	
	public GameObject starsPanel		= null;
	
	/// <summary>
	/// Slot order matters: FindUIElements fills 0 with the flag star, 1 with the diamond star and 2
	/// with the collectibles star, and the reveal methods index them that way.
	/// </summary>
	public GameObject[] stars			= new GameObject[3];	
	
	// Audio
	public AudioClip popupAudio 		= null;		
	public AudioClip star1Audio			= null;
	public AudioClip star2Audio			= null;
	public AudioClip star3Audio			= null;	
	public AudioClip bonusAudio			= null;
	
	/// <summary>
	/// Raised by DoublePrizeBtnPressed to ask for a rewarded video; the game audio is muted only
	/// when something is subscribed.
	/// </summary>
	public static event Action OnVideoForStrawberriesShow; 
	
	// Global vars
	private bool items_are_collected  	= false;
	private bool gem_is_collected	  	= false;	
	/// <summary>
	/// Running tally shown on the coin label; CountCoins seeds it with the raw score and each star
	/// reveal adds one star's worth of coins. The local of the same name in HandleLevelFinish is a
	/// separate value.
	/// </summary>
	private int earnedCoins 			= 0;
	/// <summary>
	/// Video bonus already credited. When HandleLevelFinish sets it, StartBonusArrow sees a
	/// non-zero value and only adds it to the label instead of crediting it again.
	/// </summary>
	private int bonusCoins 				= 0;
	/// <summary>
	/// Looked up in Start; CheckDoublePrizeStatus asks its PSDKRewardedAds component whether an ad
	/// is ready.
	/// </summary>
	private GameObject psdkSetup 		= null;	
	
	/// <summary>
	/// Local positions recorded by DisableStars before the stars are hidden; the reveal tweens move
	/// the stars to these targets.
	/// </summary>
	private Vector3[] starsFinalPos 			= new Vector3[3];	
	public Test test 			= null;
	
	public bool miniGame = false;
	/// <summary>
	/// Star scales as laid out in the scene, captured in FindUIElements; each reveal tweens from
	/// the enlarged scale set by EnableStarObj back to these.
	/// </summary>
	private Vector2 		star_1_init_scale = Vector2.zero;
	private Vector2 		star_2_init_scale = Vector2.zero;
	private Vector2 		star_3_init_scale = Vector2.zero;
	public float scaleFactor 					= 0.8f;
	private float tween_time					= 0.0f;
	private GameObject sounds 					= null;
	private int sW = 0;
	private int sH = 0;
	
	void Awake() {
		bool firstTime = true;
		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];
		if(sH > 1500 && firstTime) {
			scaleFactor = 2f;
			firstTime = false;
		}
		if(sH > 700 && firstTime) {
			scaleFactor = 0.95f;
		}
		
		
		
		// The final scale follows screen height against an 800-pixel reference: a 1600-pixel-high
		// screen gives 2.0, a 600-pixel one gives 0.75.
		scaleFactor = 1f*sH/800f;				
		if(finishPanel) {
			finishPanel.transform.localScale *= scaleFactor;			
		}
		
		if(miniGame) {
			// Each mini-game session starts with no in-game video counted, so no video bonus shows
			// on its finish popup.
			Settings.inGameVideoIsWatched = false;
		}
		
	}
	
	void Start () 
	{
		// Must run before any finish event, because CheckDoublePrizeStatus reads this to decide
		// whether an ad is ready.
		psdkSetup = GameObject.Find("PSDKSetup");
		
		if(finishPanel) {
			// The panel is kept active and hidden by moving it off screen (Show(false)), so
			// FindUIElements can still find its children by name.
			NGUITools.SetActive(finishPanel, true);
		}
		ShowBlackBg(false);		
		
		FindUIElements();
		
		Show(false);		
	}
	
	/// <summary>
	/// The events are static, so the handlers are removed again in OnDisable; otherwise a destroyed
	/// popup would stay subscribed after a scene load.
	/// </summary>
	void OnEnable() {
		FinishTrigger.OnLevelFinish += HandleLevelFinish;
		if(miniGame) {
			MiniGame.OnLevelFinish += HandleLevelFinish;
		}
		
		BackButtonListener.OnBackPressed += BackToMap;
		PSDKRewardedAds.OnAddFinishVideoBonus += ShowBonus;
		PSDKRewardedAds.UnMuteSound += UnMuteSound;
	}
	
	void OnDisable() {
		FinishTrigger.OnLevelFinish -= HandleLevelFinish;
		if(miniGame) {
			MiniGame.OnLevelFinish -= HandleLevelFinish;
		}
		
		BackButtonListener.OnBackPressed -= BackToMap;
		PSDKRewardedAds.OnAddFinishVideoBonus -= ShowBonus;
		PSDKRewardedAds.UnMuteSound -= UnMuteSound;
	}
	
	/// <summary>
	/// Buttons are found by name each frame, and each handler acts only on the frame a press ends.
	/// </summary>
	void Update() {
		ReplayBtnPressed();
		MapBtnPressed();
		Map2BtnPressed();
		NextBtnPressed();
		DoublePrizeBtnPressed();
	}
	
	/// <summary>
	/// Shows or hides the panel by its anchor offset: 0 puts it in place, 2 moves it two anchor
	/// units away.
	/// </summary>
	private void Show(bool show) {		
		if(finishPanel) {
			finishPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0f, (show ? 0 : 2));
		}
	}	
	
	private void ShowBlackBg(bool show) {
		if(blackBg) {
			NGUITools.SetActive(blackBg, show);
			
			if(show) {
				// Starts from fully transparent and fades to Settings.BLACK_BG_ALPHA over half a
				// second.
				blackBg.GetComponent<UIPanel>().alpha = 0.0f;				
	            
				TweenParms parms = new TweenParms();
				parms.Prop("alpha", Settings.BLACK_BG_ALPHA);
				HOTween.To(blackBg.GetComponent<UIPanel>(), 0.5f, parms);
			}
		}		
	}
	
	/// <summary>
	/// Handler for PSDKRewardedAds.UnMuteSound; restores the volume that DoublePrizeBtnPressed set
	/// to 0 before the video.
	/// </summary>
	private void UnMuteSound() {
		AudioListener.volume = 1;
	}
	
	private void ReplayBtnPressed() {
		VCButtonBase button = VCButtonBase.GetInstance("ReplayB");
		if (button != null && button.PressEndedThisFrame) {
			Debug.LogWarning("ReplayB pressed at > "+Time.time);
			if(!miniGame) {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Retry", Registry.currentLevel.ToString()}}, false);
			}
			
			if(miniGame) {
				MiniGameManager miniGameManager = MiniGameManager.GetInstance();		
				// Counts consecutive mini-game retries in PlayerPrefs, starting at 1 when the key
				// is missing; BackToMap sets it back to 0. Counts above 30 are reported as "30+".
				int count = 1;
				if(PlayerPrefs.HasKey("numOfMiniGameRetryPlays")) {
					count = PlayerPrefs.GetInt("numOfMiniGameRetryPlays") + 1;
				}
				PlayerPrefs.SetInt("numOfMiniGameRetryPlays", count);
				string miniGamePlayCountString = count.ToString();
				if(count > 30) {				
					miniGamePlayCountString = "30+";					
				}							
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Num_of_consecutive_tries", miniGamePlayCountString}}, false);
				
				// Log Retry for each game level
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Retry", miniGameManager.GetLevel().ToString()}}, false);				
				MiniGameManager.GetInstance().GetNextLevel();
			}
			
			// Reloads the current scene for a replay in both modes.
			Application.LoadLevel(Application.loadedLevel);
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
			Show(false);			
		}
	}
	
	private void MapBtnPressed() {
		VCButtonBase button = VCButtonBase.GetInstance("MapB");
		if (button != null && button.PressEndedThisFrame) {
			Debug.LogWarning("MapB pressed at > "+Time.time);
			BackToMap();
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}
	}
	
	private void Map2BtnPressed() {
		VCButtonBase button = VCButtonBase.GetInstance("Map2B");
		if (button != null && button.PressEndedThisFrame) {
			Debug.LogWarning("Map2B pressed at > "+Time.time);
			BackToMap();
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}
	}
	
	/// <summary>
	/// Also bound to the back button, so it returns early unless the level (or the mini-game) has
	/// finished; pressing back during play does nothing here.
	/// </summary>
	private void BackToMap() {
		if(!miniGame &&
			!Registry.levelFinished) {
			return;
		}
		if(miniGame &&
			!BabyGameSettings.gameFinished) {
			return;
		}
		
		if(!miniGame) {
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Back_to_Map", Registry.currentLevel.ToString()}}, false);					
			FlurryStats.GetInstance().EndTimedEvent("Level_"+Registry.currentLevel+"_Duration");
			Settings.exitButtonPressed = true;
			// Levels wrap after 30, so finishing level 30 sets level 1 as next.
			int nextLevel = (Registry.currentLevel < 30) ? Registry.currentLevel+1 : 1;
			Settings.nextLevelNr = nextLevel;
		}
		
		if(miniGame) {
			if(PlayerPrefs.HasKey("numOfMiniGameRetryPlays")) {
				PlayerPrefs.SetInt("numOfMiniGameRetryPlays", 0);
			}
			MiniGameManager miniGameManager = MiniGameManager.GetInstance();	
			FlurryStats.GetInstance().EndTimedEvent("Mini_Game_Duration");
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Back_to_Map", miniGameManager.GetLevel().ToString()}}, false);
			MiniGameManager.GetInstance().GetNextLevel();
		}
				
		// Prefers the scene's own BaseScene.LoadMenu and falls back to loading the "menu" scene by
		// name when Registry has no usable scene.
		if(RegistryHasScene()) {
			Registry.scene.GetComponent<BaseScene>().LoadMenu();
		} else {
			Application.LoadLevel("menu");
		}
		
		Show(false);		
	}
	
	/// <summary>
	/// Acts only when an object named "finish" exists. In both branches it loads the menu, and the
	/// only difference is Settings.nextLevelNr.
	/// </summary>
	private void NextBtnPressed() {		
		VCButtonBase button = VCButtonBase.GetInstance("NextB");
		if(button != null && button.PressEndedThisFrame) {
			Debug.LogWarning("NextB pressed at > "+Time.time);
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Next_Level", Registry.currentLevel.ToString()}}, false);			
			FlurryStats.GetInstance().EndTimedEvent("Level_"+Registry.currentLevel+"_Duration");
			
			GameObject finishButton = GameObject.Find("finish");
			if(finishButton) {
				if(finishButton.GetComponent<FinishTrigger>().loadScene != "map") {
				}
			
				int nextLevel = (Registry.currentLevel < 30) ? Registry.currentLevel+1 : 1;	
			
				// A star count above -1 for the next level (wrapping 30 back to 1) makes it the
				// next level; otherwise nextLevelNr is 0.
				if(LevelManager.GetInstance().GetStars(nextLevel) > -1) {
					Settings.nextLevelNr = nextLevel;
					if(RegistryHasScene()) {
						Registry.scene.GetComponent<BaseScene>().LoadMenu();
					} else {
						Application.LoadLevel("menu");
					}
				} else {
					Settings.nextLevelNr = 0;		
					if(RegistryHasScene()) {
						Registry.scene.GetComponent<BaseScene>().LoadMenu();
					} else {
						Application.LoadLevel("menu");
					}
				}
			}
			
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
			Show(false);
		}
	}	
		
	private void DoublePrizeBtnPressed() {
		VCButtonBase button = VCButtonBase.GetInstance("DoublePrizeB");
		if (button != null && button.PressEndedThisFrame) {
			Debug.LogWarning("DoublePrizeB pressed at > "+Time.time);
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Videos_Watch", new Dictionary<string,string>() {{"Video_Available_Clicks", "Level_"+Registry.currentLevel.ToString()+"_Finish_PopUp"}}, false);
			
			if(OnVideoForStrawberriesShow != null) {
				// Mutes all audio while the rewarded video plays; PSDKRewardedAds raises
				// UnMuteSound to restore it.
				AudioListener.volume = 0;
				OnVideoForStrawberriesShow();
			}
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
			
		}
	}
	
	/// <summary>
	/// Runs once per finish event. CheckDoublePrizeStatus comes first so the stars panel and
	/// double-prize button are set before the popup slides in.
	/// </summary>
	private void HandleLevelFinish(float levelTime) {
		CheckDoublePrizeStatus();
		ShowBlackBg(true);
		
		int earnedCoins 				= 0;
		int stars 						= 0;
		
		if(!miniGame) {
			// A regular level starts at one star for finishing, gains one when score reaches
			// totalScore (collectibles) and one when score2 is positive (diamond), for at most
			// three.
			stars = 1;
			if(Registry.score >= Registry.totalScore) {
				CheckCollectibles(true);
				stars++;
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Strawberry_Star_Check", Registry.currentLevel.ToString()}}, false);							
			} else {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Strawberry_Star_missing", Registry.currentLevel.ToString()}}, false);							
			}
			if(Registry.score2 > 0) {
				CheckDiamond(true);
				stars++;
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Diamond_Star_Check", Registry.currentLevel.ToString()}}, false);							
			} else {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{"Diamond_Star_missing", Registry.currentLevel.ToString()}}, false);							
			}		
		
			LevelManager levelManager		= LevelManager.GetInstance();
			// Read before SetStars below, so it is the best result stored before this run;
			// CountCoins reads the same stored value and also relies on this order.
			int alreadyAchievedStars		= levelManager.GetStars(Registry.currentLevel);
								
			if(alreadyAchievedStars == 0) {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Pass_"+(Registry.currentLevel).ToString(), new Dictionary<string,string>() {{"Pass_Level", Registry.currentLevel.ToString()}}, false);							
			}
			if(alreadyAchievedStars > 0) {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Levels", new Dictionary<string,string>() {{"Refinish_Levels", Registry.currentLevel.ToString()}}, false);							
			}
			if(alreadyAchievedStars < stars && alreadyAchievedStars > 0) {		
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Levels", new Dictionary<string,string>() {{"Improve_Score", Registry.currentLevel.ToString()}}, false);							
			}			
		
			earnedCoins = CountCoins(stars);
			
			
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Economy", new Dictionary<string,string>() {{"Winning_Strawberries", "Finish_Level_"+Registry.currentLevel}}, false);
	
			if(Settings.inGameVideoIsWatched) {				
				int currentLevelNr = Registry.currentLevel;				
				// The bonus percentage comes from game data per level and defaults to 20. With 60
				// earned coins and 20, the bonus is round(60 × 0.2) = 12, for 72 in total.
				float percentage = float.Parse(Settings.getGameData("videoBonusPercentageForLevel_"+currentLevelNr, "20"));
						
				bonusCoins = Mathf.RoundToInt(earnedCoins*(percentage/100));			
				
				earnedCoins += bonusCoins;
				
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Economy", new Dictionary<string, string>() {{"Winning_Strawberries", "Level_"+Registry.currentLevel.ToString()+"_Banner_Video"}}, false);
			}
							
			// Add earned coins							
			if(Settings.mapStarted) {
				// Coins are credited only when Settings.mapStarted is set; the popup shows them
				// either way.
				CoinManager.GetInstance().AddCoins(earnedCoins);
			}
					
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Finish_Pop_Up", new Dictionary<string,string>() {{stars+"_Star", Registry.currentLevel.ToString()}}, false);
			LevelManager.GetInstance().SetStars(Registry.currentLevel, stars);						
		} else {
			// Mini-game stars follow accuracy: above 0 earns one, at least half of starsPercentage
			// earns two, at least starsPercentage earns three. With starsPercentage 80 and
			// accuracy 50, that is 2 stars.
			if(BabyGameSettings.accuracyPercentage > 0) {
				stars++;
			}
			if(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage/2) {
				stars++;
			}
			if(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage) {
				stars++;
			}
			
			MiniGameManager miniGameManager = MiniGameManager.GetInstance();			
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{stars+"_Star", miniGameManager.GetLevel().ToString()}}, false);
			int miniGamePlayCount = 1;
			// Total mini-game finishes are kept in PlayerPrefs and reported as "50+" once above
			// 50.
			if(!PlayerPrefs.HasKey("numOfMiniGamePlays")) {
				PlayerPrefs.SetInt("numOfMiniGamePlays", miniGamePlayCount);
			} else {
				miniGamePlayCount = PlayerPrefs.GetInt("numOfMiniGamePlays") + 1;
				PlayerPrefs.SetInt("numOfMiniGamePlays", miniGamePlayCount);
			}			
			
			int miniGameLevelPassed = miniGameManager.GetLevel();			
			if(!PlayerPrefs.HasKey("miniGameLevelPassed")) {
				PlayerPrefs.SetInt("miniGameLevelPassed", miniGameLevelPassed);
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Pass_Levels", miniGameLevelPassed.ToString()}}, false);
			} else if(PlayerPrefs.GetInt("miniGameLevelPassed") < miniGameManager.GetLevelCount()) {
				PlayerPrefs.SetInt("miniGameLevelPassed", miniGameLevelPassed);
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Pass_Levels", miniGameLevelPassed.ToString()}}, false);
			}
			
			string miniGamePlayCountString = miniGamePlayCount.ToString();
			if(miniGamePlayCount > 50) {				
				miniGamePlayCountString = "50+";						
			}
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Mini_Game", new Dictionary<string,string>() {{"Num_of_plays_per_session", miniGamePlayCountString}}, false);
				
			
			
			earnedCoins = CountCoins(stars);						
			
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Economy", new Dictionary<string,string>() {{"Winning_Strawberries", "Mini_Game"}}, false);
			
			if(Settings.mapStarted) {
				CoinManager.GetInstance().AddCoins(earnedCoins);
			}
			
		}
				
		// Refreshes gem_is_collected from score2 and the test switch before the reveal chain reads
		// it.
		CheckStars();
						
		// The panel starts one anchor unit away and slides to 0; the completion tag "PopupShow"
		// starts the star reveal chain in TweenComplete.
		finishPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0f, 1f);
		TweenParms parms = new TweenParms();
		parms.Prop("relativeOffset", new Vector2(0f, 0f));
		parms.OnComplete(TweenComplete, new object[]{"PopupShow"});
		HOTween.To(finishPanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, parms);
		PlayPopupAudio();
		// On level 30 only, a rating prompt appears four seconds after the popup.
		if(Registry.currentLevel == 30) {
			Invoke("ShowRateDialog", 4f);
		}
	}
	
	/// <summary>
	/// Returns the coins to credit and seeds the label tally. The label starts at the raw score (or
	/// the mini-game score), and TweenComplete adds one star's coins as each star lands, so the
	/// label ends at the returned total.
	/// </summary>
	private int CountCoins(int stars) {
		int earnedCoins 				= 0;
		if(!miniGame) {
			int alreadyAchievedStars		= LevelManager.GetInstance().GetStars(Registry.currentLevel);
			if(alreadyAchievedStars < 0) {
				alreadyAchievedStars = 0;
			}
			if(alreadyAchievedStars < stars) {
				earnedCoins = (stars - alreadyAchievedStars)*Settings.LEVEL_STAR_COINS;
			}
		
			// Credit is every star's coins plus the score, even on a replay. With 2 stars, a star
			// value of 10 and a score of 25 this returns 45, while the label starts at 25.
			earnedCoins = stars*Settings.LEVEL_STAR_COINS + Registry.score;
			
			if(earnedCoins > 0) {
				if(coinsEarned) {
					NGUITools.SetActive(coinsEarned, true);
				}
				if(coinsLabel) {				
					this.earnedCoins = Registry.score;
					coinsLabel.GetComponent<UILabel>().text = "+"+this.earnedCoins;
				}
			}				
		} else {
			int miniGameScore = BabyGameSettings.score;
			// Mini-game credit is the stars' coins only; the mini-game score appears on the label
			// but is not part of the return value.
			earnedCoins = stars*Settings.MINIGAME_STAR_COINS;
			
			int totalEarnedCoins = miniGameScore + earnedCoins;
			if(totalEarnedCoins > 0) {
				if(coinsEarned) {
					NGUITools.SetActive(coinsEarned, true);
				}
				if(coinsLabel) {				
					this.earnedCoins = miniGameScore;
					coinsLabel.GetComponent<UILabel>().text = "+"+this.earnedCoins;
				}
			}
		}
		return earnedCoins;
	}
	
	/// <summary>
	/// Logs the state tag passed as the first tween parameter; neither case acts.
	/// </summary>
	private void TweenStart(TweenEvent e) {
		if(e.parms != null) {
						
			string currentState = e.parms[0].ToString();
			
			Debug.LogWarning(""+currentState+": Started at "+Time.time+" s.");
			
			switch(currentState) {
			case "PopupShow":
				break;
			case "Other":
				break;
			}
		}
	}
	
	/// <summary>
	/// Driven by the OnComplete tags set in the show methods: "PopupShow" reveals star 1, and
	/// "FirstStarShow" and "SecondStarShow" reveal the next star when earned. A regular level with
	/// a missing star, or after "ThirdStarShow", goes on to StartBonusArrow; in mini-game mode a
	/// missing star just ends the chain.
	/// </summary>
	private void TweenComplete(TweenEvent e) {
		if(e.parms != null) {
			string currentState = e.parms[0].ToString();
			
			Debug.LogWarning(""+currentState+": Complete at "+Time.time+" s.");
			
			switch(currentState) {
			case "PopupShow":				
				if(miniGame) {
					if(BabyGameSettings.accuracyPercentage > 0) {
						ShowFirstStar();
						earnedCoins += Settings.MINIGAME_STAR_COINS;
						// CoinFX runs 0.4 s into the star's 0.75 s tween, so the label updates
						// while the star is still landing.
						Invoke("CoinFX", 0.4f);
					}
				} else {
					ShowFirstStar();
					earnedCoins += Settings.LEVEL_STAR_COINS;
					Invoke("CoinFX", 0.4f);
				}
				
				break;
			case "FirstStarShow":
				if(miniGame) {
					if(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage/2) {
						ShowSecondStar();
						earnedCoins += Settings.MINIGAME_STAR_COINS;
						Invoke("CoinFX", 0.4f);
					}
				} else {
					// On a regular level the second star needs either collectible; the third below
					// needs both.
					if(items_are_collected || gem_is_collected) {
						ShowSecondStar();
						earnedCoins += Settings.LEVEL_STAR_COINS;
						Invoke("CoinFX", 0.4f);
					} else {
						StartBonusArrow();
					}
				}
				break;
			case "SecondStarShow":
				if(miniGame) {
					if(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage) {
						ShowThirdStar();
						earnedCoins += Settings.MINIGAME_STAR_COINS;
						Invoke("CoinFX", 0.4f);
					}
				} else {
					if(items_are_collected && gem_is_collected) {
						ShowThirdStar();
						earnedCoins += Settings.LEVEL_STAR_COINS;
						Invoke("CoinFX", 0.4f);
					} else {
						StartBonusArrow();
					}
				}
				break;
			case "ThirdStarShow":
				StartBonusArrow();
				break;
			}
		}
	}
	
	/// <summary>
	/// Acts only when Settings.inGameVideoIsWatched is set. If bonusCoins is still 0, it is worked
	/// out here from the current label tally with the same per-level percentage (default 20) and
	/// credited. A tally of 50 gives a bonus of 10.
	/// </summary>
	private void StartBonusArrow() {
		if(Settings.inGameVideoIsWatched) {
			Invoke("ShowBonusArrow", 0.4f);
			
			if(bonusCoins == 0) {
				int currentLevelNr = Registry.currentLevel;				
				float percentage = float.Parse(Settings.getGameData("videoBonusPercentageForLevel_"+currentLevelNr, "20"));
						
				bonusCoins = Mathf.RoundToInt(earnedCoins*(percentage/100));						
	
				if(Settings.mapStarted) {
					CoinManager.GetInstance().AddCoins(bonusCoins);				
				}
			}
			
			// The bonus is added to the label tally in both cases; CoinFX shows it 0.8 s later,
			// after the arrow starts.
			earnedCoins += bonusCoins;
			
			Invoke("CoinFX", 0.8f);						
		}
	}
		
	private void EnableStarObj(GameObject star) {
		// Enlarges the star before it becomes visible, so the reveal tween shrinks it with a
		// bounce back to its recorded scale.
		star.transform.localScale = new Vector3(34.6f, 34.6f, 1f);
		NGUITools.SetActive(star, true);
	}
	
	private void ShowFirstStar() {
		EnableStarObj(stars[0]);
		TweenParms parms = new TweenParms();
		parms.Ease(EaseType.EaseOutBounce);
		parms.Prop("localScale", new Vector3(star_1_init_scale.x, star_1_init_scale.y, 1f));
		Debug.LogWarning("["+star_1_init_scale.x+","+star_1_init_scale.y+"]");
		parms.Prop("localPosition", starsFinalPos[0]);
		parms.OnComplete(TweenComplete, new object[]{"FirstStarShow"});
		HOTween.To(stars[0].transform, STAR_SHOW_DURATION, parms);
		if(flagIcon) {
			TweenParms parms2 = new TweenParms();
			parms2.Prop("alpha", 1);
			HOTween.To(flagIcon.GetComponent<UISprite>(), STAR_SHOW_DURATION, parms2);
		}
		PlayStar1Audio();
	}
	
	/// <summary>
	/// The second star is the diamond star when the gem was collected (always in mini-game mode),
	/// otherwise the collectibles star; with neither it returns without a tween, which ends the
	/// chain.
	/// </summary>
	private void ShowSecondStar() {
		GameObject star = null;
		
		if(gem_is_collected || miniGame) {
			star = stars[1];
		} else if(items_are_collected) {
			star = stars[2];
		}
		
		if(!star) {
			return;
		}
		
		EnableStarObj(star);
		TweenParms parms = new TweenParms();
		parms.Ease(EaseType.EaseOutBounce);
		parms.Prop("localScale", new Vector3(star_2_init_scale.x, star_2_init_scale.y, 1f));
		if(!miniGame) {
			parms.Prop("localPosition", (gem_is_collected) ? starsFinalPos[1] : starsFinalPos[2]);
			if(!gem_is_collected) {
				// When the collectibles star fills the second slot it keeps its own recorded
				// scale, not the diamond star's.
				parms.Prop("localScale", new Vector3(star_3_init_scale.x, star_3_init_scale.y, 1f));
			}
		} else {
			parms.Prop("localPosition", starsFinalPos[1]);
		}
		
		parms.OnComplete(TweenComplete, new object[]{"SecondStarShow"});		
		HOTween.To(star.transform, STAR_SHOW_DURATION, parms);
		// The icon follows the same choice: the diamond icon when the gem was collected, otherwise
		// the strawberry icon.
		GameObject icon = (gem_is_collected) ? diamondIcon : strawberryIcon;
		if(icon) {
			TweenParms parms2 = new TweenParms();
			parms2.Prop("alpha", 1);
			HOTween.To(icon.GetComponent<UISprite>(), STAR_SHOW_DURATION, parms2);
		}
		PlayStar2Audio();
	}
	
	/// <summary>
	/// Reached on a regular level only when both collectibles were found, so the diamond star is
	/// already shown and this always uses the collectibles star.
	/// </summary>
	private void ShowThirdStar() {
		GameObject star = stars[2];
		
		if(!star) {
			return;
		}
		
		EnableStarObj(star);
		TweenParms parms = new TweenParms();
		parms.Ease(EaseType.EaseOutBounce);
		parms.Prop("localScale", new Vector3(star_3_init_scale.x, star_3_init_scale.y, 1f));
		parms.Prop("localPosition", starsFinalPos[2]);
		parms.OnComplete(TweenComplete, new object[]{"ThirdStarShow"});		
		HOTween.To(star.transform, STAR_SHOW_DURATION, parms);
		if(strawberryIcon) {
			TweenParms parms2 = new TweenParms();
			parms2.Prop("alpha", 1);
			HOTween.To(strawberryIcon.GetComponent<UISprite>(), STAR_SHOW_DURATION, parms2);
		}
		PlayStar3Audio();
	}
		
	private void ShowBonusArrow() {
		if(videoBonusIcon) {
			videoBonusIcon.GetComponent<UISprite>().alpha = 1;			
			TweenParms parms = new TweenParms();
			parms.Ease(EaseType.EaseOutCubic);
			// Tweens to a fixed size; FindUIElements and CheckDoublePrizeStatus enlarge the icon
			// threefold first, so it shrinks into place as it appears.
			parms.Prop("localScale", new Vector3(102f, 64f, 1f));
			HOTween.To(videoBonusIcon.transform, STAR_SHOW_DURATION, parms);					
		}
		Invoke("PlayBonusAudio", 0.2f);		
	}
	
	private void ShowRateDialog() {
		Debug.LogWarning("Rate!!!");
		Debug.LogWarning("Rating url: "+UniRate.Instance.RatingAndroidURL);
		UniRate.Instance.ShowPrompt();
	}
	
	/// <summary>
	/// Called once from Start. It looks up the popup's children by name, resets labels and icons to
	/// hidden, and captures star scales and positions before DisableStars hides them.
	/// </summary>
	private void FindUIElements () {
		if(!finishPanel) {
			finishPanel = GameObject.Find("Finish (C)");
			if(finishPanel) {
				finishPanel.transform.localScale *= scaleFactor;			
			}
		}
		
		CheckCollectibles(false);
		CheckDiamond(false);
			
		coinsEarned 		= GameObject.Find("CoinsEarned");
		coinsLabel	 		= GameObject.Find("coins-lbl");
		earnedBlink			= GameObject.Find("earned-blink");
		if(earnedBlink) {
			earnedBlink.GetComponent<UISprite>().alpha = 0;
		}
		if(coinsEarned && coinsLabel) {
			coinsLabel.GetComponent<UILabel>().text = "0";
		}
		
		GameObject levelNrLabel = GameObject.Find("Title/finish-lvl-lbl");
		if(levelNrLabel) {
			levelNrLabel.GetComponent<UILabel>().text = Registry.currentLevel.ToString();
		}
		starsPanel 				= GameObject.Find("Stars");
		stars[0] 	= GameObject.Find("flag-star");		
		stars[1] 	= GameObject.Find("diamond-star");
		stars[2] 	= GameObject.Find("collectibles-star");
		
		if(stars[0]) {
			star_1_init_scale = new Vector2(stars[0].transform.localScale.x, stars[0].transform.localScale.y);
		}
		Debug.LogWarning("["+star_1_init_scale.x+","+star_1_init_scale.y+"]");
		// Star scales must be read here, before DisableStars deactivates the stars.
		if(stars[1]) {
			star_2_init_scale = new Vector2(stars[1].transform.localScale.x, stars[1].transform.localScale.y);
		}
		if(stars[2]) {
			star_3_init_scale = new Vector2(stars[2].transform.localScale.x, stars[2].transform.localScale.y);
		}
		
		DisableStars();
		
		flagIcon 		= GameObject.Find("flag-icon");
		if(flagIcon) {
			flagIcon.GetComponent<UISprite>().alpha = 0;
		}
		diamondIcon		= GameObject.Find("diamond-icon");
		if(diamondIcon) {
			diamondIcon.GetComponent<UISprite>().alpha = 0;
		}
		strawberryIcon	= GameObject.Find("strawberry-icon");
		if(strawberryIcon) {
			strawberryIcon.GetComponent<UISprite>().alpha = 0;
		}		
		videoBonusIcon = GameObject.Find("video-bonus-finish");		
		if(videoBonusIcon) {
			videoBonusIcon.transform.localScale *= 3f;
			videoBonusIcon.GetComponent<UISprite>().alpha = 0;
		}		
		
		doublePrizeButton = GameObject.Find("DoublePrizeB");
		doublePrizeCollected = GameObject.Find("DoublePrizeCollected");
		if(doublePrizeCollected) {
			NGUITools.SetActive(doublePrizeCollected, false);
		}
		
		sounds = GameObject.Find("Sounds");
	}
	
	/// <summary>
	/// The test switch forces the flag on; otherwise the given value is stored. Start passes false
	/// to reset, and HandleLevelFinish passes true.
	/// </summary>
	private void CheckCollectibles(bool collected) {		
		if(test.itemsCollected) {
			collected = true;
		}
		items_are_collected = collected;
	}
	
	private void CheckDiamond(bool collected) {
		if(test.gemCollected) {
			collected = true;
		}
		gem_is_collected = collected;
	}
		
	/// <summary>
	/// Records each star's layout position as its tween target, then hides every star.
	/// </summary>
	private void DisableStars() {
		for(int i = 0; i < stars.Length; i++) {
			if(stars[i]) {
				starsFinalPos[i] = stars[i].transform.localPosition;
			}
		}
		foreach(GameObject star in stars) {
			if(star) {
				NGUITools.SetActive(star, false);
			}
		}
	}

	private void CheckStars() {
		if(Registry.score2 > 0 || test.gemCollected) {
			gem_is_collected = true;
		}
	}
		
	/// <summary>
	/// Shows the current tally and blinks the label; it is scheduled with Invoke after each star
	/// and after the bonus.
	/// </summary>
	private void CoinFX() {
		if(coinsLabel) {
			coinsLabel.GetComponent<UILabel>().text = "+"+earnedCoins;
		}
		BlinkOnCons();
	}
	
	/// <summary>
	/// Flashes the blink sprite from 0.9 to clear and fades the label back in from 0.1 to full,
	/// each over half a second.
	/// </summary>
	private void BlinkOnCons() {	
		if(earnedBlink) {
			UISprite sprite = earnedBlink.GetComponent<UISprite>();
			sprite.alpha = 0.9f;
			
			TweenParms blinkParms = new TweenParms();
			blinkParms.Prop("alpha", 0f);
			HOTween.To(sprite, 0.5f, blinkParms);
		}
		
		if(coinsLabel) {
			UILabel label = coinsLabel.GetComponent<UILabel>();
			label.alpha = 0.1f;
			
			TweenParms blinkParms = new TweenParms();
			blinkParms.Prop("alpha", 1f);
			HOTween.To(label, 0.5f, blinkParms);			
		}
	}
	
	/// <summary>
	/// With a video already watched, it swaps the double-prize button for the collected marker.
	/// Otherwise it hides the button and moves the stars panel to y -46 when no ad is ready, the
	/// device is offline or the level's bonus percentage is 0 or less (default "0"); when the
	/// button stays, it logs an impression.
	/// </summary>
	private void CheckDoublePrizeStatus() {		
				
		if(videoBonusIcon) {
			videoBonusIcon.transform.localScale *= 3f;
			videoBonusIcon.GetComponent<UISprite>().alpha = 0;
		}
		
		if(Settings.inGameVideoIsWatched) {
			if(doublePrizeButton) {
				NGUITools.SetActive(doublePrizeButton, false);
			}
			if(doublePrizeCollected) {
				NGUITools.SetActive(doublePrizeCollected, true);
			}		
		} else {
			int currentLevelNr = Registry.currentLevel;
			int percentage = int.Parse(Settings.getGameData("videoBonusPercentageForLevel_"+currentLevelNr, "0"));
			
			bool adIsReady = false;
			if(psdkSetup != null && psdkSetup.GetComponent<PSDKRewardedAds>()) {
				adIsReady = psdkSetup.GetComponent<PSDKRewardedAds>().IsAdReady();
			}
			
			if(!adIsReady || !Settings.connectedToInternet || percentage <= 0) {
				if(starsPanel) {
					starsPanel.transform.SetLocalPositionY(-46);
				}
				if(doublePrizeButton) {
					NGUITools.SetActive(doublePrizeButton, false);
				}
			} else {
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Videos_Impressions", new Dictionary<string,string>() {{"Videos_Impressions", "Level_"+Registry.currentLevel.ToString()+"_Finish_PopUp"}}, false);
			}
		}		
	}
	
	/// <summary>
	/// Handler for PSDKRewardedAds.OnAddFinishVideoBonus. It swaps the button for the collected
	/// marker and, through StartBonusArrow, credits and shows the bonus when
	/// Settings.inGameVideoIsWatched is set.
	/// </summary>
	private void ShowBonus() {
		Debug.LogWarning("Rewarding for video");
		if(doublePrizeButton) {
			NGUITools.SetActive(doublePrizeButton, false);
		}
		if(doublePrizeCollected) {
			Debug.LogWarning("Rewarding for video: double prize collected");
			NGUITools.SetActive(doublePrizeCollected, true);
		}
		
		StartBonusArrow();
	}
	
	/// <summary>
	/// Clips play at the player's position, so Registry.player must exist when the popup opens; the
	/// star and bonus clips below play at 0.75 volume.
	/// </summary>
	public void PlayPopupAudio() {
		if(popupAudio) {
			AudioSource.PlayClipAtPoint(popupAudio, Registry.player.transform.position);
		}
	}
	
	public void PlayStar1Audio() {
		if(star1Audio) {
			AudioSource.PlayClipAtPoint(star1Audio, Registry.player.transform.position, 0.75f);		
		}
	}
	
	public void PlayStar2Audio() {
		if(star2Audio) {
			AudioSource.PlayClipAtPoint(star2Audio, Registry.player.transform.position, 0.75f);		
		}
	}
	
	public void PlayStar3Audio() {
		if(star3Audio) {
			AudioSource.PlayClipAtPoint(star3Audio, Registry.player.transform.position, 0.75f);		
		}
	}
	
	public void PlayBonusAudio() {
		if(bonusAudio) {
			AudioSource.PlayClipAtPoint(bonusAudio, Registry.player.transform.position, 0.75f);
		}
	}
	
	/// <summary>
	/// True only when Registry.scene is set and carries a BaseScene component, which lets callers
	/// use its LoadMenu.
	/// </summary>
	private bool RegistryHasScene() {
		if(Registry.scene) {
			if(Registry.scene.GetComponent<BaseScene>()) {
				Debug.Log("<"+Registry.scene.name+">");
				return true;
			}
			return false;
		}
		return false;
	}
}
