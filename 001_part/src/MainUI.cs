/*
 * Drives the cover screen. Awake picks UI scale factors from the screen resolution and scales the
 * nav panel, and Start finds the menu buttons by name, rescales them and hides the for-parents
 * window. Each frame Update refreshes the more-apps and cart button visibility, then, unless a
 * popup or the for-parents window is open, polls every virtual button and answers with analytics
 * events, sounds, store or apps events and collider changes. The buttons array gathers menu
 * objects so EnableMainButtons can switch their colliders, which the ad and more-apps callbacks
 * subscribed in OnEnable also trigger.
 */
using UnityEngine;
using System;

public class MainUI : MonoBehaviour
{
    
    public GameObject navPanel;
	
	public string loadScene = "select";
	public float scaleFactor = 0.35f;
	
	/// <summary>
	/// Per-element scales set in Awake and read by the Rescale methods during Start.
	/// </summary>
	private float chooseScaleF = 0.35f;
	private float minigameScaleF = 0.35f;	
	private float coinsPanelScaleF = 0.4f;
	
	/// <summary>
	/// Once a play press sets this, LateUpdate keeps the play button inactive; nothing in this
	/// class clears it.
	/// </summary>
	public GameObject playBtn; private bool disablePlayBtn = false;
	public GameObject[] buttons = new GameObject[6];
    public GameObject chooseBtn;
	    public GameObject moreBtn;
	public GameObject cartBtn;
	public GameObject parentsBtn;

	public GameObject forParentsWindow;
	
	public GameObject coinsPanel;
    public GameObject coinsLabel;
	
	public PSDKMoreApps psdkMoreApps;
	
	private GameObject sounds;	
	/// <summary>
	/// Latches true once the more-apps location reports ready, after which it is no longer queried.
	/// </summary>
	private bool moreBtnIsReady;
	private bool showStore = true;
    private int sW = 0, sH = 0;

    public static event Action OnShowStore;
    public static event Action OnShowApps;

    void Awake()
    {
		// Local guard cleared only by the tallest-screen branch, which stops the sH > 700 and sH
		// == 640 branches from overwriting its values.
		bool firstTime = true;
        sW = MDUtils.GetResolution()["width"];
        sH = MDUtils.GetResolution()["height"];
        
        Debug.LogWarning("[ " + sW + "x" + sH + " ]");
		
		// Its better to be this way, cuz we don't need any overscales
		chooseScaleF = scaleFactor/2;
		// These halved values are the fallback when no branch below matches, e.g. 0.175 each for
		// the default scaleFactor of 0.35.
		minigameScaleF = scaleFactor/2;	
		coinsPanelScaleF = scaleFactor/2;
		
		// Bigger than iPad HD
		if(sH > 1500 && firstTime)
		{
			// Bud resolution/4 x2
			scaleFactor = 2;
			chooseScaleF = 1;
			minigameScaleF = 1;
			coinsPanelScaleF = 1;
			firstTime=false;
		}		

		// 5s 
		if(sH > 700 && firstTime)
		{
            // iPhone 5
			scaleFactor = 1.3f;
			// Reached for any sH from 701 to 1500, because a taller screen has already cleared
			// firstTime.
			chooseScaleF = 0.65f;
			minigameScaleF = 0.65f;	
			coinsPanelScaleF = 0.65f;	
		}
		
		// iPad
		if(sW == 1024 && sH == 768)
		{
			// Branches run in order and later ones overwrite earlier ones: at 1024x768 the sH >
			// 700 branch first sets 1.3 and 0.65, then this branch replaces them with 1 and 0.5.
			// This check ignores firstTime.
			scaleFactor = 1;
			chooseScaleF = 0.5f;
			minigameScaleF = 0.5f;	
			coinsPanelScaleF = 0.5f;
		}
       
        // iPhone 4S (640x960)
		if(sH == 640 && firstTime)
		{
			// Matches only a height of exactly 640, so screens from 641 to 700 keep the halved
			// fallback values.
			scaleFactor = 1;
			chooseScaleF = 0.5f;
			minigameScaleF = 0.5f;	
			coinsPanelScaleF = 0.4f;
		}
		
		if (navPanel) {
            // Only the nav panel gets scaleFactor; the individual buttons get the smaller factors
            // in Start through the Rescale methods.
            navPanel.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        }
		
		// FLURRY
		MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
        flurryObj.LogPrefixedEventWithParams("Device_Info",
                    new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Device_Idiom", SystemInfo.deviceModel },
                    });
		
    }

    // Use this for initialization
    void Start() {
        GameObject psdk = GameObject.Find("PSDKSetup");
        // When a PSDKSetup object exists, its component replaces any inspector assignment;
        // otherwise the inspector value stays.
        if (psdk != null) psdkMoreApps = psdk.GetComponent<PSDKMoreApps>();
        
        FindUIElements();
		if(forParentsWindow) forParentsWindow.GetComponent<dfPanel>().IsVisible = false;
		
	    // FLURRY
		FlurryStats.GetInstance();
	}

    // Update is called once per frame
    void Update() {
		// DEPLOY
	    if(moreBtn) 
		{
			// To be sure that we will turn it off
			if(psdkMoreApps && moreBtnIsReady == false) moreBtnIsReady = psdkMoreApps.IsLocationReady("moreApps");
	        // Applied every frame, so the button stays inactive until readiness latches.
	        NGUITools.SetActive(moreBtn, moreBtnIsReady);
		}
		
		// At the beginning it has no storage
		if(PlayerPrefs.HasKey("adsRemoved"))
        {
            // allUnlocked is checked second and wins when present: with gameMode 3, adsRemoved 1
            // and allUnlocked 0, this line gives false and the next gives true, so the cart shows.
            showStore = !(Settings.gameMode == 3 && PlayerPrefs.GetInt("adsRemoved").ToBool());
        }
        if(PlayerPrefs.HasKey("allUnlocked"))
        {
            showStore = !PlayerPrefs.GetInt("allUnlocked").ToBool();
        }

        if (cartBtn)
        {
            NGUITools.SetActive(cartBtn, showStore);
        }
		
		// Cart and more-apps visibility above keep updating while a popup or the for-parents
		// window is open; only button handling stops.
		if (Settings.popupActive || Settings.forParentsActive) return;
		
		PlayBtnPressed();
		MoreBtnPressed();
        CartBtnPressed();
		ParentsBtnPressed();
		StrawberriesBtnPressed();
		CoinsLabelUpd();
    }
	
	private void LateUpdate()
	{   
		if(playBtn)
        {			
			NGUITools.SetActive(playBtn, !disablePlayBtn);
		}
	}
	
	private void PlayBtnPressed()
	{
		VCButtonBase button = VCButtonBase.GetInstance("PlayB");
		if(button)
		{    		
			if ( button.PressEndedThisFrame && (button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) ) 
			{
					Debug.LogWarning("PlayB pressed at > " + Time.time);
					
					// FLURRY
					MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
			        flurryObj.LogPrefixedEventWithParams("Cover_Page",
				                new System.Collections.Generic.Dictionary<string, string>
				                {
				                    { "Clicks", "Play" },
				                });

					// Инициализируем плеера, просто для проверки загручена ли сцена
					if(Registry.scene.GetComponent<PlayerScene>())  Registry.scene.GetComponent<PlayerScene>().LoadMap();
					
					// Hides the play button from the next LateUpdate on and turns off the menu
					// colliders so the cover cannot be pressed again.
					disablePlayBtn = true;
					EnableMainButtons(false);
						
					if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
			
			// Map dragging is switched off while the button is held; within this class only
			// StrawberriesBtnPressed schedules it back on.
			if(button.Pressed)
			{
				 Settings.allowDragMap=false;
			}
		}
	}
	
	private void MoreBtnPressed()
	{
		VCButtonBase button = VCButtonBase.GetInstance("MoreB");
		if(button)
		{    		
			if ( button.PressEndedThisFrame ) 
			{
				if(button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) 
				{
					Debug.LogWarning("MoreB pressed at > " + Time.time);					
					
					if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();

					MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
			        flurryObj.LogPrefixedEventWithParams("Cover_Page",
				                new System.Collections.Generic.Dictionary<string, string>
				                {
				                    { "Clicks", "More_Apps" },
				                });					

					// Raised only when a handler is subscribed; with none, the press just logs and
					// plays a sound.
					if (OnShowApps != null) OnShowApps();
				}
			}
		
			if(button.Pressed)
			{
				Settings.allowDragMap=false;
			}
		}
	}
	
	private void CartBtnPressed()
	{
		VCButtonBase button = VCButtonBase.GetInstance("CartB");
		if(button)
		{    		
			if ( button.PressEndedThisFrame ) 
			{
				if(button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) 
				{
					Debug.LogWarning("CartB pressed at > " + Time.time);
					
					if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();

					// FLURRY
					MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
			        flurryObj.LogPrefixedEventWithParams("Cover_Page",
				                new System.Collections.Generic.Dictionary<string, string>
				                {
				                    { "Clicks", "Store" },
				                });
					// STORE VISIT				 
					flurryObj.LogPrefixedEventWithParams("Stores",
				                new System.Collections.Generic.Dictionary<string, string>
				                {
				                    { "Got_to_Store", "Cover_Page_Store" },
				                });

					// Settings.unlockPopupReferer is written only when a subscriber exists,
					// immediately before OnShowStore runs.
					if (OnShowStore != null)
                    {
                        Settings.unlockPopupReferer = "cover";
                        OnShowStore();
                    }
				}
			}
		
			if(button.Pressed)
			{
				 Settings.allowDragMap=false;
			}
		}
	}
	
	private void ParentsBtnPressed()
	{
		VCButtonBase button = VCButtonBase.GetInstance("ParentsB");
		if(button)
		{    		
			if ( button.PressEndedThisFrame ) 
			{
				if(button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) 
				{
					Debug.LogWarning("ParentsB pressed at > " + Time.time);
					
					// FLURRY
					MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
			        flurryObj.LogPrefixedEventWithParams("Cover_Page",
				                new System.Collections.Generic.Dictionary<string, string>
				                {
				                    { "Clicks", "For_Parents" },
				                });
					
					EnableMainButtons(false);
					// Setting forParentsActive makes Update skip all button polling and keeps the
					// back button from quitting until it is cleared elsewhere.
					Settings.forParentsActive = true;
					if(forParentsWindow) forParentsWindow.GetComponent<dfPanel>().IsVisible = true;

					if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		
			if(button.Pressed)
			{
				 Settings.allowDragMap=false;
			}
		}
	}
	
	private void StrawberriesBtnPressed()
	{
		VCButtonBase button = VCButtonBase.GetInstance("StrawberriesB");
		if(button)
		{    		
			bool enableClick = true;			
			// A stored disableClickOnStrawberries value that ToBool reads as true blocks the
			// click; with no key the click is allowed.
			if(PlayerPrefs.HasKey("disableClickOnStrawberries")) enableClick = !PlayerPrefs.GetInt("disableClickOnStrawberries").ToBool();
			
			if( button.PressEndedThisFrame ) 
			{
				if(button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) 
				{
					if(enableClick)
					{
						Debug.LogWarning("StrawberriesB pressed at > " + Time.time);

						
						if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
						
						// FLURRY
						MDFlurry.IFlurry flurryObj = FlurryStats.GetInstance();
				        flurryObj.LogPrefixedEventWithParams("Cover_Page",
					                new System.Collections.Generic.Dictionary<string, string>
					                {
					                    { "General_Clicks", "Coins_Bar" },
					                });
						// STORE VISIT				 
						flurryObj.LogPrefixedEventWithParams("Stores",
					                new System.Collections.Generic.Dictionary<string, string>
					                {
					                    { "Got_to_Store", "Stars_Bar" },
					                });

                        if (OnShowStore != null)
                        {
                            Settings.unlockPopupReferer = "bar";
                            OnShowStore();
                        }
						// Invoke follows scaled time, so this 0.1 s delay does not elapse while
						// Time.timeScale is 0.
						Invoke("AllowDragMap", 0.1f);						
					}
				}
			}
		}
	}
	
	private void AllowDragMap()
	{
        Settings.allowDragMap = true;
	}
	
	private void FindUIElements() {
		
		// MAIN MENU
		playBtn = GameObject.Find("Play Button");
                
        chooseBtn = GameObject.Find("Choose Button");
        if (chooseBtn) {
			RescaleChooseBtn();
            // Slots 0 to 4 are filled here and the play button is left out; it is hidden through
            // disablePlayBtn instead.
            buttons[0] = chooseBtn;
		}
        
          moreBtn = GameObject.Find("More Button");
        if (moreBtn) {
			RescaleMoreBtn();

                buttons[1] = moreBtn;
		}
		
		cartBtn = GameObject.Find("Cart Button");
        if (cartBtn) {
            RescaleCartBtn();			
                  buttons[2] = cartBtn;
		}


        coinsPanel = GameObject.Find("Coins Panel");
        if (coinsPanel) {
            RescaleCoinsPanel();
            buttons[3] = coinsPanel;
		}
        coinsLabel = GameObject.Find("coins-lbl");					
		
		parentsBtn = GameObject.Find("Parents Button");
        if (parentsBtn) {
                    buttons[4] = parentsBtn;
        }
		
		// For Parents
		if(!forParentsWindow) 
		{
			// Looked up only when nothing was assigned; a window found here is hidden at once, and
			// Start hides it again.
			forParentsWindow = GameObject.Find("UI Root/Panel");
			if(forParentsWindow) forParentsWindow.GetComponent<dfPanel>().IsVisible = false;
		}
		
		sounds = GameObject.Find("Sounds");
    }
	
	private void CoinsLabelUpd()
	{
        // Runs only on frames where Update gets past the popup check, so the total does not
        // refresh while a popup is open.
        if (coinsLabel) coinsLabel.GetComponent<UILabel>().text = CoinManager.GetInstance().GetTotalCoins().ToString();
	}
	
	private void RescaleChooseBtn()
	{
		// Scales the button and places it on the diagonal (x, -x), scaling its x offset by the
		// same ratio as its size: from scale 1 and x 200 with chooseScaleF 0.5 it lands at (100,
		// -100). Expects a non-zero current x scale.
		float prevScale = chooseBtn.transform.localScale.x;
		float prevOffsetX = chooseBtn.transform.localPosition.x;
		
		float currScale = chooseScaleF;
		chooseBtn.transform.localScale = new Vector3(currScale, currScale, 1);
		
		float offsetX = prevOffsetX * currScale / prevScale;
		chooseBtn.transform.localPosition = new Vector3(offsetX, -offsetX, chooseBtn.transform.localPosition.z);
	}
	
	private void RescaleMoreBtn()
	{
		// Both coordinates derive from the y offset: from scale 1 and y 100 with minigameScaleF
		// 0.65 the offset is 65 and the button goes to (91, 78).
		float prevScale = moreBtn.transform.localScale.x;
		float prevOffsetY = moreBtn.transform.localPosition.y;
		
		float currScale = minigameScaleF;
		moreBtn.transform.localScale = new Vector3(currScale, currScale, 1);
		
		float offset = prevOffsetY * currScale / prevScale;
		moreBtn.transform.localPosition = new Vector3(offset*1.4f, offset*1.2f, moreBtn.transform.localPosition.z);
	}
	
	private void RescaleCartBtn()
	{
		// Mirrors RescaleMoreBtn on x with the same minigameScaleF: y 100 at scale 1 becomes (-91,
		// 78) at 0.65.
		float prevScale = cartBtn.transform.localScale.x;
		float prevOffset = cartBtn.transform.localPosition.y;
		
		float currScale = minigameScaleF;
		cartBtn.transform.localScale = new Vector3(currScale, currScale, 1);
		
		float offset = prevOffset * currScale / prevScale;
		cartBtn.transform.localPosition = new Vector3(-offset*1.4f, offset*1.2f, cartBtn.transform.localPosition.z);
	}
	
	private void RescaleCoinsPanel()
	{
		// y follows x: from scale 1 and x 300 with a scale of 0.5 the offset is 150, giving (150,
		// 65).
		float prevScale = coinsPanel.transform.localScale.x;
		float prevOffsetX = coinsPanel.transform.localPosition.x;
		
		float currScale = coinsPanelScaleF;
		coinsPanel.transform.localScale = new Vector3(currScale, currScale, 1);
		
		float offsetX = prevOffsetX * currScale / prevScale;
		coinsPanel.transform.localPosition = new Vector3(offsetX, offsetX/2 - 10, coinsPanel.transform.localPosition.z);		
	}

	public void ShowButtons(bool show)
	{
		// Moves the nav panel through its anchor's relative offset instead of deactivating it: y 0
		// is its anchored place, y 2 shifts it away.
		if(navPanel) navPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, show ? 0 : 2);
	}
	
	public void EnableMainButtons(bool enable_btn)
	{
	    // Only colliders change, so the buttons stay visible but stop taking touches; empty slots
	    // are skipped.
	    for (int i = 0; i < buttons.Length; i++)
        {		
		    if(buttons[i]) buttons[i].collider.enabled = enable_btn;
		}
	}
	
	/// <summary>
	/// Parameterless wrappers let these be subscribed to the ad and more-apps events, which pass no
	/// arguments.
	/// </summary>
	public void DisableMainButtons()
	{
	   EnableMainButtons(false);
	}
	
    public void EnableMainButtonsCB()
    {
        EnableMainButtons(true);
    }
	
	void QuitApplication()
	{
		// The back button quits only when no popup, for-parents window or dialog flag is set;
		// otherwise the press does nothing here.
		if(!Settings.popupActive && !Settings.forParentsActive && !Settings.dialogActive) Application.Quit();
	}
	
	private void appsLocationLoaded()
	{
		Settings.appsLocationLoaded = true;
	}
	
	private void OnEnable()
	{
		// Every subscription here has a matching removal in OnDisable, so a disabled menu stops
		// reacting to back presses, interstitials and the apps screen.
		BackButtonListener.OnBackPressed += QuitApplication;
		PSDKAdMob.didDisplayInterstitial += DisableMainButtons; 
		PSDKAdMob.OnClosedInterstitial += EnableMainButtonsCB;
		PSDKMoreApps.OnAppsClosed += EnableMainButtonsCB;
		PSDKMoreApps.OnAppsLocationLoaded += appsLocationLoaded;
	}
	
	
    
    private void OnDisable()
	{
		BackButtonListener.OnBackPressed -= QuitApplication;
		PSDKAdMob.didDisplayInterstitial -= DisableMainButtons;
      	PSDKAdMob.OnClosedInterstitial -= EnableMainButtonsCB;
		PSDKMoreApps.OnAppsClosed -= EnableMainButtonsCB;
		PSDKMoreApps.OnAppsLocationLoaded -= appsLocationLoaded;
	}	
	
	void PlayBtnSound()
	{
		if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
	}
}
