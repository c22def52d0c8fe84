/*
 * Runs a reset popup that each frame polls named virtual buttons and, when a press ends on a
 * button (or always in editor mode), resets one kind of saved progress, refreshes the map or
 * character chooser, hides the popup and plays a click sound. The popup is shown only through the
 * GameMap.OnResetPopup event, which is subscribed while the component is enabled and slides the
 * panel in with a tween. Hiding only moves the panel's anchor offset; the panel stays active.
 * Settings.popupActive mirrors whether the popup is showing, so other code can tell it is open.
 */
using UnityEngine;
using Holoville.HOTween;

public class ResetUI : MonoBehaviour
{
	public GameObject popupPanel;
	public GameObject map;
	public GameObject choose;
	
	/// <summary>
	/// Kept at 0.8 unless Awake picks a larger value for a bigger screen.
	/// </summary>
	public float scaleFactor = 0.8f; //popup scale factor
	private GameObject sounds;
	
	private const float POPUP_SHOW_DURATION = 0.7f;
	
	// Use this for initialization
	void Awake()
	{
		//adjust the popup size based on device
		bool adjustScale = true;
		// Editor and desktop player builds keep the default scale, because adjustScale starts
		// false there and both height checks are skipped.
		if (Application.platform == RuntimePlatform.OSXEditor ||
		    Application.platform == RuntimePlatform.OSXPlayer ||
		    Application.platform == RuntimePlatform.WindowsEditor)
		{
			adjustScale = false;
		}
	
		//ipad air/retina	
		if(Screen.currentResolution.height > 1500 && adjustScale){
			// For example, a 2048-pixel-high screen gets 1.9, and clearing adjustScale stops the
			// next check from lowering it to 1.2.
			scaleFactor = 1.9f;
			adjustScale = false;
		}					
		
		//ipad, galaxy tab
		if(Screen.currentResolution.height > 700 && adjustScale)
			scaleFactor = 1.2f;
						
		// The scale is multiplied in here only for an assigned panel; a panel found later by name
		// is scaled in FindUIElements instead, so either way it is scaled once.
		if(popupPanel){			
			popupPanel.transform.localScale *= scaleFactor;
		}
	}

	// Use this for initialization
	void Start ()
	{
		if(popupPanel)
		{
			// The panel is activated and then moved out of view by Show(false), so it is ready for
			// the slide-in tween without being visible.
			NGUITools.SetActive(popupPanel, true);
		}	

		FindUIElements();
		Show (false);
	}
	
	void OnEnable()
	{
		GameMap.OnResetPopup += HandResetPopup;
	}
	
	void OnDisable()
	{
		GameMap.OnResetPopup -= HandResetPopup;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each handler polls its own button, so more than one action could run in the same frame.
		CloseBtnPressed();
		ResetStarsBtnPressed();	
		ResetCoinsBtnPressed();
		ResetGatesBtnPressed();
		ResetPlayersBtnPressed();
		UnlockAllBtnPressed();
		ResetIAPBtnPressed();
	}
	
	void Show(bool show){
		if(popupPanel)
		{			
			// Offset 0 anchors the panel in place; offset 2 moves it out of view while it stays
			// active.
			popupPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, show ? 0 : 2);
		}	
		
		Settings.popupActive = show;
	}
	
	void CloseBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetCloseB");
		if(b && (b.PressEndedThisFrame)){ 
			// The action runs only if the touch was still over the button when it was released, or
			// in editor mode.
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()){
				Debug.LogWarning("ResetCloseB pressed at > "+Time.time+", touch="+b.TouchWasCollidingWhenPressEnded);										
				Show (false);
				
				//play sound
				if(sounds){
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}															
			}
		}		
	}
	
	void ResetStarsBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetStarsB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("ResetStarsB pressed at > "+Time.time);				
					// The saved level progress is reset first, and the map then redraws its stars
					// from that state.
					LevelManager.GetInstance().Reset();		
					
					//reset all stars on the map
					if(map && map.GetComponent<GameMap>()){
						map.GetComponent<GameMap>().ResetAllStars();
					}
					
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}				
			}
		}		
	}
	
	void ResetCoinsBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetCoinsB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("ResetCoinsB pressed at > "+Time.time);				
					CoinManager.GetInstance().ResetCoins();
			
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}
			}
		}		
	}	
	
	void ResetGatesBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetGatesB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("ResetGatesB pressed at > "+Time.time);				
					GateManager.GetInstance().Reset();
					
					//reset all gates on the map
					if(map){						
						// Unlike the star handlers, this call does not check that the map has a
						// GameMap component.
						map.GetComponent<GameMap>().ResetAllGates();
					}				
					
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}
			}
		}		
	}	
	
	void ResetPlayersBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetPlayersB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("ResetPlayersB pressed at > "+Time.time);				
					PlayerManager.GetInstance().Reset();
					
					//reset the unlocked characters
					if(choose){
						// The chooser's unlocked characters are refreshed after PlayerManager has
						// reset.
						choose.GetComponent<ChooseUI>().ResetPlayers();
					}
					
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}
			}
		}		
	}		
	
	void UnlockAllBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("UnlockAllB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("UnlockAllB pressed at > "+Time.time);				
					// Unlocking all levels still calls ResetAllStars, which redraws the map's
					// stars from the new level state.
					LevelManager.GetInstance().UnlockAll();
					
					//reset all stars on the map
					if(map && map.GetComponent<GameMap>()){
						map.GetComponent<GameMap>().ResetAllStars();
					}
					
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}
			}
		}		
	}	
	
	void ResetIAPBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("ResetIAPB");
		if(b){
			if(b.PressEndedThisFrame)
			{
				if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
				{
					Debug.LogWarning("ResetIAP pressed at > "+Time.time);				

					//reset in-app purchases
					PlayerPrefs.SetInt("disableClickOnStrawberries", 0);
					// Each purchase flag is written as 0 in PlayerPrefs, so code that reads these
					// keys sees the purchases as not made.
					PlayerPrefs.SetInt("hideCartButton",0);
					PlayerPrefs.SetInt("disableInGameVideoButton", 0);
					PlayerPrefs.SetInt("disableUnlockAllButton", 0);
					PlayerPrefs.SetInt("adsRemoved", 0);
					PlayerPrefs.SetInt("allUnlocked", 0);
					PlayerPrefs.SetInt("restoredPurchases", 0);

					//also reset players
					PlayerManager.GetInstance().Reset();
					
					//reset the unlocked characters
					if(choose){
						choose.GetComponent<ChooseUI>().ResetPlayers();
					}
					
					Show (false);
					
					//play sound
					if(sounds){
						sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
					}				
				}
			}
		}		
	}	
	
	/// <summary>
	/// Starts the panel at offset 1 and tweens relativeOffset to 0 over 0.7 seconds, so it slides
	/// into place.
	/// </summary>
	void HandResetPopup () {						
		Settings.popupActive = true;
		popupPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, 1);
		
		TweenParms parms = new TweenParms();
   		// HOTween finds the property by this name on the UIAnchor, so the string must match that
   		// member exactly.
   		parms.Prop("relativeOffset", new Vector2(0,0));

		HOTween.To(popupPanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, parms);					
	}	
	
	private void FindUIElements(){
		//find ui elements	
		if(!popupPanel){			
			// Searched by name only when the inspector left popupPanel empty.
			popupPanel = GameObject.Find("Reset (C)");			
			if(popupPanel)
				popupPanel.transform.localScale *= scaleFactor;
		}
		
		// These are found by name each time Start runs, which replaces any inspector values for
		// map and choose.
		map = GameObject.Find("Map");
		choose = GameObject.Find("ChooseUI");
		sounds = GameObject.Find ("Sounds");
	}	
}
