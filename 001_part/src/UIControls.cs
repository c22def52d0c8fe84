/*
 * Drives the in-level HUD and pause menu. Start picks button scales and positions from the screen
 * resolution. Update then polls named virtual buttons each frame to pause, resume, open settings,
 * exit to the menu and edit mini-game options. The hide flag is the shared pause state: Hide
 * rereads it every frame to toggle the on-screen controls, while ShowOptions and ShowSettings
 * mirror the pause into Registry.pausePopup and raise the static pause events. Score, collectible
 * progress, balloon position and the level countdown are recomputed every frame from static
 * Registry, Settings and BabyGameSettings values rather than cached. Collectible pickups arrive
 * through static Coin and ProjectileHandler2 events subscribed in OnEnable, and each one triggers
 * a short HOTween flash.
 */
using UnityEngine;
using System;
using Holoville.HOTween;


public class UIControls : MonoBehaviour {

	/// <summary>
	/// True while the pause menu is open. Hide reads it every frame to remove the controls, and the
	/// level countdown does not advance while it is set.
	/// </summary>
	public bool hide;
	public GameObject leftB;
	public GameObject rightB;
	public GameObject useB;
	public GameObject fireB;
	public GameObject jumpB;
	public GameObject pauseB;
	public GameObject clockPanel;
	public GameObject timeLabel;
	public GameObject scorePanel;
	public GameObject scoreLabel;
	public GameObject videoPanel;

	public bool disableUseButton = false;
	public bool disableFireButton = false;

	/// <summary>
	/// showOptions and showSettings hold the last values passed to ShowOptions and ShowSettings;
	/// Start applies whatever the Inspector set.
	/// </summary>
	public bool showOptions;
	public GameObject optionsPanel;

	public bool showSettings;
	public GameObject settingsPanel;
	public GameObject audioOff;
	public GameObject controlsOff;
	public GameObject qualityOn;

	public GameObject loadingLabel;

	/// <summary>
	/// Chooses which of useB and fireB is shown. Hide activates useB only when this is true and
	/// fireB only when it is false, and Start gives both the same position, so they take turns in
	/// one slot.
	/// </summary>
	public bool useButtonIsActive;

	public GameObject blackFader;

	/// <summary>
	/// Cleared by GetInitialTime for the levels that keep no time; the level countdown advances
	/// only while it is true and the intro is not playing.
	/// </summary>
	[HideInInspector]
	public bool countTime = true;
	/// <summary>
	/// startTime is taken from Time.time in Start, and timeElapsed is measured against it.
	/// </summary>
	private float startTime;
	private float timeElapsed;
	
	// How often the FPSCounter stats are updated. This period (seconds) has to be over 0.
	[HideInInspector]
	public float updateInterval = 0.5f;
	/// <summary>
	/// FPS sampling state: accum sums per-frame rates and frames counts them until the interval
	/// countdown timeleft, not the level timer timeLeft, reaches zero.
	/// </summary>
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	private float fps;
	private string fps_string = "FPS: 0";
	
	/// <summary>
	/// Detail levels for formatTime: HOURS adds an hours part, MINUTES adds minutes and zero-padded
	/// seconds, and SECONDS gives the bare seconds.
	/// </summary>
	private const uint HOURS = 2; 
	private const uint MINUTES = 1;
	private const uint SECONDS = 0; 
	
	/// <summary>
	/// Values of Registry.sceneIndex that GetInitialTime maps to per-scene time limits; index 3 has
	/// no entry.
	/// </summary>
	private const int MIESTAS_INDEX = 0;
	private const int SACHTA_INDEX = 1;
	private const int MISKAS_INDEX = 2;
	private const int FABRIKAS_INDEX = 4;
	private const int FABRIKAS_2_INDEX = 5;
	private const int PELKE_INDEX = 6;
	private const int OLA_INDEX = 7;
	private const int NAMAS_INDEX = 8;
	private const int SAPNAS_INDEX = 9;
	private const int HROTORG_INDEX = 10;
	
	/// <summary>
	/// Level countdown in seconds. Start sets it from INITIAL_TIME, which stays at 30 when the
	/// scene index has no case in GetInitialTime.
	/// </summary>
	private float timeLeft = 1.0f;
	private float INITIAL_TIME = 30.0f;

	// Icons
	public GameObject[] typeLabel = new GameObject[4];
	public GameObject[] speedLabel = new GameObject[4];
	public GameObject[] sizeLabel = new GameObject[4];

	/// <summary>
	/// Rating stars for the mini-game result, lit by FillBabySettings by comparing the accuracy
	/// against BabyGameSettings.starsPercentage.
	/// </summary>
	public GameObject[] stars = new GameObject[3];

	/// <summary>
	/// Scale applied to iconsBalloon. Start always ends by recomputing it from the screen height
	/// and copying it to Settings.balloonScale.
	/// </summary>
	public float balloonScale = 0.5f;

	// Popup
	private float zR;
	private float zRot;
	
	private const int INTRO_INDEX = 20;
	
	/// <summary>
	/// Static events, so subscribers hear every instance. OnExitToMenu receives Registry.levelTime
	/// when the Menu button is pressed.
	/// </summary>
	public static event Action<float> OnExitToMenu;
	public static event Action<string> OnPurchaseStarted;

	public static event Action OnShowPause;
	public static event Action OnHidePause;

	// Settings
	private const int MEDIUM_QUALITY = 0;
	private const int LOW_QUALITY = 1;
	private const int HIGH_QUALITY = 2;

	/// <summary>
	/// X positions of the qualityOn marker for the low, medium and high buttons, 200 units apart.
	/// </summary>
	private const float LOW_QUALITY_POS_X = -262f;
	private const float MEDIUM_QUALITY_POS_X = -62;
	private const float HIGH_QUALITY_POS_X = 138f;

	/// <summary>
	/// Quality picked in the settings panel. It is pushed to Registry and QualitySettings only when
	/// the Back button is pressed.
	/// </summary>
	private int currentQuality;
	private int lastQualitySettings;

	private float percent;

	/// <summary>
	/// fade_out_started blocks further Escape handling once an exit to the menu has begun.
	/// back_pressed carries one Escape press into the button checks later in the same Update.
	/// </summary>
	private bool fade_out_started;
	private bool back_pressed;

	public GameObject iconsBalloon;
	private GameObject balloon;
	/// <summary>
	/// Positions of Balloon and Icons recorded in FindUIElements, so UpdateStuff can place them at
	/// these values plus Settings.balloonDeltaPos each frame.
	/// </summary>
	private Vector2 balloonInitPos;
	private GameObject icons;
	private Vector2 iconsInitPos;

	public GameObject checkPointArrow;

	/// <summary>
	/// X of fireB and useB after the resolution layout, used to bring them back when on-screen
	/// controls are switched on again.
	/// </summary>
	private float fireBPosX;
	private float useBPosX;

	public bool miniGame;

	public GameObject BGSettings;

	public GameObject platformsLabel;
	public GameObject orangesLabel;
	public GameObject percentageLabel;
	public GameObject accuracyLabel;
	
	public string separator0 = "Options";
	public string separator1 = "Settings";

	// NEW STUFF
	public bool _____NewStuff_____;

	public GameObject greenBar;
	private float greenBar_w;

	public GameObject collectiblesCheck;
	/// <summary>
	/// Latch flags so each check animation and its sound play only once per level.
	/// </summary>
	private bool collectiblesCollected;

	public GameObject diamondCheck;
	private bool diamondCollected;

	public GameObject orangesProgress;

	public GameObject orangesCountLabel;

	private GameObject collectPanelWhite;
	private GameObject gemWhite;

	private GameObject sounds;

	/// <summary>
	/// Screen size, read once in Start to choose the HUD layout.
	/// </summary>
	private int sW, sH;
	
	void Awake()
	{
		// Keeps the device screen from dimming during play.
		iPhoneSettings.screenCanDarken = false;

		// Per-level scores are reset here so the HUD starts from zero before Start or any pickup
		// event runs.
		Registry.score = 0;
		Registry.score2 = 0;
		Registry.levelFinished = false;

		// Level scenes start with a "level" prefix followed by a two-digit number, so "level07"
		// sets currentLevel to 7; other scenes keep the previous value.
		if( Application.loadedLevelName.Substring(0, 5) == "level" ){
			Registry.currentLevel = int.Parse( Application.loadedLevelName.Substring(5, 2) );
		}
		// Clears the mini-game's per-run results while leaving its configured options untouched.
		ResetBabyGameSettings();

		// The helper components are added only when absent, so reloading a scene never stacks
		// duplicates.
		if( !gameObject.GetComponent<GestureTest>() ){
			gameObject.AddComponent<GestureTest>();
		}

		if( !gameObject.GetComponent<AutomateLevelPrefs>() ){
			gameObject.AddComponent<AutomateLevelPrefs>();
		}
	
	}

	// Use this for initialization
	void Start () {

		// Runs first so the progress widgets are found and reset, and fireB is configured, before
		// any layout or Hide call touches them.
		FindUIElements();

		if( blackFader ){
			NGUITools.SetActive(blackFader, true);
		}
		
		// These public references are replaced by scene lookups, so Inspector values are ignored;
		// either may be null when the scene lacks the object.
		iconsBalloon = GameObject.Find("IconsBalloon");
		checkPointArrow = GameObject.Find("CheckPointArrow");
		
		// restOfTheCodeShouldRun lets a specific size branch stop the later, more general branches
		// from overriding its layout.
		bool restOfTheCodeShouldRun = true;

		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];
		
		Debug.LogWarning( "[ " + sW + "x" + sH + " ]" );

		// Large layout for heights above 1500. This branch clears the flag, so the height-over-700
		// branch below leaves its layout alone.
		if( sH > 1500 && restOfTheCodeShouldRun ){
			if( leftB ){
				leftB.transform.localScale = new Vector3(1, 1, 1);
				leftB.transform.localPosition = new Vector3(165, 150, 0);
			}

			if( rightB ){
				rightB.transform.localScale = new Vector3(1, 1, 1);
				rightB.transform.localPosition = new Vector3(440, 150, 0);
			}

			if( jumpB ){
				jumpB.transform.localScale = new Vector3(1, 1, 1);
				jumpB.transform.localPosition = new Vector3(-165, 172, 0);
			}

			if( fireB ){
				fireB.transform.localScale = new Vector3(1, 1, 1);
				fireB.transform.localPosition = new Vector3(-415, 150, 0);
			}

			if( useB ){
				useB.transform.localScale = new Vector3(1, 1, 1);
				useB.transform.localPosition = new Vector3(-415, 150, 0);
			}

			if( pauseB ){
				pauseB.transform.localScale = new Vector3(1, 1, 1);
				pauseB.transform.localPosition = new Vector3(112.5f, -112.5f, 0);
			}

			if( clockPanel ){
				clockPanel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
				clockPanel.transform.localPosition = new Vector3(-207.3f, -112.5f, 0);
			}
			
			if( scorePanel ){
				scorePanel.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				scorePanel.transform.localPosition = new Vector3(-561.5f, -112.5f, 0);
			}

			if( optionsPanel ){
				optionsPanel.transform.localScale = new Vector3(1.95f, 1.95f, 1);
			}
			
			if( settingsPanel ){
				settingsPanel.transform.localScale = new Vector3(2f, 2f, 1);
			}
			
			if( loadingLabel ){
				loadingLabel.transform.localScale = new Vector3(120f, 120f, 1);
			}

			// Set here but overwritten by the height-based scale near the end of Start.
			balloonScale = 1.25f;

			if( checkPointArrow ){
				checkPointArrow.transform.localScale = new Vector3(1f, 1f, 1);
			}

			restOfTheCodeShouldRun = false;
		}

		// At 2048x1536 the branch above has already set the panels, loading label and arrow. This
		// one rescales the buttons by 1.2, so rightB moves to (528, 180), and the pause button
		// takes 1.5 times its large-layout scale and offset.
		if( sW == 2048 && sH == 1536 ){
			float scl = 1.2f;

			if( leftB ){
				leftB.transform.localScale = new Vector3(1, 1, 1) * scl;
				leftB.transform.localPosition = new Vector3(165, 150, 0) * scl;
			}
			
			if( rightB ){
				rightB.transform.localScale = new Vector3(1, 1, 1) * scl;
				rightB.transform.localPosition = new Vector3(440, 150, 0) * scl;
			}
			
			if( jumpB ){
				jumpB.transform.localScale = new Vector3(1, 1, 1) * scl;
				jumpB.transform.localPosition = new Vector3(-165, 172, 0) * scl;
			}
			
			if( fireB ){
				fireB.transform.localScale = new Vector3(1, 1, 1) * scl;
				fireB.transform.localPosition = new Vector3(-415, 150, 0) * scl;
			}
			
			if( useB ){
				useB.transform.localScale = new Vector3(1, 1, 1) * scl;
				useB.transform.localPosition = new Vector3(-415, 150, 0) * scl;
			}
			
			if( pauseB ){
				pauseB.transform.localScale = new Vector3(1.5f, 1.5f, 1);
				pauseB.transform.localPosition = new Vector3(168.75f, -168.75f, 0);
			}

			if( clockPanel ){
				clockPanel.transform.localScale = new Vector3(1.05f, 1.05f, 1);
				clockPanel.transform.localPosition = new Vector3(-300.95f, -168.75f, 0);
			}
			
			if( scorePanel ){
				scorePanel.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				scorePanel.transform.localPosition = new Vector3(-832.25f, -168.75f, 0);
			}

			restOfTheCodeShouldRun = false;
		}

		// Any 1080-high screen takes this branch whatever the flag says, then clears the flag. It
		// scales the 2048x1536 values by 0.8, so jumpB lands at (-132, 137.6).
		if( sH == 1080 ){
			float scl = 0.8f;
			
			if( leftB ){
				leftB.transform.localScale = new Vector3(1, 1, 1) * scl;
				leftB.transform.localPosition = new Vector3(165, 150, 0) * scl;
			}
			
			if( rightB ){
				rightB.transform.localScale = new Vector3(1, 1, 1) * scl;
				rightB.transform.localPosition = new Vector3(440, 150, 0) * scl;
			}
			
			if( jumpB ){
				jumpB.transform.localScale = new Vector3(1, 1, 1) * scl;
				jumpB.transform.localPosition = new Vector3(-165, 172, 0) * scl;
			}
			
			if( fireB ){
				fireB.transform.localScale = new Vector3(1, 1, 1) * scl;
				fireB.transform.localPosition = new Vector3(-415, 150, 0) * scl;
			}
			
			if( useB ){
				useB.transform.localScale = new Vector3(1, 1, 1) * scl;
				useB.transform.localPosition = new Vector3(-415, 150, 0) * scl;
			}
			
			if( pauseB ){
				pauseB.transform.localScale = new Vector3(1.5f, 1.5f, 1) * scl;
				pauseB.transform.localPosition = new Vector3(168.75f, -168.75f, 0) * scl;
			}
			
			if( clockPanel ){
				clockPanel.transform.localScale = new Vector3(1.05f, 1.05f, 1) * scl;
				clockPanel.transform.localPosition = new Vector3(-300.95f, -168.75f, 0) * scl;
			}
			
			if( scorePanel ){
				scorePanel.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				scorePanel.transform.localPosition = new Vector3(-832.25f, -168.75f, 0) * scl;
			}
			
			restOfTheCodeShouldRun = false;
		}


		// General layout for heights above 700 that no earlier branch claimed. Buttons use 0.75
		// times 0.8, a scale of 0.6, and leftB sits at (104, 90).
		if( sH > 700 && restOfTheCodeShouldRun ){
			if( leftB ){
				leftB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * 0.8f;
				leftB.transform.localPosition = new Vector3(130, 112.5f, 0) * 0.8f;
			}
			
			if( rightB ){
				rightB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * 0.8f;
				rightB.transform.localPosition = new Vector3(340, 112.5f, 0) * 0.8f;
			}
			
			if( jumpB ){
				jumpB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * 0.8f;
				jumpB.transform.localPosition = new Vector3(-127.5f, 129, 0) * 0.8f;
			}
			
			if( fireB ){
				fireB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * 0.8f;
				fireB.transform.localPosition = new Vector3(-310, 112.5f, 0) * 0.8f;
			}
			
			if( useB ){
				useB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * 0.8f;
				useB.transform.localPosition = new Vector3(-310, 112.5f, 0) * 0.8f;
			}
			
			if( pauseB ){
				pauseB.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				pauseB.transform.localPosition = new Vector3(85, -85, 0);
			}
			
			if( clockPanel ){
				clockPanel.transform.localScale = new Vector3(0.525f, 0.525f, 1);
				clockPanel.transform.localPosition = new Vector3(-162.5f, -84.5f, 0);
			}
			
			if( scorePanel ){
				scorePanel.transform.localScale = new Vector3(0.375f, 0.375f, 1);
				scorePanel.transform.localPosition = new Vector3(-427, -84, 0);
			}
			
			
			if( optionsPanel ){
				optionsPanel.transform.localScale = new Vector3(1.45f, 1.45f, 1);
			}

			if( settingsPanel ){
				settingsPanel.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			}
			
			if( loadingLabel ){
				loadingLabel.transform.localScale = new Vector3(90f, 90f, 1);
			}
			
			balloonScale = 0.75f;
			
			if( checkPointArrow ){
				checkPointArrow.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			}
			
			restOfTheCodeShouldRun = false;
		}

		// Reached only at exactly 640 high, which the over-700 test cannot catch. The 0.75-based
		// layout is scaled by 0.7, putting pauseB at (65.1, -59.5).
		if( sH == 640 && restOfTheCodeShouldRun ){
			float scl = 0.7f;
			
			if( leftB ){
				leftB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				leftB.transform.localPosition = new Vector3(130, 112.5f, 0) * scl;
			}
			
			if( rightB ){
				rightB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				rightB.transform.localPosition = new Vector3(340, 112.5f, 0) * scl;
			}
			
			if( jumpB ){
				jumpB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				jumpB.transform.localPosition = new Vector3(-127.5f, 129, 0) * scl;
			}
			
			if( fireB ){
				fireB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				fireB.transform.localPosition = new Vector3(-310, 112.5f, 0) * scl;
			}
			
			if( useB ){
				useB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				useB.transform.localPosition = new Vector3(-310, 112.5f, 0) * scl;
			}
			
			if( pauseB ){
				pauseB.transform.localScale = new Vector3(0.75f, 0.75f, 1) * scl;
				pauseB.transform.localPosition = new Vector3(93, -85, 0) * scl;
			}
			
			if( clockPanel ){
				clockPanel.transform.localScale = new Vector3(0.525f, 0.525f, 1) * scl;
				clockPanel.transform.localPosition = new Vector3(-155.5f, -84.5f, 0) * scl;
			}
			
			if( scorePanel ){
				scorePanel.transform.localScale = new Vector3(0.375f, 0.375f, 1) * scl;
				scorePanel.transform.localPosition = new Vector3(-420, -84, 0) * scl;
			}
			
			
			if( optionsPanel ){
				optionsPanel.transform.localScale = new Vector3(1.45f, 1.45f, 1);
			}
			
			if( settingsPanel ){
				settingsPanel.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			}
			
			if( loadingLabel ){
				loadingLabel.transform.localScale = new Vector3(90f, 90f, 1);
			}
			
			balloonScale = 0.75f;
			
			if( checkPointArrow ){
				checkPointArrow.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			}
		}

		if( sW == 1024 && sH == 768 ){
			if( optionsPanel ){
				optionsPanel.transform.localScale = new Vector3(1.25f, 1.25f, 1);
			}
		}

		// The options panel and balloon scale follow the height linearly, 1.3 at 800 pixels. At
		// 1536 the panel gets 2.496 and balloonScale 1.4976, replacing any value set above.
		float scl_intro = 1.3f * sH / 800;

		if( optionsPanel ){
			optionsPanel.transform.localScale = new Vector3(scl_intro, scl_intro, 1);
		}
		
		balloonScale = scl_intro * 0.6f;
		Settings.balloonScale = balloonScale;
		
		if( iconsBalloon ){
			iconsBalloon.transform.localScale = new Vector3(balloonScale, balloonScale, 1);
		}
		
		// Applies the initial visibility states from the Inspector flags before the first Update.
		ShowLoadingLabel(false);

		Hide(hide);
		ActivateUseButton(useButtonIsActive);
		
		// The toggle overlays show the off state, so they are active when audio or controls are
		// disabled.
		if( audioOff ){
			audioOff.SetActive(!Registry.audioOn);
		}
		
		if( controlsOff ){
			controlsOff.SetActive(!Registry.showControls);
		}
		
		ShowOptions(showOptions);
		ShowSettings(showSettings);
		
		
		timeleft = updateInterval;  // Set the countdown time to the update interval

		// The timer and the time bonus start fresh. GetInitialTime must run before timeLeft is
		// copied from INITIAL_TIME.
		startTime = Time.time;
		Registry.timeBonus = true;
		GetInitialTime();
		timeLeft = INITIAL_TIME;

		// X positions are saved after the resolution layout and before the hidden-controls shift
		// below, so the Controls toggle can restore the laid-out place.
		if( fireB ){
			fireBPosX = fireB.transform.localPosition.x;
		}

		if( useB ){
			useBPosX = useB.transform.localPosition.x;
		}
		
		// With on-screen controls off, fire and use are pushed left by half the screen width
		// instead of being deactivated, because Hide shows them regardless of showControls.
		if( !Registry.showControls ){
			if( fireB ){
				fireB.transform.localPosition = new Vector3 (
					-Screen.width * 0.5f
					, fireB.transform.localPosition.y
					, fireB.transform.localPosition.z
				);
			}

			if( useB ){
				useB.transform.localPosition = new Vector3 (
					-Screen.width * 0.5f
					, useB.transform.localPosition.y
					, useB.transform.localPosition.z
				);
			}
		}

		// Moves the quality marker to match the stored Registry.currentQuality.
		SetQualityButton();
		lastQualitySettings = currentQuality = Registry.currentQuality;
		
		// Fire and use availability depends on the level number; Hide applies it from the next
		// Update on.
		SetFireAndUseButtons();

		// Starts a timed analytics event for the level, which the Menu button ends.
		if( !miniGame ){
			FlurryStats.GetInstance().LogPrefixedEvent("Level_" + Registry.currentLevel + "_Duration", true);
		}
	}

	/// <summary>
	/// Used by Hide to turn a visibility flag into a 0 or 1 anchor offset.
	/// </summary>
	private int BoolToInt(bool param){
		return param == true ? 1 : 0;
	}

	// Update is called once per frame
	void Update () {

		// Visibility is reapplied every frame, so changes to hide, showControls or the disable
		// flags take effect without any other call.
		Hide(hide);

		// Escape is ignored while leaving to the menu, during the intro and after the level ends.
		if( Input.GetKeyDown(KeyCode.Escape) && !fade_out_started && !Registry.introIsPlaying && !Registry.levelFinished ){
			back_pressed = true;
		}

		// Escape while paused closes both panels and resumes. Returning here stops the same press
		// from reopening the pause menu further down.
		if( back_pressed && hide ){
			ShowOptions(false);
			ShowSettings(false);

			hide = false;
			back_pressed = false;
			return;
		}

		// When a mini-game ends, the HUD is hidden and the finish screen is requested once,
		// guarded by finishScreenReady.
		if( BabyGameSettings.gameFinished && miniGame ){
			FillBabySettings();
			hide = true;
			
			if( !BabyGameSettings.finishScreenReady ){
				ShowOptions(false);
				BabyGameSettings.finishScreenReady = true;
				MiniGame.ShowFinishScreen();
			}
		}

		// Buttons are looked up by name every frame, and a missing one is skipped. The condition
		// reads as a press, or Escape while not paused.
		VCButtonBase pauseBtn = VCButtonBase.GetInstance("Pause");
		if( pauseBtn ){
			if( pauseBtn.PressBeganThisFrame || back_pressed && !hide ){
				// Pausing hides the HUD, raises OnShowPause, refreshes the mini-game labels so the
				// panel shows current values, and consumes the pending Escape.
				hide = true;
				ShowOptions(true);
				back_pressed = false;

				if( miniGame ){
					FillBabySettings();
				}

				if( sounds ){
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}

		// The pause menu cannot stay open during the intro or once the level is finished.
		if( Registry.introIsPlaying || Registry.levelFinished ){
			if( showOptions ){
				ShowOptions(false);
			}
		}

		VCButtonBase menuBtn = VCButtonBase.GetInstance("Menu");

		// The press flag is cleared by hand so the press is handled once. The exit raises
		// OnExitToMenu, closes the menu, loads the menu through the scene object when it has a
		// BaseScene, and marks the level finished so later Escape presses are ignored.
		if( menuBtn && menuBtn.PressBeganThisFrame ){
			menuBtn.PressBeganThisFrame = false;
			fade_out_started = true;

			if( OnExitToMenu != null ){
				OnExitToMenu(Registry.levelTime);
			}

			ShowOptions(false);
			
			if( RegistryHasScene() ){
				Registry.scene.GetComponent<BaseScene>().LoadMenu();
			}
			else{
				Application.LoadLevel("menu");
			}

			Registry.levelFinished = true;

			if( miniGame ){
				// The retry counter is zeroed only when the key already exists. Analytics timing
				// is then closed for either the mini-game or the level.
				if( PlayerPrefs.HasKey("numOfMiniGameRetryPlays") ){
					PlayerPrefs.SetInt("numOfMiniGameRetryPlays", 0);
				}
				
				FlurryStats.GetInstance().EndTimedEvent("Mini_Game_Duration");

				ResetBabyGameSettings();
			}
			else{
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Levels", new System.Collections.Generic.Dictionary<string, string>(){{"Exit_to_Map", "" + (Registry.currentLevel).ToString()}}, false);
				FlurryStats.GetInstance().EndTimedEvent("Level_" + Registry.currentLevel + "_Duration");
			}

			if( sounds ){
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}

		// The M key goes straight to the menu without the exit event, the analytics calls or the
		// levelFinished flag.
		if( Input.GetKeyDown(KeyCode.M) ){
			ShowOptions(false);
			if( RegistryHasScene() ){
				Registry.scene.GetComponent<BaseScene>().LoadMenu();
			}
			else{
				Application.LoadLevel("menu");
			}
		}

		// Continue and CloseB resume play with the same steps as each other.
		VCButtonBase continueBtn = VCButtonBase.GetInstance("Continue");
		
		if( continueBtn ){
			if( continueBtn.PressBeganThisFrame || back_pressed && hide ){
				continueBtn.PressBeganThisFrame = false;
				hide = false;	
				ShowOptions(false);
				back_pressed = false;

				if( sounds ){
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}

		VCButtonBase closeBtn = VCButtonBase.GetInstance("CloseB");

		if( closeBtn ){
			if( closeBtn.PressBeganThisFrame || back_pressed && hide ){
				closeBtn.PressBeganThisFrame = false;
				hide = false;	
				ShowOptions(false);
				back_pressed = false;

				if( sounds ){
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}

		
		// Settings buttons are read only while the settings panel is open.
		if( showSettings ){
			VCButtonBase audioBtn = VCButtonBase.GetInstance("Audio");
			
			// Audio is muted both by pausing the listener and by zeroing its volume; audioOff
			// shows the muted state.
			if( audioBtn && audioBtn.PressBeganThisFrame && audioOff ){
				Registry.audioOn = !Registry.audioOn;
				audioOff.SetActive(!Registry.audioOn);
				
				AudioListener.pause = !Registry.audioOn;
				AudioListener.volume = Registry.audioOn ? 1 : 0;
			}
			
			VCButtonBase controlsBtn = VCButtonBase.GetInstance("Controls");
			
			if( controlsBtn && controlsBtn.PressBeganThisFrame && controlsOff ){
				Registry.showControls = !Registry.showControls;
				controlsOff.SetActive(!Registry.showControls);

				// Turning controls on returns fire and use to their saved X. Turning them off
				// moves them half a screen width left, matching Start.
				if( Registry.showControls ){
					if( fireB ){
						fireB.transform.localPosition = new Vector3 (
							fireBPosX
							, fireB.transform.localPosition.y
							, fireB.transform.localPosition.z
						);
					}
					
					if( useB ){
						useB.transform.localPosition = new Vector3 (
							useBPosX
							, useB.transform.localPosition.y
							, useB.transform.localPosition.z
						);
					}
				}else{
					if( fireB ){
						fireB.transform.localPosition = new Vector3 (
							-Screen.width * 0.5f
							, fireB.transform.localPosition.y
							, fireB.transform.localPosition.z
						);
					}
					
					if( useB ){
						useB.transform.localPosition = new Vector3 (
							-Screen.width * 0.5f
							, useB.transform.localPosition.y
							, useB.transform.localPosition.z
						);
					}
				}
			}

			VCButtonBase backBtn = VCButtonBase.GetInstance("Back");
			
			// Back saves and returns to the options menu. The order matters: ShowSettings(false)
			// clears Registry.pausePopup, and ShowOptions(true) then sets it again.
			if( backBtn && backBtn.PressBeganThisFrame ){
				backBtn.PressBeganThisFrame = false;
				ShowSettings(false);
				ShowOptions(true);
				
				// Quality is applied only on leaving settings, and only when currentQuality
				// differs from lastQualitySettings.
				if( lastQualitySettings != currentQuality ){
					
					Registry.currentQuality = currentQuality;
					QualitySettings.SetQualityLevel(Registry.currentQuality, true);
				}
				
				SaveManager.SaveData();
			}


			// Each quality button slides the qualityOn marker to its column and records the choice
			// without applying it yet.
			VCButtonBase lowQBtn = VCButtonBase.GetInstance("LowQ");
			
			if( lowQBtn && lowQBtn.PressBeganThisFrame && qualityOn ){
				Vector3 qualityPos = qualityOn.transform.localPosition;
				qualityOn.transform.localPosition = new Vector3(LOW_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				currentQuality = Registry.LOW_QUALITY;
			}
			
			VCButtonBase mediumQBtn = VCButtonBase.GetInstance("MediumQ");
			
			if( mediumQBtn && mediumQBtn.PressBeganThisFrame && qualityOn ){
				Vector3 qualityPos = qualityOn.transform.localPosition;
				qualityOn.transform.localPosition = new Vector3(MEDIUM_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				currentQuality = Registry.MEDIUM_QUALITY;
			}

			
			VCButtonBase highQBtn = VCButtonBase.GetInstance("HighQ");
			
			if( highQBtn && highQBtn.PressBeganThisFrame && qualityOn ){
				Vector3 qualityPos = qualityOn.transform.localPosition;
				qualityOn.transform.localPosition = new Vector3(HIGH_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				currentQuality = Registry.HIGH_QUALITY;
			}
			
		}
		
		// Shows the score over the total. Below Registry.achievementScorePercentage the count is
		// wrapped in NGUI colour tags, so 3 of 10 with a 0.5 threshold prints [FFFFFF]3[-]/10.
		percent = Registry.score * 1f / Registry.totalScore;
		string redStart = "", redEnd = "";
		
		if( scoreLabel ){
			if( percent < Registry.achievementScorePercentage ){
				redStart = "[FFFFFF]";
				redEnd = "[-]";
			}
			
			scoreLabel.GetComponent<UILabel>().text = redStart + Registry.score.ToString() + redEnd + "/" + (Registry.totalScore);
		}
		
		
		if( miniGame ){
			redStart = "[FFFFFF]";
			redEnd = "[-]";
			
			scoreLabel.GetComponent<UILabel>().text = redStart + BabyGameSettings.usedOranges.ToString() + redEnd + "/" + (BabyGameSettings.totalOranges);
			
			int totalOranges = BabyGameSettings.totalOranges - BabyGameSettings.usedOranges;
			totalOranges = BabyGameSettings.goodTargetsHitCount * Settings.MINIGAME_HIT_COINS;
			
			scoreLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.score;
		}

		
		// Get FPS:
		timeleft -= Time.deltaTime;
		// Dividing timeScale by the scaled deltaTime gives the real frame rate. At 60 frames per
		// second, 30 frames fill the 0.5 s interval with accum at 1800, so fps is 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ){
			fps = accum / frames;
			
			fps_string = string.Format ("FPS: {0:F0}", fps );
			
			
			//We have to reset the countdown so it repeats
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		
		
		// Get Time:
		// The countdown runs only where the level counts time, outside the intro and only while
		// not paused, and it is clamped at zero: 0.01 s left minus a 0.016 s frame becomes 0.
		if( countTime && !Registry.introIsPlaying ){
			if( timeLeft > 0f ){
				// Update the elapsed time
				timeElapsed = Time.time - startTime;
				
				if( !hide ){
					// Calculate how much time is left, if the time limit has been exceeded,
					// just assign zero to the timeRemaining variable
					timeLeft -= Time.deltaTime;
				}
				
				if( timeLeft < 0f ){
					timeLeft = 0f;
				}
			}
			else{
				timeLeft = 0;
			}
		}
		
		// Once the countdown reaches zero, the time bonus is lost for the level.
		if( timeLeft == 0 ){
			Registry.timeBonus = false;
		}

		if( timeLabel ){
			timeLabel.GetComponent<UILabel>().text = formatTime(timeLeft, MINUTES);
		}

		timeLabel.GetComponent<UILabel>().text = "" + Registry.score2;
		
		// Mini-game option buttons keep platforms within 1 to 4, oranges at 1 or more with no
		// upper bound, and the star threshold within 1 to 100. Each press refreshes its label.
		if( miniGame ){
			timeLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.score;

			VCButtonBase addPlatformsBtn = VCButtonBase.GetInstance("AddPlatformsBtn");

			if( addPlatformsBtn && addPlatformsBtn.PressBeganThisFrame ){
				if( BabyGameSettings.platformsCount < 4 ){
					BabyGameSettings.platformsCount++;
				}
				platformsLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.platformsCount;
			}

			VCButtonBase subPlatformsBtn = VCButtonBase.GetInstance("SubPlatformsBtn");
			
			if( subPlatformsBtn && subPlatformsBtn.PressBeganThisFrame ){
				if( BabyGameSettings.platformsCount > 1 ){
					BabyGameSettings.platformsCount--;
				}
				platformsLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.platformsCount;
			}
			

			VCButtonBase addOrangesBtn = VCButtonBase.GetInstance("AddOrangesBtn");
			
			if( addOrangesBtn && addOrangesBtn.PressBeganThisFrame ){
				BabyGameSettings.totalOranges++;
				orangesLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.totalOranges;
			}
			
			VCButtonBase subOrangesBtn = VCButtonBase.GetInstance("SubOrangesBtn");
			
			if( subOrangesBtn && subOrangesBtn.PressBeganThisFrame ){
				if( BabyGameSettings.totalOranges > 1 ){
					BabyGameSettings.totalOranges--;
				}
				orangesLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.totalOranges;
			}
			
			
			VCButtonBase addPercentageBtn = VCButtonBase.GetInstance("AddPercentageBtn");
			
			if( addPercentageBtn && addPercentageBtn.PressBeganThisFrame ){
				if( BabyGameSettings.starsPercentage < 100 ){
					BabyGameSettings.starsPercentage++;
				}
				percentageLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.starsPercentage;
			}
			
			VCButtonBase subPercentageBtn = VCButtonBase.GetInstance("SubPercentageBtn");
			
			if( subPercentageBtn && subPercentageBtn.PressBeganThisFrame ){
				if( BabyGameSettings.starsPercentage > 1 ){
					BabyGameSettings.starsPercentage--;
				}
				percentageLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.starsPercentage;
			}


			// Per-platform options are handled by ControlBabyInput.
			ControlBabyInput();
		}

		// Progress bars, checks and the balloon position are refreshed last, after any score
		// changes this frame.
		UpdateStuff();
	}

	/// <summary>
	/// The events are static, so the handlers are removed in OnDisable to stop a disabled or
	/// destroyed HUD from being called.
	/// </summary>
	private void OnEnable(){
		Coin.OnStrawberryCollected += HandleStrawberryCollected;
		Coin.OnGemCollected += HandleGemCollected;
		ProjectileHandler2.OnStrawberryCollected += HandleStrawberryCollected;
	}

	private void OnDisable(){
		Coin.OnStrawberryCollected -= HandleStrawberryCollected;
		Coin.OnGemCollected -= HandleGemCollected;
		ProjectileHandler2.OnStrawberryCollected -= HandleStrawberryCollected;
	}
	
	/// <summary>
	/// Movement and jump also need Registry.showControls, while use and fire depend on
	/// useButtonIsActive and their level-based disable flags. The video panel shows only until the
	/// in-game video is watched or its banner is hidden.
	/// </summary>
	private void Hide(bool hide_obj){
		if( leftB ){
			NGUITools.SetActive(leftB, !hide_obj && Registry.showControls);
		}
		
		if( rightB ){
			NGUITools.SetActive(rightB, !hide_obj && Registry.showControls);
		}
		
		if( useB ){
			NGUITools.SetActive(useB, !hide_obj && useButtonIsActive && !disableUseButton);
		}
		
		if( fireB ){
			NGUITools.SetActive(fireB, !hide_obj && !useButtonIsActive && !disableFireButton);
		}
		
		if( jumpB ){
			NGUITools.SetActive(jumpB, !hide_obj && Registry.showControls);
		}
		
		if( pauseB ){
			NGUITools.SetActive(pauseB, !hide_obj);
		}
		
		if( clockPanel ){
			NGUITools.SetActive(clockPanel, !hide_obj);
		}
		
		if( scorePanel ){
			NGUITools.SetActive(scorePanel, !hide_obj);
		}

		if( videoPanel ){
			NGUITools.SetActive(videoPanel, !hide_obj && !Settings.inGameVideoIsWatched && !Settings.hideInGameVideoBanner);
		}

		// The icons balloon is never deactivated. Its anchor offset is 0 when shown and 1 when
		// paused or when showIconsBalloon is off, shifting it by one full anchor unit.
		if( iconsBalloon ){
			iconsBalloon.GetComponent<UIAnchor>().relativeOffset.y = BoolToInt( !( !hide_obj && Registry.showIconsBalloon ));
		}
	}
	
	/// <summary>
	/// Takes effect through Hide on the next Update.
	/// </summary>
	public void ActivateUseButton(bool active){
		useButtonIsActive = active;
	}
	
	/// <summary>
	/// Records the state and notifies listeners; the options panel itself is not activated here.
	/// Showing also sets Registry.pausePopup and disables the player's controls for 0.1 s, which
	/// needs Registry.player, while hiding raises OnHidePause.
	/// </summary>
	public void ShowOptions(bool show){
		showOptions = show;

		if( OnShowPause != null && show ){
			OnShowPause();
		}

		if( OnHidePause != null && !show ){
			OnHidePause();
		}
		
		Registry.pausePopup = show;
		
		if( show ){
			Registry.player.GetComponent<BotCtrl>().DisableControls(0.1f);
		}
	}

	/// <summary>
	/// Also writes Registry.pausePopup, so whichever of ShowOptions or ShowSettings runs last
	/// decides its value.
	/// </summary>
	public void ShowSettings(bool show){
		showSettings = show;
		
		if( settingsPanel ){
			NGUITools.SetActive(settingsPanel, show);
		}
		
		Registry.pausePopup = show;
		
		if( show ){
			Registry.player.GetComponent<BotCtrl>().DisableControls(0.1f);
		}
	}



	/// <summary>
	/// Start calls this with false, so the loading label starts hidden.
	/// </summary>
	public void ShowLoadingLabel(bool show){
		if( loadingLabel ){
			NGUITools.SetActive(loadingLabel, show);
		}
	}

	/// <summary>
	/// True only when Registry.scene exists and carries a BaseScene; this decides whether the menu
	/// is loaded through it or by scene name.
	/// </summary>
	private bool RegistryHasScene(){
		if( Registry.scene ){
			if( Registry.scene.GetComponent<BaseScene>() ){
				Debug.Log("<" + Registry.scene.name + ">");
				return true;
			}
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// Picks the level's time limit from Registry.sceneIndex; an unlisted index leaves INITIAL_TIME
	/// unchanged.
	/// </summary>
	private void GetInitialTime(){

		switch( Registry.sceneIndex ){
		case MIESTAS_INDEX:
			INITIAL_TIME = Registry.MIESTAS_TIME;
			countTime = false;
			break;
		case SACHTA_INDEX:
			INITIAL_TIME = Registry.SACHTA_TIME;
			break;
		case MISKAS_INDEX:
			INITIAL_TIME = Registry.MISKAS_TIME;
			break;
		case FABRIKAS_INDEX:
			INITIAL_TIME = Registry.FABRIKAS_TIME;
			break;
		case FABRIKAS_2_INDEX:
			INITIAL_TIME = Registry.FABRIKAS_2_TIME;
			break;
		case PELKE_INDEX:
			INITIAL_TIME = Registry.PELKE_TIME;
			break;
		case OLA_INDEX:
			INITIAL_TIME = Registry.OLA_TIME;
			break;
		case NAMAS_INDEX:
			INITIAL_TIME = Registry.NAMAS_TIME;
			break;
		case SAPNAS_INDEX:
			INITIAL_TIME = Registry.SAPNAS_TIME;
			countTime = false;
			break;
		case HROTORG_INDEX:
			INITIAL_TIME = Registry.HROTORG_TIME;
			break;
		}
	}
	
	/// <summary>
	/// Places the marker from the stored quality using this class's constants; any other value
	/// leaves the marker where it is.
	/// </summary>
	private void SetQualityButton(){
		
		if( qualityOn ){
			Vector3 qualityPos = qualityOn.transform.localPosition;
			
			switch( Registry.currentQuality ){
			case LOW_QUALITY:
				qualityOn.transform.localPosition = new Vector3(LOW_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				break;
				
			case MEDIUM_QUALITY:
				qualityOn.transform.localPosition = new Vector3(MEDIUM_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				break;
				
			case HIGH_QUALITY:
				qualityOn.transform.localPosition = new Vector3(HIGH_QUALITY_POS_X, qualityPos.y, qualityPos.z);
				break;
			}
		}
	}
		
	/// <summary>
	/// Walks the hierarchy depth first, setting each object before its children.
	/// </summary>
	void SetActiveRecursively(GameObject go, bool active)
	{
		go.SetActive(active);
		foreach (Transform child in go.transform){
			SetActiveRecursively(child.gameObject, active);
	   	}
	}
	
	/// <summary>
	/// Fractions are dropped by the floor, then whole seconds are split: 3725 gives 1 hour, 2
	/// minutes and 5 seconds. With MINUTES, 125 seconds prints 02:05.
	/// </summary>
	private string formatTime(float time, uint detailLevel = HOURS){
		
		uint totalTime = (uint)Mathf.Floor(time);
		
		uint hours = (uint)Mathf.Floor(totalTime / 3600);
    	uint minutes = (totalTime - hours * 3600 ) / 60;
    	uint seconds = totalTime - hours * 3600 - minutes * 60;
		
		string finalTime = (detailLevel == HOURS   
			? ( hours.ToString() + ":" )
			: (string.Empty)
		);
		
		finalTime +=  (detailLevel >= MINUTES
			? ( (minutes < 10) ? "0" : string.Empty ) + minutes + ":"
			: string.Empty
		); 
        
		finalTime +=  (seconds < 10 && detailLevel >= MINUTES ? "0" : string.Empty ) 
			+ seconds 
		;
		
		return finalTime;
	}

	/// <summary>
	/// Copies the mini-game options and the per-platform arrays of the BabyGameInit on BGSettings
	/// into the labels. Negative speeds get a "/" prefix, so -2 shows as /-2.
	/// </summary>
	private void FillBabySettings(){
		if( platformsLabel ){
			platformsLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.platformsCount;
		}
		
		if( orangesLabel ){
			orangesLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.totalOranges;
		}
		
		if( percentageLabel ){
			percentageLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.starsPercentage;
		}
		
		if( accuracyLabel ){
			accuracyLabel.GetComponent<UILabel>().text = "" + BabyGameSettings.accuracyPercentage;
		}
		
		for( int i = 0; i < typeLabel.Length; i++ ){
			if( typeLabel[i] ){
				typeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTypes[i];
			}
		}
		
		for( int i = 0; i < speedLabel.Length; i++ ){
			if( speedLabel[i] ){
				speedLabel[i].GetComponent<UILabel>().text = (BGSettings.GetComponent<BabyGameInit>().platformSpeed[i] < 0 ? "/" : string.Empty) + BGSettings.GetComponent<BabyGameInit>().platformSpeed[i];
			}
		}
		
		for( int i = 0; i < sizeLabel.Length; i++ ){
			if( sizeLabel[i] ){
				sizeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTarget[i];
			}
		}
		
		// Star rating: one star for any accuracy above zero, a second at half of starsPercentage
		// and a third at the full value. With 80 the thresholds are above 0, 40 and 80.
		if( stars[0] ){
			stars[0].SetActive(BabyGameSettings.accuracyPercentage > 0);
		}
		
		if( stars[1] ){
			stars[1].SetActive(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage / 2);
		}
		
		if( stars[2] ){
			stars[2].SetActive(BabyGameSettings.accuracyPercentage >= BabyGameSettings.starsPercentage);
		}
	}

	/// <summary>
	/// Clears only per-run results; the platform count, orange total and star threshold keep the
	/// player's choices.
	/// </summary>
	private void ResetBabyGameSettings(){
		BabyGameSettings.gameFinished = false;
		BabyGameSettings.finishScreenReady = false;
		BabyGameSettings.usedOranges = 0;
		BabyGameSettings.score = 0;
		BabyGameSettings.accuracyPercentage = 0;
		BabyGameSettings.goodTargetsHitCount = 0;
	}

	/// <summary>
	/// Button names count from 1 while the arrays count from 0, so AddType1Btn edits
	/// platformTypes[0]. Types stay within 1 to 5, targets within 1 to 2, and speed has no bounds.
	/// </summary>
	private void ControlBabyInput(){
		for( int i = 0; i < 4; i++ ){
			int iPrefixed = i+1;
			
			VCButtonBase addTypeBtn = VCButtonBase.GetInstance("AddType" + iPrefixed  + "Btn");
			
			if( addTypeBtn && addTypeBtn.PressBeganThisFrame ){
				if( BGSettings.GetComponent<BabyGameInit>().platformTypes[i] < 5 ){
					BGSettings.GetComponent<BabyGameInit>().platformTypes[i]++;
				}
				
				typeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTypes[i];
			}
			
			VCButtonBase subTypeBtn = VCButtonBase.GetInstance("SubType" + iPrefixed  + "Btn");
			
			if( subTypeBtn && subTypeBtn.PressBeganThisFrame ){
				if( BGSettings.GetComponent<BabyGameInit>().platformTypes[i] > 1 ){
					BGSettings.GetComponent<BabyGameInit>().platformTypes[i]--;
				}
				
				typeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTypes[i];
			}
			
			
			VCButtonBase addSpeedBtn = VCButtonBase.GetInstance("AddSpeed" + iPrefixed  + "Btn");
			
			if( addSpeedBtn && addSpeedBtn.PressBeganThisFrame ){
				BGSettings.GetComponent<BabyGameInit>().platformSpeed[i]++;
				
				speedLabel[i].GetComponent<UILabel>().text = (BGSettings.GetComponent<BabyGameInit>().platformSpeed[i] < 0 ? "/" : string.Empty) + BGSettings.GetComponent<BabyGameInit>().platformSpeed[i];
			}
			
			VCButtonBase subSpeedBtn = VCButtonBase.GetInstance("SubSpeed" + iPrefixed  + "Btn");
			
			if( subSpeedBtn && subSpeedBtn.PressBeganThisFrame ){
				BGSettings.GetComponent<BabyGameInit>().platformSpeed[i]--;
				
				speedLabel[i].GetComponent<UILabel>().text = (BGSettings.GetComponent<BabyGameInit>().platformSpeed[i] < 0 ? "/" : string.Empty) + BGSettings.GetComponent<BabyGameInit>().platformSpeed[i];
			}
			
			
			VCButtonBase addSizeBtn = VCButtonBase.GetInstance("AddSize" + iPrefixed  + "Btn");
			
			if( addSizeBtn && addSizeBtn.PressBeganThisFrame ){
				if( BGSettings.GetComponent<BabyGameInit>().platformTarget[i] < 2 ){
					BGSettings.GetComponent<BabyGameInit>().platformTarget[i]++;
				}
				
				sizeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTarget[i];
			}
			
			VCButtonBase subSizeBtn = VCButtonBase.GetInstance("SubSize" + iPrefixed  + "Btn");
			
			if( subSizeBtn && subSizeBtn.PressBeganThisFrame ){
				if( BGSettings.GetComponent<BabyGameInit>().platformTarget[i] > 1 ){
					BGSettings.GetComponent<BabyGameInit>().platformTarget[i]--;
				}
				
				sizeLabel[i].GetComponent<UILabel>().text = "" + BGSettings.GetComponent<BabyGameInit>().platformTarget[i];
			}
		}
	}

	/// <summary>
	/// Widgets are found by object name each time the scene starts; a missing one is skipped here
	/// and wherever it is used later.
	/// </summary>
	private void FindUIElements(){
		greenBar = GameObject.Find ("green_bar");
		if( greenBar ){
			// The progress bar starts hidden with the orange sprite; UpdateStuff shows it once the
			// score is non-zero.
			greenBar.GetComponent<UISprite>().spriteName = "orange-bar";
			NGUITools.SetActive(greenBar, false);
		}

		collectiblesCheck = GameObject.Find ("collectibles_check");
		if( collectiblesCheck ){
			NGUITools.SetActive(collectiblesCheck, false);
		}

		diamondCheck = GameObject.Find ("diamond_check");
		if( diamondCheck ){
			NGUITools.SetActive(diamondCheck, false);
		}

		orangesProgress = GameObject.Find ("oranges-progress");
		if( orangesProgress ){
			// The oranges bar starts full, before any oranges are used.
			orangesProgress.GetComponent<UISprite>().fillAmount = 1f;
		}

		orangesCountLabel = GameObject.Find ("oranges-lbl");

		// Initial positions are stored before UpdateStuff starts offsetting them.
		balloon = GameObject.Find ("Balloon");
		if( balloon ){
			balloonInitPos = new Vector2(balloon.transform.localPosition.x, balloon.transform.localPosition.y);
		}
		
		icons = GameObject.Find ("Icons");
		if( icons ){
			iconsInitPos = new Vector2(icons.transform.localPosition.x, icons.transform.localPosition.y);
		}

		GameObject jumpBalloon = GameObject.Find ("Jump_Balloon");
		if( jumpBalloon ){
			jumpBalloon.transform.localScale = new Vector3(170, 140, 1);
			jumpBalloon.transform.localPosition = new Vector3(0, 0, 0);
		}

		collectPanelWhite = GameObject.Find("Collect panel white");
		if( collectPanelWhite ){
			// The white overlay sprites start transparent; GlowCollectPanel and GlowGem flash
			// them.
			collectPanelWhite.GetComponent<UISprite>().alpha = 0f;
		}

		gemWhite = GameObject.Find("Gem white");
		if( gemWhite ){
			gemWhite.GetComponent<UISprite>().alpha = 0f;
		}

		sounds = GameObject.Find("Sounds");

		// fireB reacts only to touches that begin on its own collider.
		if( fireB ){
			fireB.GetComponent<VCButtonNgui>().touchMustBeginOnCollider = true;
		}
	}

	/// <summary>
	/// The score fraction is clamped to 0..1. At 7 of 10 the bar fills to 0.7, and reaching 1 swaps
	/// it to the blue sprite and plays the check once.
	/// </summary>
	private void UpdateStuff(){
		float percent = (float) Registry.score / (float) Registry.totalScore;
		percent = Mathf.Clamp(percent, 0f, 1f);

		if( greenBar ){
			NGUITools.SetActive(greenBar, Registry.score != 0);
			greenBar.GetComponent<UISprite>().fillAmount = percent;

			if( percent == 1f && !collectiblesCollected ){
				collectiblesCollected = true;
				ShowCollectiblesCheck();
				greenBar.GetComponent<UISprite>().spriteName = "blue-bar";
			}
		}

		// The first point of score2 triggers the diamond check once.
		if (Registry.score2 > 0 && !diamondCollected) {
			diamondCollected = true;
			ShowDiamondCheck();
		}

		if( orangesProgress ){
			// Remaining oranges as a fraction: with 3 used of 10 the bar fills to 0.7 and the
			// label reads 7.
			float fillAmount = 1f - (float) BabyGameSettings.usedOranges / (float) BabyGameSettings.totalOranges;
			orangesProgress.GetComponent<UISprite>().fillAmount = fillAmount;
		}

		if( orangesCountLabel ){
			int totalOranges = BabyGameSettings.totalOranges - BabyGameSettings.usedOranges;
			orangesCountLabel.GetComponent<UILabel>().text = totalOranges.ToString();
		}

		// Positions are rebuilt from the stored origin each frame, so Settings.balloonDeltaPos is
		// an absolute offset, not an accumulated one.
		if( balloon ){
			balloon.transform.SetLocalPositionX(balloonInitPos.x + Settings.balloonDeltaPos.x);
			balloon.transform.SetLocalPositionY(balloonInitPos.y + Settings.balloonDeltaPos.y);
		}

		if( icons ){
			icons.transform.SetLocalPositionX(iconsInitPos.x + Settings.balloonDeltaPos.x);
			icons.transform.SetLocalPositionY(iconsInitPos.y + Settings.balloonDeltaPos.y);
		}
	}

	/// <summary>
	/// The check pops in from 3 times its size and 0.4 alpha to its original scale and full alpha
	/// over 0.75 s. originalScale is read before the enlargement, so the tween ends at the real
	/// size.
	/// </summary>
	private void ShowDiamondCheck(){
		if( diamondCheck ){
			float duration = 0.75f;

			NGUITools.SetActive(diamondCheck, true);
			
			diamondCheck.GetComponent<UISprite>().alpha = 0.4f;
			Vector3 originalScale = diamondCheck.transform.localScale;
			diamondCheck.transform.localScale *= 3f;

			HOTween.To(diamondCheck.GetComponent<UISprite>(), duration, new TweenParms().Prop("alpha", 1));
			HOTween.To(diamondCheck.transform, duration, new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseOutQuad));
		}

		if( sounds ){
			sounds.GetComponent<Sounds>().PlayGemCollectedAudio();
		}
	}

	/// <summary>
	/// The same pop-in as the diamond check, with its own sound.
	/// </summary>
	private void ShowCollectiblesCheck(){
		if( collectiblesCheck ){
			float duration = 0.75f;
			
			NGUITools.SetActive(collectiblesCheck, true);
			
			collectiblesCheck.GetComponent<UISprite>().alpha = 0.4f;
			Vector3 originalScale = collectiblesCheck.transform.localScale;
			collectiblesCheck.transform.localScale *= 3f;
			
			HOTween.To(collectiblesCheck.GetComponent<UISprite>(), duration, new TweenParms().Prop("alpha", 1));
			HOTween.To(collectiblesCheck.transform, duration, new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseOutQuad));
		}

		if( sounds ){
			sounds.GetComponent<Sounds>().PlayCollectiblesCollectedAudio();
		}
	}

	/// <summary>
	/// Fire is off before level 7 and use before level 3, so level 5 has use but no fire.
	/// </summary>
	private void SetFireAndUseButtons(){
		disableFireButton = Registry.currentLevel < 7;
		disableUseButton = Registry.currentLevel < 3;
	}

	/// <summary>
	/// Killing any running tween on the sprite first lets rapid pickups restart the flash at full
	/// alpha and fade it over one second, without two tweens competing.
	/// </summary>
	private void GlowCollectPanel(){
		if( collectPanelWhite ){
			UISprite sprite = collectPanelWhite.GetComponent<UISprite>();
			HOTween.Kill(sprite);
			sprite.alpha = 1f;
			HOTween.To(sprite, 1f, new TweenParms().Prop("alpha", 0));
		}
	}

	/// <summary>
	/// The same flash as the collect panel, for the gem overlay.
	/// </summary>
	private void GlowGem(){
		if( gemWhite ){
			UISprite sprite = gemWhite.GetComponent<UISprite>();
			HOTween.Kill(sprite);
			sprite.alpha = 1f;
			HOTween.To(sprite, 1f, new TweenParms().Prop("alpha", 0));
		}
	}

	/// <summary>
	/// Strawberries from both Coin and ProjectileHandler2 flash the collect panel.
	/// </summary>
	private void HandleStrawberryCollected(){
		GlowCollectPanel();
	}

	private void HandleGemCollected(){
		GlowGem();
	}
}
