/*
 * Drives a character-selection popup. MenuScene's OnChoosePlayer event slides an unlock panel in,
 * and each frame the code polls named virtual buttons to select an unlocked character, buy a
 * locked one with coins, or open a dialog when coins fall short. Registry.active_player_id holds a
 * zero-based index, while PlayerManager and the button names use one-based ids, so each call site
 * shifts by one. After a choice the panel is tweened away, the dark backdrop is hidden and the map
 * is told to refresh its player. Shared Settings flags gate both the polling and the back-button
 * close.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using MDFlurry;

public class ChooseUI : MonoBehaviour
{
	private const float POPUP_SHOW_DURATION = 1f;

	public GameObject unlockPanel;
	public GameObject blackBg;
	public GameObject[] players = new GameObject[4];
	public GameObject[] standingPlayers = new GameObject[4];
	
	public GameObject gameMap;

	public GameObject map;
	
	GameObject chooseUp;
	GameObject choosePress;
	
	//dialogUI
	public GameObject dialog;
	public DialogUI dialogUI;
	
	GameObject sounds;
	
	int sW;
	int sH;
	public float scaleFactor = 0.8f;
	

	/// <summary>
	/// The scale kept is the last assignment, 1.2 * sH / 800, so a 1600-pixel-tall screen gets 2.4
	/// and an 800-pixel one 1.2. The panel is scaled here only if the inspector assigned it;
	/// FindUIElements scales it when it has to look it up.
	/// </summary>
	void Awake()
	{
		bool is_1080p = true;
		Dictionary<string,int> screenResolution = MDUtils.GetResolution();

		sW = screenResolution["width"];
		sH = screenResolution["height"];
		
		
		
		if( sH > 1500 && is_1080p ){
			scaleFactor = 1.9f;
			is_1080p = false;
		}
		if( sH >700 && is_1080p){
			scaleFactor = 1.2f;
		}
		
		scaleFactor = 1.2f * sH/800;

		if (unlockPanel) {
			unlockPanel.transform.localScale *= scaleFactor;		
		}
	}

	// Use this for initialization
	void Start()
	{
		if( unlockPanel){
			NGUITools.SetActive(unlockPanel, true);
		}
		ShowBlackBg(false);
		FindUIElements();
		// PlayerManager stores a one-based id, and the registry wants a zero-based index.
		Registry.active_player_id = PlayerManager.GetInstance().GetLastActivePlayer() - 1;
		SetupPlayerButtons();
		if (map) {
			map.GetComponent<GameMap>().SelectPlayer();
		}
		// Parks the panel off-screen at offset 2 and clears popupActive, so the popup starts
		// hidden.
		Show(false);
	}
	
	/// <summary>
	/// Each subscription is removed in OnDisable, so no handler stays attached to these static
	/// events after the object is disabled.
	/// </summary>
	void OnEnable()
	{
		MenuScene.OnChoosePlayer+=HandleChoosePlayer;
		DialogUI.OnBuyPlayer+=HandleBuyPlayer;
		BackButtonListener.OnBackPressed+=CloseUnlockPanel;
	}
	
	void OnDisable()
	{
		MenuScene.OnChoosePlayer-=HandleChoosePlayer;
		DialogUI.OnBuyPlayer-=HandleBuyPlayer;
		BackButtonListener.OnBackPressed-=CloseUnlockPanel;
	}

	// Update is called once per frame
	void Update()
	{
		// No buttons are polled while Settings.nextLevelNr is positive or another dialog is open.
		if( Settings.nextLevelNr >0){
			return;
		}
		if( Settings.dialogActive || Settings.forParentsActive){
			return;
		}
		
		CloseBtnPressed();

		// i is one-based to match the button names Player1B to Player4B.
		for (int i = 1; i <= players.Length; i++) {
			VCButtonBase button = VCButtonBase.GetInstance("Player" + i + "B");
			if( button != null && button.PressEndedThisFrame){
				if (button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
					


					if (sounds) {
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}
					// Player 1 is never checked for a lock. A lock status of 0 means locked.
					if (i > 1 && PlayerManager.GetInstance().GetLockStatus(i) == 0) {
                        FlurryStats.GetInstance().LogPrefixedEventWithParams("Character_Selection", new Dictionary<string, string>() {{"Selecting_Locked_Character", Settings.playerNames[i - 1]}});
						//1. Does the user have enough coins to unlock the chosen player?
						if( CoinManager.GetInstance().CanUseCoins(PlayerManager.GetInstance().GetPrice(i))){
                            FlurryStats.GetInstance().LogPrefixedEventWithParams("Character_Selection", new Dictionary<string, string>() {{"Purchasing_Character", Settings.playerNames[i - 1]}});
							if( dialogUI != null){
								HandleBuyPlayer(i-1);
								break;
							}
						}
						else{
							// Without enough coins, the dialog opens with mode 1. The loop breaks
							// in this branch whether or not dialogUI exists, so a locked character
							// is not selected.
							if( dialogUI!=null){
								dialogUI.ShowDialog(i-1, 1);
								break;
							}
							break;
						}
					}

                    FlurryStats.GetInstance().LogPrefixedEventWithParams("Character_Selection", new Dictionary<string, string>() { { "Selecting_Unlocked_Character", Settings.playerNames[i - 1] } });
					SelectPlayer(i);
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// id is zero-based, from DialogUI.OnBuyPlayer or from Update. For id 2, player 3's price is
	/// spent, player 3 is unlocked, and then selected.
	/// </summary>
	void HandleBuyPlayer(int id)
	{
		int playerIdChosen = id+1;
		Debug.LogWarning("Tadam!!! > id="+id);
		CoinManager.GetInstance().UseCoins(PlayerManager.GetInstance().GetPrice(playerIdChosen));
		PlayerManager.GetInstance().Unlock(playerIdChosen, 1);
		FlurryStats.GetInstance().LogPrefixedEventWithParams("Economy", new Dictionary<string, string>() { { "Spending_Strawberries", "Character_" + Settings.playerNames[id] } });
		Debug.LogWarning("Player_"+playerIdChosen+" unlocked!");
		SelectPlayer(playerIdChosen);
		if(null!=sounds){
			
			sounds.GetComponent<Sounds>().PlayChingChingAudio(Camera.main.gameObject);
		}
		
	}


	void SelectPlayer(int id)
	{
		Debug.LogWarning("Player " + id + " selected.");
		Registry.active_player_id = id - 1;
		PlayerManager.GetInstance().SetLastActivePlayer();
		SetupPlayerButtons();
		// Running tweens are killed first so that a show tween still in progress does not fight
		// the hide tween started next.
		HOTween.Kill(unlockPanel.GetComponent<UIAnchor>());
		HOTween.Kill(blackBg.GetComponent<UIPanel>());
		HidePanel();
		ShowBlackBg(false);


		if (map) {
			map.GetComponent<GameMap>().SelectPlayer();
		}
	}

	public void ResetPlayers()
	{
		Registry.active_player_id = 0;
		PlayerManager.GetInstance().SetLastActivePlayer();
		SetupPlayerButtons();


		if (map) {
			map.GetComponent<GameMap>().SelectPlayer();
		}
	}

	void Show(bool show)
	{
		if (unlockPanel) {
			// A y offset of 2 keeps the anchored panel out of view; 0 puts it in place.
			unlockPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, (show ? 0 : 2));			
		}
		Settings.popupActive = show;


	}

	void ShowBlackBg(bool show)
	{
		if (blackBg) {
			NGUITools.SetActive(blackBg, show);
			if (show) {
				// Alpha starts at 0 and fades to Settings.BLACK_BG_ALPHA over half a second.
				blackBg.GetComponent<UIPanel>().alpha = 0f;
			
				//Add tween.
				TweenParms parms = new TweenParms();
				parms.Prop("alpha", Settings.BLACK_BG_ALPHA);
			
				HOTween.To(blackBg.GetComponent<UIPanel>(), 0.5f, parms);
			}
		}
	}

	void CloseBtnPressed()
	{
		VCButtonBase closeBut = VCButtonBase.GetInstance("ChooseCloseB");
		if (closeBut != null && closeBut.PressEndedThisFrame) {
			 
			if (closeBut.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				Debug.LogWarning("ChooseCloseB pressed at > "+Time.time);
				HOTween.Kill(unlockPanel.GetComponent<UIAnchor>());
				HOTween.Kill(blackBg.GetComponent<UIPanel>());
				HidePanel();
				ShowBlackBg(false);
				
				if (sounds) {
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
				
				
			}
		}
	}
	
	void CloseUnlockPanel()
	{
		// Only acts while the choosePlayer popup is registered. dialogUILocked is cleared after
		// every back press, so one locked press blocks just one close.
		if (Settings.activePopups.Contains("choosePlayer") && !Settings.dialogUILocked) {
			HOTween.Kill(unlockPanel.GetComponent<UIAnchor>());
			Show(false);
			ShowBlackBg(false);
			Settings.activePopups.Remove("choosePlayer");
			
			
		}
		Settings.dialogUILocked = false;	
	}

	void HidePanel()
	{
		// Snaps to offset 0, tweens to 1.25 over one second, then PopupIsHidden moves the panel to
		// offset 2 and clears popupActive.
		unlockPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, 0);
		
		//Add tween.
		TweenParms parms = new TweenParms();
		parms.Prop("relativeOffset", new Vector2(0, 1.25f));
		parms.OnComplete(PopupIsHidden);		
		
		HOTween.To(unlockPanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, parms);
	}

	void PopupIsHidden()
	{
		Show(false);
	}

	void HandleChoosePlayer() {
		// popupActive is set here directly, while the panel slides from offset 1 down to 0.
		Settings.popupActive = true;
		Settings.activePopups.Add("choosePlayer");
			ShowBlackBg(true);
			unlockPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, 1);
			
			//Add tween.
			TweenParms parms = new TweenParms();
			parms.Prop("relativeOffset", new Vector2(0, 0));
			HOTween.To(unlockPanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, parms);
	}

	void UnlockGate() {
		// Sets the currently active gate to status 1, then makes the map redraw all gates.
		GateManager.GetInstance().SetGate(MapSettings.activeGate, 1);
		if (map) {
			map.GetComponent<GameMap>().ResetAllGates();
		}
	}

	void UnlockAllGates() {
		GateManager.GetInstance().UnlockAll();
		if (map) {
			map.GetComponent<GameMap>().ResetAllGates();
		}
	}

	/// <summary>
	/// Finds each button's children by path under the button's name. The active index gets the
	/// "-active" background and a name sprite ending in "-on"; the others get plain sprites.
	/// </summary>
	void SetupPlayerButtons() {
		for (int i = 0; i < players.Length; i++) {
			if (players[i]) {
				GameObject up = GameObject.Find(players[i].name + "/up");
				if (up) {

					up.GetComponent<UISprite>().spriteName = (i == Registry.active_player_id ? "player-bg-active" : "player-bg");
				}
				GameObject press = GameObject.Find(players[i].name + "/pressed");
				if (press) {

					press.GetComponent<UISprite>().spriteName = (i == Registry.active_player_id ? "player-bg-active" : "player-bg");
				}
				GameObject name = GameObject.Find(players[i].name + "/name");
				if (name) {
					// The base name is cut from the current sprite so that repeated calls do not
					// stack "-on" suffixes.
					string baseSpriteName = GetPlayerName(name.GetComponent<UISprite>().spriteName);
					name.GetComponent<UISprite>().spriteName = (i == Registry.active_player_id ? baseSpriteName + "-on" : baseSpriteName);

				}

				GameObject priceLabel = GameObject.Find(players[i].name + "/price-to-unlock-lbl");
				if (priceLabel) {
					int price = PlayerManager.GetInstance().GetPrice(i + 1);
					priceLabel.GetComponent<UILabel>().text = price.ToString();
					// The price label and lock icon are hidden only when the lock status is 1.
					priceLabel.GetComponent<UILabel>().alpha = PlayerManager.GetInstance().GetLockStatus(i + 1) == 1 ? 0 : 1;
				}

				GameObject lockSprite = GameObject.Find(players[i].name + "/character-lock");
				if (lockSprite) {
					lockSprite.GetComponent<UISprite>().alpha = PlayerManager.GetInstance().GetLockStatus(i+1) == 1 ? 0 : 1;
				}
			}
		}
		int pid = Registry.active_player_id + 1;
		if (chooseUp) {
			chooseUp.GetComponent<UISprite>().spriteName = "choose-player" + pid;
		}
		if (choosePress) {
			choosePress.GetComponent<UISprite>().spriteName = "choose-player" + pid;
		}
		for (int i = 0; i < standingPlayers.Length; i++) {
			if(standingPlayers[i]) {
				// The standing figure on the map is hidden for the selected character and shown
				// for the rest.
				NGUITools.SetActive(standingPlayers[i], (i != Registry.active_player_id));
			}
		}
	}

	public void EnablePlayerButtons(bool enable_btn) {
		for (int i = 0; i < players.Length; i++) {
			if(players[i]) {
				// Toggling colliders lets callers block taps on every character button at once.
				players[i].collider.enabled = enable_btn;	
			}
		}
	}

	void FindUIElements() {
		if (!unlockPanel) {
			unlockPanel = GameObject.Find("Unlock (C)");
			if (unlockPanel) {
				unlockPanel.transform.localScale *= scaleFactor;
			}
		}
		chooseUp = GameObject.Find("Choose Button/up");
		choosePress = GameObject.Find("Choose Button/press");
		// These fixed scene paths overwrite whatever the inspector put in standingPlayers, in
		// index order 0 to 3.
		standingPlayers[0] = GameObject.Find("MapBG/emma_2"); 
		standingPlayers[1] = GameObject.Find("MapBG/kim"); 
		standingPlayers[2] = GameObject.Find("MapBG/Eva"); 
		standingPlayers[3] = GameObject.Find("MapBG/mike"); 
		map = GameObject.Find("Map");
		
		dialog = GameObject.Find("DialogUI");
        if (null != dialog){
         	dialogUI = dialog.GetComponent<DialogUI>();
        }         
        sounds = GameObject.Find("Sounds");
	}

	string GetPlayerName(string sName)
	{
		// "-"[0] is the char '-'. For example, "player-1-on" splits into three parts and returns
		// "player-1". Fewer than two parts return an empty string.
		string[] sPlayername = sName.Split("-"[0]);
		
		string sRetVal = string.Empty;
		
		if (sPlayername.Length > 1) {
			sRetVal = sPlayername[0] + "-" + sPlayername[1];			
		}
		
		return sRetVal;
	}
	
}
