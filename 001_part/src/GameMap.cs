/*
 * Drives a scrollable level map. Awake sizes the map container to the screen width, derives drag
 * bounds from the background sprite, and precomputes one map offset per level button so that
 * moving the background there brings that button to the start marker's spot. Each frame LateUpdate
 * polls named virtual buttons. A level press tweens the background and player marker with HOTween,
 * and the tween's completion runs DoLoadActions, which either asks the menu scene to load the
 * level or raises OnUnlockLevel. State passes through the static Settings, MapSettings and
 * Registry fields, and Start depends on the positions Awake builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class GameMap : MonoBehaviour
{
	/// <summary>
	/// Duration in seconds of the eased tween in GoToPositionSlow; in test mode the OnGUI buttons
	/// change it in steps of 0.1.
	/// </summary>
	public float tweenSpeed = 1f;

    public static event Action OnUnlockGate;
    /// <summary>
    /// Raised by DoLoadActions with the level number when the selected level cannot be entered.
    /// </summary>
    public static event Action<int> OnUnlockLevel;
    /// <summary>
    /// Receives the pressed level's number for a level with -1 stars, or 0 when opened from the
    /// cart button or the coins bar.
    /// </summary>
    public static event Action<int>  OnShowStore;
    public static event Action OnShowApps;
    public static event Action OnResetPopup;

    private bool forward = true;
    /// <summary>
    /// Base duration of the GoToLevel tween, before it is shortened to 0.1 s or multiplied by five.
    /// </summary>
    private float speed = 1f;
    private float delay = 0.5f;
    /// <summary>
    /// Duration of each fast tween in GoToPosition.
    /// </summary>
    public float dragSpeed = 0.1f;
    /// <summary>
    /// Awake overwrites this, first in the resolution branches and then with the width-based value,
    /// so the inspector value only seeds the three button scale factors.
    /// </summary>
    public float scaleFactor = 1f;
    public GameObject mapContainer;
    public GameObject player;
    public GameObject mapBG;
	
	/// <summary>
	/// minPos and maxPos clamp the background position when useBounds is set; Awake recomputes them
	/// only if the background sprite is found.
	/// </summary>
	public Vector2 minPos;
	public Vector2 maxPos;
	/// <summary>
	/// Extra height added to the background's height in the vertical bound calculation; half of it,
	/// by integer division, is then taken off maxPos.y.
	/// </summary>
	public int additionalHeight = 0;
	/// <summary>
	/// Offset added to the target only when currentLevel is 0, the start position.
	/// </summary>
	public Vector2 initPosDelta = new Vector2(0, 0);
	public bool useBounds = false;
	/// <summary>
	/// Added to both sides of the background in both axes before the bounds are derived.
	/// </summary>
	public int padding = 0;
	// level handling
	public GameObject startObj;
	/// <summary>
	/// Slot i is shown for gate number i+1.
	/// </summary>
	public GameObject[] gates = new GameObject[4];
	/// <summary>
	/// Slot i holds the button for level i+1; its offset becomes levelPos[i+1].
	/// </summary>
	public GameObject[] levelButtons;
	private GameObject sceneControl;
	/// <summary>
	/// Index 0 is the background's starting position and index k is the background position that
	/// centres level k.
	/// </summary>
	private List<Vector2> levelPos;
	/// <summary>
	/// Index into levelPos, so 0 means the start position and k means level k.
	/// </summary>
	private int currentLevel;
    
    /// <summary>
    /// sW and sH come from MDUtils.GetResolution and only choose the button scale branch in Awake.
    /// </summary>
    int sW;
    int sH;

    private const int CUT_SPACE_FROM_BOTTOM = 0;

    /// <summary>
    /// The three scale factors are set in Awake and applied by the Rescale methods; the more and
    /// cart buttons also use minigameScaleF.
    /// </summary>
    private float chooseScaleF = 0.35f;
    private float minigameScaleF = 0.35f;
    private float coinsPanelScaleF = 0.40f;

    private bool showStore = true;

    public bool testMode = false;

	private bool levelChanged = false;

    // Other UI
    public GameObject chooseBtn;
    public GameObject minigameBtn;
    public GameObject moreBtn;
    public GameObject cartBtn;
    public GameObject parentsBtn;
    public GameObject coinsPanel;
    public GameObject coinsLabel;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;
    public GameObject playerPressed;
    public GameObject forParentsWindow;
    public PSDKMoreApps psdkMoreApps;
    private GameObject minigameWhite;
    private GameObject sounds;

    public string minigameScene = "minigame01_ui";
    /// <summary>
    /// Six fixed slots filled by FindUIElements (choose, minigame, more, cart, parents, coins) so
    /// that EnableMapButtons can toggle their colliders together.
    /// </summary>
    public GameObject[] buttons = new GameObject[6];

	// Debug
	public bool _____other_____;
	/// <summary>
	/// Copy of the last level picked by a level press, shown only by the test-mode OnGUI label.
	/// </summary>
	private int debug_currentLevel;

    /// <summary>
    /// Latches to true once the more-apps location reports ready, after which Update stops polling
    /// it.
    /// </summary>
    private bool moreBtnIsReady = false;


    // *********
    void Awake()
    {
        // While true, this flag makes the large-screen branch exclude the medium and Android-pad
        // branches. For example, height 2048 gives container scale 2 and button scale 1, and the
        // flag turns false.
        bool use_default_page_size = true;
        var res = MDUtils.GetResolution();
        sW = res["width"];
        sH = res["height"];

        chooseScaleF = scaleFactor;
        minigameScaleF = scaleFactor;
        coinsPanelScaleF = scaleFactor;

        Settings.miniGameIsOn = false;

        // set 'size_by_width'
        if (sH > 1500 && use_default_page_size) {
            scaleFactor = 2f;
            if (mapContainer) mapContainer.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);
            chooseScaleF = 1f;
            minigameScaleF = 1f;
            coinsPanelScaleF = 1f;
            use_default_page_size = false;
        }

        // set 'size_by_medium_height'
        if (sH > 700 && use_default_page_size) {
            scaleFactor = 1.5f;
            if (mapContainer) mapContainer.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);
            chooseScaleF = 0.65f;
            minigameScaleF = 0.65f;
            coinsPanelScaleF = 0.65f;
        }

        // set 'size_by_iPad1'
        if (sW == 1024 && sH == 768) {
            chooseScaleF = 0.5f;
            minigameScaleF = 0.5f;
            coinsPanelScaleF = 0.5f;
        }

        // set 'size_by_android_pad'
        if (sH == 640 && use_default_page_size) {
            chooseScaleF = 0.5f;
            minigameScaleF = 0.5f;
            coinsPanelScaleF = 0.4f;
        }

        // test mode
        if (testMode) {
            mapContainer.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);
        }

        // scale mapping
        var width = Screen.currentResolution.width; // the width of the current screen resolution, in pixels
        // In the editor the game view width is used instead of the monitor resolution.
        if (DRUtils.EditorMode()) width = Screen.width;
        // Maps a width of about 1536 pixels to scale 1. For example, width 1534 gives
        // (1534+2)/1536 = 1.0, and width 766 gives 0.5.
        scaleFactor = (width+2) / 1536f;
        Debug.LogWarning("$$$ scaleFactor=" + scaleFactor);
		mapContainer.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);

        // Bounds are derived only if this named object exists; otherwise the inspector minPos and
        // maxPos remain.
        GameObject map_bg_sprite = GameObject.Find("Sprite (map_bg)");
        if (map_bg_sprite) {
            float x_ratio = Screen.width / map_bg_sprite.transform.localScale.x;
            float y_ratio = Screen.height / map_bg_sprite.transform.localScale.y;
            Debug.LogWarning("x_ratio=" + x_ratio + ", y_ratio=" + y_ratio);

			// Half the amount by which the scaled, padded background exceeds the screen, divided
			// back by the scale into container units. For example, width 2048, padding 0, scale
			// 0.5 and screen 768 give (1024-768)/1 = 256, so x is limited to -256..256 (the int
			// cast truncates).
			float posX = ((map_bg_sprite.transform.localScale.x + padding*2) * scaleFactor - Screen.width) / (2f*scaleFactor);
            minPos.x = -(int)posX;
            maxPos.x = (int)posX;

			// Same calculation vertically, with additionalHeight included. For example, height
			// 1536, additionalHeight 200, scale 0.5 and screen 600 give 868-600 = 268, so minPos.y
			// is -268 and maxPos.y is 268-100 = 168.
			float posY = (((map_bg_sprite.transform.localScale.y + additionalHeight + padding*2) * scaleFactor) - Screen.height) / (2f*scaleFactor);
            minPos.y = -(int)posY;
            maxPos.y = (int)(posY - additionalHeight/2);
        }

        // The background's initial position becomes levelPos[0], the base for every level offset.
        this.levelPos = new List<Vector2>{
            new Vector2(mapBG.transform.localPosition.x, mapBG.transform.localPosition.y)
        };

        // The start marker is hidden, but its position stays the reference point for all level
        // offsets.
        startObj.GetComponent<UIPanel>().alpha = 0;

        // Each level's position is the base minus the button's offset from the start marker. For
        // example, base (0,0), marker (100,50) and button (400,-150) give an offset of (300,-200)
        // and a position of (-300,200). An empty slot adds no entry, so index k equals level k
        // only while no earlier slot is empty.
        for (int i = 0; i < levelButtons.Length; i++)
        {
            if (levelButtons[i]) {
                float diffX = levelButtons[i].transform.localPosition.x - startObj.transform.localPosition.x;
                float diffY = levelButtons[i].transform.localPosition.y - startObj.transform.localPosition.y;
                float x = levelPos[0].x - diffX;
                float y = levelPos[0].y - diffY;

                levelPos.Add(new Vector2(x, y));

                // Refreshes that button's stars, lock and sprites from the level manager's saved
                // progress.
                SetStars(i);
            }
        }
        
        for (int i = 0; i < gates.Length; i++) {
            if (gates[i]) SetGate(i);
        }

        // Starts with no popup or parents window blocking input; waitForDragMap stays true until
        // DisableWaitForDragMap runs one second after Start.
        Settings.popupActive = false;
        Settings.forParentsActive = false;
        Settings.waitForDragMap = true;

	}


    // Setup
    private void SetStars(int level) {
        // Child parts are found by path under the button's name, and the index turns into the
        // 1-based level number. Stars of -1 mark a level that a press sends to the store.
        string name = levelButtons[level].name;
        level = level+1;
        int stars = LevelManager.GetInstance().GetStars(level);
        int unlock = LevelManager.GetInstance().GetLockStatus(level);
        // >>>
        int showAdFromLevel = int.Parse(Settings.getGameData("showAdFromLevel", "3"));
        if (level < showAdFromLevel) {
            unlock = 1;
        }
        if (Settings.gameMode == 3) {
            unlock = 1;
        }
        
        GameObject star_1 = GameObject.Find(name+"/star_1");
        if (star_1) star_1.GetComponent<UISprite>().alpha = ((stars > 0) ? 1 : 0);
        
        GameObject star_2 = GameObject.Find(name+"/star_2");
        if (star_2) NGUITools.SetActive(star_2, (stars > 1));
        
        GameObject star_3 = GameObject.Find(name+"/star_3");
        if (star_3) NGUITools.SetActive(star_3, (stars > 2));
        
        // The gray placeholders fill the empty star places. With 1 star both gray stars show at
        // 0.75; with 2 only the third shows; with 0 or 3 neither shows.
        GameObject star_2_gray = GameObject.Find(name+"/star_2_gray");
        if (star_2_gray) {
            if (stars == 1) {
                star_2_gray.GetComponent<UISprite>().alpha = 0.75f;
            } else {
                star_2_gray.GetComponent<UISprite>().alpha = 0;
            }
        }
                
        GameObject star_3_gray = GameObject.Find(name+"/star_3_gray");
        if (star_3_gray) {
            if (stars > 0 && stars < 3) {
                star_3_gray.GetComponent<UISprite>().alpha = 0.75f;
            } else {
                star_3_gray.GetComponent<UISprite>().alpha = 0;
            }
        }
        
        // The lock shows only for a level with no stars and no unlock; a level with stars never
        // shows it here.
        GameObject lock_go = GameObject.Find(name+"/lock");
        if (lock_go) {
            if (stars == 0) {
                lock_go.GetComponent<UISprite>().alpha = (unlock == 0) ? 1 : 0;
            } else {
                lock_go.GetComponent<UISprite>().alpha = 0;
            }
        }
        
        GameObject level_go = GameObject.Find(name+"/btn-lbl");
        if (stars < 0) {
            if (level_go) level_go.GetComponent<UILabel>().text = string.Empty;
        } else {
            if (level_go) level_go.GetComponent<UILabel>().text = level.ToString();
        }
        
        GameObject up = GameObject.Find(name+"/up");
        GameObject press = GameObject.Find(name+"/press");
        // For negative stars the lock, set to alpha 0 just above because stars is not 0, is forced
        // back to fully visible, and both button states use the plain basket sprite.
        if (stars < 0) {
            if (up) up.GetComponent<UISprite>().spriteName = "basket";
            if (press) press.GetComponent<UISprite>().spriteName = "basket";
            lock_go.GetComponent<UISprite>().alpha = 1;
        }
        if (stars == 0) {
            if (up) up.GetComponent<UISprite>().spriteName = "basket-empty";
            if (press) press.GetComponent<UISprite>().spriteName = "basket-empty";
        } else if (stars > 0) {
            if (up) up.GetComponent<UISprite>().spriteName = "basket-full";
            if (press) press.GetComponent<UISprite>().spriteName = "basket-full";
        }
    }

    private void SetGate(int gate) {
        string name = gates[gate].name;
        // ++gate turns the 0-based slot into the 1-based gate number queried from GateManager; the
        // child name was read before the increment.
        int gateStatus = GateManager.GetInstance().GetGate(++gate);
        gateStatus = 1;
        
        GameObject closed = GameObject.Find(name+"/closed");
        if (closed) {
            closed.GetComponent<UISprite>().alpha = (gateStatus == 0) ? 1 : 0;
        }
        
        GameObject open = GameObject.Find(name+"/open");
        if (open) open.GetComponent<UISprite>().alpha = (gateStatus == 1) ? 1 : 0;
    }

    /// <summary>
    /// Re-runs the per-slot setup so the visuals follow progress changes made while the map is
    /// open; empty slots are skipped.
    /// </summary>
    public void ResetAllStars() {
        for (int i = 0; i < levelButtons.Length; i++) {
            if (levelButtons[i]) SetStars(i);
        }
    }
    
    /// <summary>
    /// Same refresh for gates, also skipping empty slots.
    /// </summary>
    public void ResetAllGates() {
        for (int i = 0; i < gates.Length; i++) {
            if (gates[i]) SetGate(i);
        }
    }

    void OnGUI() {
        // Debug overlay that draws only in test mode and shows the drag values that gate level
        // presses.
        if (testMode) {
            if(GUI.Button(new Rect(10,320,100,30), "+ Speed")) {
      			Debug.Log("+ Speed");
				tweenSpeed += 0.1f;
			}
            if(GUI.Button(new Rect(10,370,100,30), "- Speed")) {
      			Debug.Log("- Speed");
				tweenSpeed -= 0.1f;
			}
            GUI.Label(new Rect(10, 140, 500, 200), "dragTime=" + MapSettings.dragTime
                + "\ndragStartPos=" + MapSettings.dragStartPos
                + "\ndragStopPos=" + MapSettings.dragStopPos
                + "\ntweenSpeed=" + tweenSpeed
				+ "\ndragDistance=" + MapSettings.dragDistance
				+ "\ncurrentLevel=" + debug_currentLevel);
        }
	}
    // ********************************

    void Start()
	{
        // connect with PSDK:
        GameObject gm = GameObject.Find("PSDKSetup");
        // psdkMoreApps keeps its inspector value when the setup object is not in the scene.
        if (gm != null) {
            psdkMoreApps = gm.GetComponent<PSDKMoreApps>();
        }

		// The menu scene controller is found by name. LoadLevel, the minigame button and the L key
		// use it to switch scenes.
		sceneControl = GameObject.Find("Scene Control (menu)");
        // On the first map visit of the session the map opens on the last played level; afterwards
        // it returns to the level stored in Registry by LoadLevel.
        if (!Settings.mapStarted) {
            currentLevel = LevelManager.GetInstance().GetLastPlayedLevel();
        } else {
            currentLevel = Registry.currentLevel;
        }
        Settings.mapStarted = true;

        LevelManager lm = LevelManager.GetInstance();
        int tmp_coins = CoinManager.GetInstance().GetTotalCoins();
        Debug.LogWarning("{{{{{  coins = " + tmp_coins + "  }}}}}");

		// Must run before GoToLevel, because GoToLevel pauses and resumes the avatar tweens that
		// AnimateAvatar creates in here.
		this.FindUIElements();
		
		// hide "For Parents" window
		if (forParentsWindow) forParentsWindow.GetComponent<dfPanel>().IsVisible = false;
        
		// With useSpeed false, GoToLevel snaps the map in 0.1 s without a completion callback, so
		// opening the map loads no level.
		MapSettings.isTweening = false;
		MapSettings.testMode = testMode;
		this.GoToLevel(false);
        
        // A pending next level is moved to after 2 s. LateUpdate ignores input while nextLevelNr
        // is positive, and that move's completion runs DoLoadActions.
        if (Settings.nextLevelNr > 0) Invoke("MoveToNextLevel", 2f);
        
		Invoke("DisableWaitForDragMap", 1);
        // IdleSceneLoader and CheckInternet are attached at runtime to this object.
        gameObject.AddComponent<IdleSceneLoader>();
        gameObject.AddComponent<CheckInternet>();
    }
    
    void MoveToNextLevel() {
        // levelChanged is not updated here, so GoToLevel uses whatever value the last level press
        // left.
        currentLevel = Settings.nextLevelNr;
        GoToLevel(true);
    }
    
    void Update()
	{
        // Refreshes the coin total every frame, so purchases made in popups show at once.
        this.CoinsLabelUpd();
        
        if (moreBtn) {
            // Polls the "moreApps" location until it is ready; the more button stays hidden until
            // then.
            if (psdkMoreApps && !moreBtnIsReady) {
                moreBtnIsReady = psdkMoreApps.IsLocationReady("moreApps");
            }
            NGUITools.SetActive(moreBtn, moreBtnIsReady);
        }

        // The cart shows by default. adsRemoved hides it only in game mode 3, and when the
        // allUnlocked key exists its result replaces whatever the adsRemoved check decided.
        bool show_cart = true;
        if (PlayerPrefs.HasKey("adsRemoved")) {
            show_cart = !(Settings.gameMode == 3 &&
                PlayerPrefs.GetInt("adsRemoved").ToBool());
        }
        if (PlayerPrefs.HasKey("allUnlocked")) {
            show_cart = !PlayerPrefs.GetInt("allUnlocked").ToBool();
        }
        if (cartBtn) {
            NGUITools.SetActive(cartBtn, show_cart);
        }
    }
    // ***

	void LateUpdate()
	{
        // An open popup, the parents window or a pending next-level move blocks all map input for
        // this frame, including the debug keys.
        if (Settings.popupActive || Settings.forParentsActive) return;
        if (Settings.nextLevelNr > 0) return;
        
        // >>> Bottom Buttons
        MinigameBtnPressed();
        MoreBtnPressed();
        CartBtnPressed();
        ParentsBtnPressed();
        StrawberriesBtnPressed();
        PlayerBtnPressed();

        
        // >>> Map Navigation
        for (int i=1; i <= levelButtons.Length; i++) {
			string level_btn_name = (i < 10) ? "0"+i : ""+i;
            string container = "lvl" + level_btn_name;
            VCButtonBase press = VCButtonBase.GetInstance(container);
            if (press && press.PressEndedThisFrame) {
                if (press.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    // A release counts as a tap only if the drag was both short in time and short
                    // in distance, and no move tween is running unless in test mode.
                    if (MapSettings.dragTime < MapSettings.minDragTime
					   && MapSettings.dragDistance < MapSettings.minDragDistance
                       && (testMode || !MapSettings.isTweening)) {
                        Settings.clickedLevel = i;
                        // 
                        if (LevelManager.GetInstance().GetStars(i) == -1) {
                            FlurryStats.GetInstance().LogPrefixedEventWithParams("Levels", new Dictionary<string, string>(){
                                { "Start_Locked_Level", ""+i }
                            }, false);
                            if (OnShowStore != null) {
                                Settings.unlockPopupReferer = "unlock";
                                OnShowStore(i);
                            }
                            if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                            break;
                        } else {
                            // check unlock state:
                            Debug.LogWarning("Level"+i+" unlocked = " + LevelManager.GetInstance().GetLockStatus(i));
                            // allowDragMap is false while a bottom button is held, so a level
                            // release during that time is ignored.
                            if (!Settings.allowDragMap) break;

							// Move to the level
							int prevLevel = currentLevel;
							currentLevel = i;
							debug_currentLevel = currentLevel;
							
							// Rotate player
							this.RotatePlayer(prevLevel < currentLevel);
							// GoToLevel reads this to choose the 0.1 s tween when the same level
							// is pressed again while the map already sits on it.
							this.levelChanged = prevLevel != currentLevel;

                            // Blocks all LateUpdate input on later frames for as long as the flag
                            // stays set.
                            Settings.popupActive = true;
                            
							// useSpeed true attaches TweenComplete, so arriving at the level runs
							// DoLoadActions.
							this.GoToLevel(true);
                            
                            if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                        }
                    }
                }
            }
        }

        this.ResetBtnPressed();
        
        // for debug purposes
        if (Input.GetKeyDown(KeyCode.P)) {
			int prevLevel = currentLevel;
            currentLevel = NextLevel();
			if (prevLevel != currentLevel) {
				this.RotatePlayer(prevLevel < currentLevel);
			}
			this.GoToLevel(true);
        }
        if (Input.GetKeyDown(KeyCode.O)) {
			int prevLevel = currentLevel;
            currentLevel = PrevLevel();
			if (prevLevel != currentLevel) {
				this.RotatePlayer(prevLevel < currentLevel);
			}
			this.GoToLevel(true);
        }
		// L stores the level and asks the menu to load it directly; level 0 is the start position
		// and is never loaded.
		if (Input.GetKeyDown(KeyCode.L) && sceneControl)
		{
			Registry.currentLevel = currentLevel;
			if (currentLevel > 0)
				sceneControl.GetComponent<MenuScene>().SetAction("level");
		}
	}

	int GetGate(int currentLevel, int targetLevel)
	{
		return 0;
	}

	void LoadLevel()
	{
		// Registry.currentLevel is what Start restores when the map reopens, and what the level
		// scene receives. sceneControl must have been found.
		Registry.currentLevel = currentLevel;
		sceneControl.GetComponent<MenuScene>().SetAction("level");
	}

    void TweenComplete(TweenEvent e) {
        // Resumes the avatar bobbing that GoToLevel paused for the move.
        if (player1) HOTween.Play(player1.transform);
        if (playerPressed) HOTween.Play(playerPressed.transform);
        
        this.DoLoadActions();
    }
    
    public void DoLoadActions() {
        Debug.LogWarning("nextLevelNr = " + Settings.nextLevelNr);
        // Nothing in this block runs in test mode or without the menu controller; only the tween
        // flag handling below does.
        if (sceneControl && !testMode) {
            int showAdFromLevel = int.Parse(Settings.getGameData("showAdFromLevel", "3"));
            // Decides whether the level can be entered. For example, with showAdFromLevel 3, level
            // 2 loads whatever its lock state; level 5 loads only with lock status 1 or in game
            // mode 3.
            if (LevelManager.GetInstance().GetLockStatus(currentLevel) == 1 || Settings.gameMode == 3 || currentLevel < showAdFromLevel) {
                // A set exit flag skips loading, and control then falls through to the unlock
                // branch with its analytics and event suppressed.
                if (!Settings.exitButtonPressed) {
                    LoadLevel();
                    // >>> Flurry
                    LevelManager lm = LevelManager.GetInstance();
                    int stars = lm.GetStars(currentLevel);
                    // A level with 0 stars logs a first start; any other count logs a replay.
                    if (stars == 0) {
                        FlurryStats.GetInstance().LogPrefixedEventWithParams("Level_Start_" + currentLevel, new Dictionary<string, string>(){
                            { "Start_Level", "" + currentLevel }
                        }, false);
                    } else {
                        FlurryStats.GetInstance().LogPrefixedEventWithParams("Levels", new Dictionary<string, string>(){
                            { "Replay_Levels", "" + currentLevel }
                        }, false);
                    }
                    
                    return;
                }
            }
            
            // Reached when the level is not entered. It clears the pending next level so
            // LateUpdate accepts input again.
            Settings.nextLevelNr = 0;
            Settings.avatarInUnlockedPosition = true; // play happy by default
            // >>> Flurry
            if (!Settings.exitButtonPressed) {
                FlurryStats.GetInstance().LogPrefixedEventWithParams("Stores", new Dictionary<string, string>(){
                    { "Got_to_Store", "Level_" + currentLevel + "_Unlock_PopUp" }
                }, false);
            }
			if (!Settings.exitButtonPressed) {
				OnUnlockLevel(currentLevel);
			}
            // The exit flag is consumed here, so it affects only one arrival.
            Settings.exitButtonPressed = false;
			
			MapSettings.isTweening = false; // stop tweening on screen change
        }
        
		// Reached only when the level was not loaded. A next-level value of 1 is cleared here,
		// while the unlock branch above clears any value.
		if (testMode || Settings.nextLevelNr == 1) MapSettings.isTweening = false; // stop tweening on screen change
		if (Settings.nextLevelNr == 1) Settings.nextLevelNr = 0;        
    }
    
    private void GoToLevel(bool useSpeed = true)
	{
		// Stops any move still in progress, so a new selection replaces it instead of competing
		// with it.
		KillMapTweens();
        
        // do not rotate player:
        if (player1) HOTween.Pause(player1.transform);
        if (playerPressed) HOTween.Pause(playerPressed.transform);

		var parms = new TweenParms();
		Debug.LogWarning("%%%%% currentLevel=" + currentLevel);
		// The List indexer throws ArgumentOutOfRangeException if currentLevel has no stored
		// position.
		float x = levelPos[currentLevel].x;
		float y = levelPos[currentLevel].y;
        if (currentLevel == 0) {
				x +=  initPosDelta.x;
				y +=  initPosDelta.y;
		}
        // When the target is clamped, the marker is offset by the distance the map could not move,
        // so it still lands on the level. For example, x = -500 with minPos.x = -300 gives x =
        // -300 and a marker x of 200. With no clamping the marker returns to 0,0.
        Vector2 deltaPlayer = new Vector2();
		if (useBounds) {
			if (x < minPos.x) {
				deltaPlayer.x = minPos.x - x;
			}
			if (x > maxPos.x) {
				deltaPlayer.x = maxPos.x - x;
			}
			x = Mathf.Clamp(x, minPos.x, maxPos.x);
			if (y < minPos.y) {
				deltaPlayer.y = minPos.y - y;
			}
			if (y > maxPos.y) {
				deltaPlayer.y = maxPos.y - y;
			}
			y = Mathf.Clamp(y, minPos.y, maxPos.y);
		}
		parms.Prop("localPosition", new Vector3(x, y, 0f));
		
		float curSpeed = this.speed;
		// >>> disable tween if the point is the same
		Debug.LogWarning ("$$$ Distance="+Vector3.Distance(mapBG.transform.localPosition, new Vector3(x,y,0f)));
		// A repeat press on the level the map already shows, within 20 units, moves in 0.1 s
		// instead of the full duration.
		if (!this.levelChanged && Vector3.Distance(mapBG.transform.localPosition, new Vector3(x,y,0f)) < 20) {
			curSpeed = 0.1f;
		}
		// This multiplies the tween duration, so a 1 s move takes 5 s and a 0.1 s move takes 0.5
		// s.
		if (Settings.nextLevelNr == 1) { // increase tween speed on unlocked congratulations
			curSpeed *= 5.0f;
		}
        
        // Only timed moves attach the completion that runs DoLoadActions. isTweening then blocks
        // level presses and the player button until it is cleared.
        if (useSpeed) {
            parms.OnComplete(TweenComplete);
            MapSettings.isTweening = true;
        } else {
            if (player1) HOTween.Play(player1.transform);
            if (playerPressed) HOTween.Play(playerPressed.transform);
        }
        
		// Snap moves use a fixed 0.1 s tween instead of jumping, so the marker and map stay in
		// step.
		HOTween.To(mapBG.transform, useSpeed ? curSpeed : 0.1f, parms);
		
		// Player bg
        TweenParms parmsPlayer = new TweenParms();
		parmsPlayer.Prop("localPosition", new Vector3(deltaPlayer.x, deltaPlayer.y, player.transform.localPosition.z));
		HOTween.To(player.transform, useSpeed ? curSpeed : 0.1f, parmsPlayer);
    }

    /// <summary>
    /// Moves the map by a relative drag offset and shifts the marker by the same amount the map
    /// actually moved. For example, map x 250, offset 100 and maxPos.x 300 clamp x to 300 with a
    /// delta of -50, so the marker moves 100-50 = 50, matching the map.
    /// </summary>
    public void GoToPosition(Vector2 newPos) // fast tween
    {
        var parms = new TweenParms();
        
        var x = mapBG.transform.localPosition.x + newPos.x;
        var y = mapBG.transform.localPosition.y + newPos.y;
        
        Vector2 deltaPlayer = new Vector2(
            player.transform.localPosition.x + newPos.x,
            player.transform.localPosition.y + newPos.y);
        
        if (useBounds) {
            var oldX = x;
            x = Mathf.Clamp(x, minPos.x, maxPos.x);
            var deltaX = x - oldX;
            if (x != oldX) {
                deltaPlayer.x = player.transform.localPosition.x + newPos.x + deltaX;
            }
            var oldY = y;
            y = Mathf.Clamp(y, minPos.y, maxPos.y);
            var deltaY = y - oldY;
            if (y != oldY) {
                deltaPlayer.y = player.transform.localPosition.y + newPos.y + deltaY;
            }
        }
        
        // Only the x values are checked; a NaN there leaves both transforms where they are.
        if (float.IsNaN(x) || float.IsNaN(deltaPlayer.x)) {
            return;
        }
        
        parms.Prop("localPosition", new Vector3(x, y, 0f));
        HOTween.To(mapBG.transform, this.dragSpeed, parms);

        TweenParms parmsPlayer = new TweenParms();
        parmsPlayer.Prop("localPosition", new Vector3(
            deltaPlayer.x, deltaPlayer.y, player.transform.localPosition.z));
        HOTween.To(player.transform, this.dragSpeed, parmsPlayer);
    }
    
    /// <summary>
    /// Same offset and clamp calculation as GoToPosition, but it lasts tweenSpeed seconds and eases
    /// out, for a gliding stop after a drag.
    /// </summary>
    public void GoToPositionSlow(Vector2 newPos) // slow tween
    {
        var parms = new TweenParms();
        
        var x = mapBG.transform.localPosition.x + newPos.x;
        var y = mapBG.transform.localPosition.y + newPos.y;
        
        Vector2 deltaPlayer = new Vector2(
            player.transform.localPosition.x + newPos.x,
            player.transform.localPosition.y + newPos.y);
        
        if (useBounds) {
            var oldX = x;
            x = Mathf.Clamp(x, minPos.x, maxPos.x);
            var deltaX = x - oldX;
            if (x != oldX)
            {
                deltaPlayer.x = player.transform.localPosition.x + newPos.x + deltaX;
            }
            var oldY = y;
            y = Mathf.Clamp(y, minPos.y, maxPos.y);
            var deltaY = y - oldY;
            if (y != oldY)
            {
                deltaPlayer.y = player.transform.localPosition.y + newPos.y + deltaY;
            }
        }
    
        if (float.IsNaN(x) || float.IsNaN(deltaPlayer.x)) {
            return;
        }
        
        parms.Prop("localPosition", new Vector3(x, y, 0f));
        parms.Ease(EaseType.EaseOutQuad);
        HOTween.To(mapBG.transform, this.tweenSpeed, parms);
        
        TweenParms parmsPlayer = new TweenParms();
        parmsPlayer.Prop("localPosition", new Vector3(deltaPlayer.x, deltaPlayer.y, player.transform.localPosition.z));
        parmsPlayer.Ease(EaseType.EaseOutQuad);
        HOTween.To(player.transform, this.tweenSpeed, parmsPlayer);
    }

    /// <summary>
    /// Stops every tween on the background and the marker. GoToLevel calls it first so an in-flight
    /// move cannot override the new target.
    /// </summary>
    public void KillMapTweens()
	{
		HOTween.Kill(mapBG.transform);
		HOTween.Kill(player.transform);
	}
    
    /// <summary>
    /// Clamps at the last stored position. For example, with 11 positions (0..10) and currentLevel
    /// 10, the result stays 10.
    /// </summary>
    int NextLevel()
	{
		int nextLevel;
		if (currentLevel < levelPos.Count-1) {
			nextLevel = currentLevel+1;
		} else {
			nextLevel = levelPos.Count-1;
		}
		return nextLevel;
	}
	
	/// <summary>
	/// Clamps at 0, the start position.
	/// </summary>
	int PrevLevel()
	{
		int prevLevel;
		if (currentLevel > 0) {
			prevLevel = currentLevel-1;
		} else {
			prevLevel = 0;
		}
		return prevLevel;
	}
	
	void CheckDirection()
	{
		// Flips forward when the current level reaches either end of levelPos while moving toward
		// that end.
		if (currentLevel == levelPos.Count-1 && forward) {
			ChangeDirection();
		}
		if (currentLevel == 0 && !forward) {
			ChangeDirection();
		}
	}
	
	void ChangeDirection()
	{
		forward = !forward;
	}
	
	void RotatePlayer(bool fw)
	{
    }
    
    private void MinigameBtnPressed() {
        // Common button pattern: holding the button blocks level taps, a release over the button
        // performs its action, and any release re-allows map taps after 0.1 s.
        var btn = VCButtonBase.GetInstance("MinigameB");
        if (btn) {
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Settings.miniGameIsOn = true;
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "Mini_Game" }
                    }, false);
                    
                    // Disables the bottom buttons' colliders before the scene switch so no second
                    // press fires during it.
                    EnableMapButtons(false);
                    sceneControl.GetComponent<MenuScene>().SetAction("minigame");
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false; // "Disable" after pressed start, in this case will not work if do it after pressed end
        }
    }
    
    private void MoreBtnPressed() {
        var btn = VCButtonBase.GetInstance("MoreB");
        if (btn) {
            if (btn.PressEndedThisFrame){
                // In the editor a release counts even if the touch left the button.
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Debug.LogWarning("MoreB pressed at > " + Time.time);
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "More_Apps" }
                    }, false);
                    // Showing the more-apps view is left to whoever subscribes; with no subscriber
                    // only the sound and analytics run.
                    if (OnShowApps != null) {
                        OnShowApps();
                    }
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false;
        }
    }
    
    private void CartBtnPressed() {
        var btn = VCButtonBase.GetInstance("CartB");
        if (btn) {
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Debug.LogWarning("CartB pressed at > " + Time.time);
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "Store" }
                    }, false);
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Stores", new Dictionary<string, string>(){
                        { "Got_to_Store", "Map_Store" }
                    }, false);
                    int firstLockedLevel = LevelManager.GetInstance().GetFirstLockedLevel();
                    if (OnShowStore != null) {
                        // The referer tells the store popup where it was opened from; 0 means no
                        // specific level.
                        Settings.unlockPopupReferer = "map";
                        OnShowStore(0);
                    }
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false;
        }
    }
    
    /// <summary>
    /// Invoke calls this by its name string, so renaming it means changing every Invoke call that
    /// uses it.
    /// </summary>
    private void AllowDragMap() {
        Settings.allowDragMap = true;
    }
    
    private void ParentsBtnPressed() {
		var btn = VCButtonBase.GetInstance("ParentsB");
		if (btn) {
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Debug.LogWarning("ParentsB pressed at > " + Time.time);
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "For_Parents" }
                    }, false);
                    
                    EnableMapButtons(false);
                    // Setting this flag makes LateUpdate skip all map input while the parents
                    // panel is open.
                    Settings.forParentsActive = true;
                    if (forParentsWindow) forParentsWindow.GetComponent<dfPanel>().IsVisible = true;
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false;
        }
    }
    
    private void StrawberriesBtnPressed() {
        var btn = VCButtonBase.GetInstance("StrawberriesB");
        if (btn) {
            bool clickEnabled = true;
            // Once the key exists, its value decides whether a tap opens the store; a release
            // still re-enables map taps either way.
            if (PlayerPrefs.HasKey("disableClickOnStrawberries")) {
                clickEnabled = !PlayerPrefs.GetInt("disableClickOnStrawberries").ToBool();
            }
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    if (clickEnabled) {
                        Debug.LogWarning("StrawberriesB pressed at > " + Time.time);
                        if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                        FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                            { "General_Clicks", "Coins_Bar" }
                        }, false);
                        FlurryStats.GetInstance().LogPrefixedEventWithParams("Stores", new Dictionary<string, string>(){
                            { "Got_to_Store", "Stars_Bar" }
                        }, false);
                        if (OnShowStore != null) {
                            Settings.unlockPopupReferer = "bar";
                            OnShowStore(0);
                        }
                    }
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false;
        }
    }
    
    private void PlayerBtnPressed() {
        // Ignored while a level move runs, so it cannot interrupt one.
        if (MapSettings.isTweening) return;
        var btn = VCButtonBase.GetInstance("PlayerB");
        if (btn) {
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Debug.LogWarning("PlayerB pressed at > " + Time.time);
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "Character_Selection" }
                    }, false);
                    
                    // Clearing levelChanged lets GoToLevel use the 0.1 s tween when already
                    // centred. Because the move is timed, its completion also runs DoLoadActions
                    // for the current level.
                    this.levelChanged = false;
                    GoToLevel(true);
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                }
                Invoke("AllowDragMap", 0.1f); // Disable map after delay on android
            }
            if (btn.Pressed) Settings.allowDragMap = false;
        }
    }
    
    /// <summary>
    /// Unlike the other bottom buttons, this one does not touch allowDragMap.
    /// </summary>
    private void ResetBtnPressed() {
		var btn = VCButtonBase.GetInstance("ResetB");
		if (btn) {
            if (btn.PressEndedThisFrame){
                if (btn.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
                    Debug.LogWarning("ResetB pressed at > " + Time.time);
                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){
                        { "General_Clicks", "Reset" }
                    }, false);
                    if (OnResetPopup != null) {
                        OnResetPopup();
                    }
                    if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                }
            }
        }
    }

    /// <summary>
    /// Finds each UI object by name, replacing inspector references, then rescales each button
    /// found and stores it in its fixed slot in buttons.
    /// </summary>
    private void FindUIElements() {
        // Buttons and Labels
        chooseBtn = GameObject.Find("Choose Button");
        if (chooseBtn) {
            // Rescale
            RescaleChooseBtn();
            
            buttons[0] = chooseBtn;
        }
        
        minigameBtn = GameObject.Find("Minigame Button");
        if (minigameBtn) {
            RescaleMinigameBtn();
            
            buttons[1] = minigameBtn;
        }
        
        moreBtn = GameObject.Find("More Button");
        if (moreBtn) {
            RescaleMoreBtn();
            
            buttons[2] = moreBtn;
        }
        
        cartBtn = GameObject.Find("Cart Button");
        if (cartBtn) {
            // The key's presence alone deactivates the cart here; its stored value is not read.
            if (PlayerPrefs.HasKey("hideCartButton")) {
                bool cartHidden = true;
                cartBtn.SetActive(!cartHidden);
            }
            // Rescale
            RescaleCartBtn();
            
            buttons[3] = cartBtn;
        }

        parentsBtn = GameObject.Find("Parents Button");
        if (parentsBtn) {
            buttons[4] = parentsBtn;
        }
        
        coinsPanel = GameObject.Find("Coins Panel");
        if (coinsPanel) {
            // Rescale
            RescaleCoinsPanel();
            
            buttons[5] = coinsPanel;
        }
                
        coinsLabel = GameObject.Find("coins-lbl");
        
        // Players
        player1 = GameObject.Find("player1");
        player2 = GameObject.Find("player2");
        player3 = GameObject.Find("player3");
        player4 = GameObject.Find("player4");
        playerPressed = GameObject.Find("player-pressed");
        // The avatar sprite is chosen before the bobbing tween starts on the same object.
        SelectPlayer();
        AnimateAvatar();
        
        // For parents panel
        if (!forParentsWindow) {
            forParentsWindow = GameObject.Find("UI Root/Panel");
            if (forParentsWindow) {
                forParentsWindow.GetComponent<dfPanel>().IsVisible = false;
            }
        }
        
        // mini game
        minigameWhite = GameObject.Find("Minigame white");
        if (minigameWhite) {
            minigameWhite.GetComponent<UISprite>().alpha = 0.8f;
            GlowMinigameBtn();
        }
        
        // Sounds
        sounds = GameObject.Find("Sounds");
    }

    public void SelectPlayer() {
        if (player1) {
            // The stored player id is 0-based, so id 0 selects sprite "avatar1".
            int selectedPlayer = Registry.active_player_id+1;
            player1.GetComponent<UISprite>().spriteName = "avatar"+selectedPlayer;
        }
    }
    
    private void CoinsLabelUpd() {
        if (coinsLabel) {
            coinsLabel.GetComponent<UILabel>().text = CoinManager.GetInstance().GetTotalCoins().ToString();
        }
    }
    
    /// <summary>
    /// Scales the position by the same ratio as the button's scale and mirrors x into y. For
    /// example, old scale 1, x -400 and new scale 0.5 give po = -200 and a position of (-200, 200).
    /// </summary>
    void RescaleChooseBtn() {
        float oldScale = chooseBtn.transform.localScale.x;
        float oldPosX = chooseBtn.transform.localPosition.x;
        float newScaleFactor = chooseScaleF;
        chooseBtn.transform.localScale = new Vector3(newScaleFactor, newScaleFactor, 1f);
        // and reposition:
        float po = oldPosX * newScaleFactor / oldScale;
        chooseBtn.transform.localPosition = new Vector3(po, -po, chooseBtn.transform.localPosition.z);
    }
    
    void RescaleMinigameBtn() {
        float oldScale = minigameBtn.transform.localScale.x;
        float oldPosY = minigameBtn.transform.localPosition.y;
        float newScaleFactor = minigameScaleF;
        minigameBtn.transform.localScale = new Vector3(newScaleFactor, newScaleFactor, 1f);
        // and reposition:
        float po = oldPosY * newScaleFactor / oldScale;
        // x is forced to 0, centring the button horizontally; only y scales.
        minigameBtn.transform.localPosition = new Vector3(0f, po, minigameBtn.transform.localPosition.z);
    }

    void RescaleMoreBtn() {
        float oldScale = moreBtn.transform.localScale.x;
        float oldPosY = moreBtn.transform.localPosition.y;
        float newScaleFactor = minigameScaleF;
        moreBtn.transform.localScale = new Vector3(newScaleFactor, newScaleFactor, 1f);
        // and reposition:
        float po = oldPosY * newScaleFactor / oldScale;
        // For example, y -300, old scale 1 and new scale 0.65 give po = -195 and a position of
        // (-273, -234).
        moreBtn.transform.localPosition = new Vector3(po * 1.4f, po * 1.2f, moreBtn.transform.localPosition.z);
    }
    
    void RescaleCartBtn() {
        float oldScale = cartBtn.transform.localScale.x;
        float oldPosY = cartBtn.transform.localPosition.y;
        float newScaleFactor = minigameScaleF;
        cartBtn.transform.localScale = new Vector3(newScaleFactor, newScaleFactor, 1f);
        // and reposition:
        float po = oldPosY * newScaleFactor / oldScale;
        // Mirrors the more button across x: the same example gives (273, -234).
        cartBtn.transform.localPosition = new Vector3(-po * 1.4f, po * 1.2f, cartBtn.transform.localPosition.z);
    }
    
    void RescaleCoinsPanel() {
        float oldScale = coinsPanel.transform.localScale.x;
        float oldPosX = coinsPanel.transform.localPosition.x;
        float newScaleFactor = coinsPanelScaleF;
        coinsPanel.transform.localScale = new Vector3(newScaleFactor, newScaleFactor, 1f);
        // and reposition:
        float po = oldPosX * newScaleFactor / oldScale;
        // For example, x 600 with the scale going from 1 to 0.5 gives po = 300 and a position of
        // (300, 140).
        coinsPanel.transform.localPosition = new Vector3(po, po / 2 - 10, coinsPanel.transform.localPosition.z);
    }
    
    void GlowMinigameBtn() {
        if (minigameWhite) {
            UISprite s = minigameWhite.GetComponent<UISprite>();
            TweenParms parms = new TweenParms();
            parms.Prop("alpha", 0f);
            parms.Ease(EaseType.EaseOutSine);
            // 17 yoyo loops of 0.65 s fade out and back; the odd count ends faded, after about 11
            // s.
            parms.Loops(17, LoopType.Yoyo);
            HOTween.To(s, 0.65f, parms);
        }
    }
    
    public void EnableMapButtons(bool enable_btn) {
        for (int i=0; i<buttons.Length; i++) {
            if (buttons[i]) {
                // Only the colliders change, so the buttons stay visible but stop receiving
                // touches; empty slots are skipped.
                buttons[i].collider.enabled = enable_btn;
            }
        }
    }

    /// <summary>
    /// The parameterless overloads fit the Action-style events subscribed in OnEnable.
    /// </summary>
    public void DisableMapButtons() {
        EnableMapButtons(false);
    }
    public void EnableMapButtons() {
        EnableMapButtons(true);
    }
    
    private void AnimateAvatar() {
        TweenParms parms = new TweenParms();
        // One shared TweenParms drives an endless yoyo for the avatar and its pressed state;
        // GoToLevel pauses and resumes these by target transform.
        parms.Prop("localPosition", new Vector3(4f, 15f, 0f));
        parms.Ease(EaseType.EaseInBack);
        parms.Loops(-1, LoopType.Yoyo);
        if (player1) HOTween.To(player1.transform, 0.75f, parms);
        if (playerPressed) HOTween.To(playerPressed.transform, 0.75f, parms);
    }
	
	private void DisableWaitForDragMap() {
		// Invoked one second after Start.
		Settings.waitForDragMap = false;
	}

    private void appsLocationLoaded() {
        Settings.appsLocationLoaded = true;
    }

    // ************
    void OnEnable()
    {
        // Each subscription is removed in OnDisable, so a disabled or destroyed map gets no
        // callbacks. An interstitial disables the bottom buttons and closing more-apps re-enables
        // them.
        PSDKAdMob.didDisplayInterstitial += DisableMapButtons;
        PSDKMoreApps.OnAppsLocationLoaded += appsLocationLoaded;
        PSDKMoreApps.OnAppsClosed += EnableMapButtons;
    }
    void OnDisable() {
        PSDKAdMob.didDisplayInterstitial -= DisableMapButtons;
        PSDKMoreApps.OnAppsLocationLoaded -= appsLocationLoaded;
        PSDKMoreApps.OnAppsClosed -= EnableMapButtons;
    }
    
    void PlayBtnSound() {
        if (sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
    }
}
