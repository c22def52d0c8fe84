/*
 * Drives the map menu through a chain of screen fades keyed by fadeAction: Start fades in with
 * "start_in", whose end fades out with "start_out". SetAction records where to go and fades in
 * with "end_in", whose end shows the loading UI and fades out with "end_out". When that fade ends,
 * DoLoading picks a loader by action. The level and minigame loaders may show an interstitial ad
 * first; closedInterstitial then finishes the load through LoadSceneAfterCBAd, using the shared
 * Settings.continueLevelLoading flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;


// menu scene script
public class MenuScene : MonoBehaviour 
{	
	/// <summary>
	/// Values of action; DoLoading switches on them, and MINIGAME_ACTION also marks a pending
	/// minigame load in sceneToLoad.
	/// </summary>
	private const string CHOOSE_ACTION = "choose";
    private const string LEVEL_ACTION  = "level";
	private const string MINIGAME_ACTION  = "minigame";
	
	public GameObject frontBg;
	public GameObject loadingLabel;
	public GameObject loading;
	public GameObject map;
	public GameObject blackFader;
	
	public GameObject cb;
	
	private GameObject sounds;
	
	/// <summary>
	/// Indexed by level number minus one; for example, currentLevel 1 loads scenes[0].
	/// </summary>
	public string[] scenes = new string[11];
	
	public GameObject[] players = new GameObject[3];
	public float initalMusicVolume;
	
	/// <summary>
	/// action is the destination chosen by SetAction, while fadeAction names the current step in
	/// the fade chain.
	/// </summary>
	private string action = "";
	private string fadeAction = "";
	
	private bool fadeInStarted;
	private bool fadeOutStarted;
	/// <summary>
	/// Adds up time only while the "end_out" fade is running; HandleFadeEnd needs more than 0.1 s
	/// of it before loading.
	/// </summary>
	private float endFadeOutTimer;

	/// <summary>
	/// Holds MINIGAME_ACTION while an ad delays a minigame load; it is cleared once that load
	/// starts.
	/// </summary>
	private string sceneToLoad = "";
	public string minigameScene = "minigame01";

	
  public static event Action OnChoosePlayer;

	void Awake()
	{
    Registry.scene = gameObject;
		
		// -1 is set by the intro when it opens this scene, so saved data is loaded then; any other
		// value saves the current progress instead.
		if(Registry.sceneIndex == -1)
		{
     SaveManager.LoadData();
		 Registry.sceneIndex = Registry.MIESTAS_INDEX;
		}
		else
		{
      SaveManager.SaveData();
		}

    Registry.levelLocked[Registry.MIESTAS_INDEX] = 1;
    Registry.levelLocked[Registry.REKLAMA_INDEX] = 1;
    // The FABRIKAS level is unlocked only when nupirkta is "taip" and MISKAS has at least one
    // star.
    if(Registry.nupirkta == "taip" && Registry.levelStars[Registry.MISKAS_INDEX] > 0) Registry.levelLocked[Registry.FABRIKAS_INDEX] = 1;
		
		// The volume from the scene's audio source is captured before any muting, so Update can
		// restore it when music is switched back on.
		initalMusicVolume = audio.volume;
		
		// The stored int is turned into a bool; without the key the current Settings.musicEnabled
		// value is kept.
		if(PlayerPrefs.HasKey("audio")) Settings.musicEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("audio"));
		if(!Settings.musicEnabled) audio.volume = 0.0f;
		
		ScreenFade.CurrentAlpha = 0.0f;
		
		SetPlayer(Registry.active_player_id);
		
		PSDKSetup.init();
    FlurryStats.GetInstance().LogPrefixedEvent("Map_Duration", true);
	}
	
	void OnGUI()
	{
		// Test buttons load level N directly by setting currentLevel to N and opening scenes[N-1].
		if(MapSettings.testMode) 
		{
			if( GUI.Button( new Rect( 10,10,80,40 ), "Level 01" ) )
			{
				Registry.currentLevel = 1;
				Application.LoadLevel(scenes[0]);
			}
			if( GUI.Button( new Rect( 110,10,80,40 ), "Level 02" ) )
			{
				Registry.currentLevel = 2;
				Application.LoadLevel(scenes[1]);
			}
			if( GUI.Button( new Rect( 210,10,80,40 ), "Level 03" ) )
			{
				Registry.currentLevel = 3;
				Application.LoadLevel(scenes[2]);
			}
			
			if( GUI.Button( new Rect( 310,10,80,40 ), "Level 04" ) )
			{
				Registry.currentLevel = 4;
				Application.LoadLevel(scenes[3]);
			}
			if( GUI.Button( new Rect( 410,10,80,40 ), "Level 05" ) )
			{
				Registry.currentLevel = 5;
				Application.LoadLevel(scenes[4]);
			}
			
			if( GUI.Button( new Rect( 10,60,80,40 ), "Level 06" ) )
			{
				Registry.currentLevel = 6;
				Application.LoadLevel(scenes[5]);
			}
		}
	}
    // Use this for initialization
    void Start()
    {
		
      if(blackFader)NGUITools.SetActive(blackFader, true);
      
      bool isScaled = true;
      
      // Screens taller than 1500 halve the label and double the spinner, and isScaled then skips
      // the 700 branch. For example, a height of 1600 uses only the first branch, a height of 1000
      // uses only the second, and 600 uses neither.
      if(Screen.currentResolution.height > 1500)
      {
        if(loadingLabel)loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x*0.5f, loadingLabel.transform.localScale.y*0.5f, 1.0f);
        if(loading)loading.transform.localScale = new Vector3(loading.transform.localScale.x*2.0f, loading.transform.localScale.y*2.0f, 1.0f);
        isScaled = false;
      }
      
      if(Screen.currentResolution.height > 700 && isScaled)
      {
        if(loadingLabel)loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x*0.75f, loadingLabel.transform.localScale.y*0.75f, 1.0f);
        if(loading)loading.transform.localScale = new Vector3(loading.transform.localScale.x*1.5f, loading.transform.localScale.y*1.5f, 1.0f);
        
      }      
      
      fadeInStarted = false; fadeOutStarted = false;
      FindUIElements();
      FadeIn("start_in");
    }
    
    // Update is called once per frame
    void Update()
    {
	  // Music follows the setting on every frame until a level is finished, when DoLoading's
	  // volume fade takes over.
	  if(!Registry.levelFinished) audio.volume = Settings.musicEnabled == true ? initalMusicVolume : 0.0f;
	  // Input is ignored while a popup or the parents area is open, or while a next level is
	  // pending.
	  if(Settings.popupActive || Settings.forParentsActive) return;
	  if(Settings.nextLevelNr > 0) return;
	  VCButtonBase button = VCButtonBase.GetInstance("Choose");
	  if(button != null && !fadeOutStarted){
		  // The C key triggers the same action as the button, and DRUtils.EditorMode lets it pass
		  // the collision check.
		  if(button.PressEndedThisFrame || Input.GetKeyDown(KeyCode.C)){
				if(button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()){
                  FlurryStats.GetInstance().LogPrefixedEventWithParams("Map", new Dictionary<string, string>(){{"General_Clicks", "Character_Selection"}}, false);
	  				Debug.LogWarning("Choose pressed at > " + Time.time);
                    if (OnChoosePlayer != null) OnChoosePlayer();
					if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
				// Dragging is turned off while the button is held (below) and turned back on
				// 0.1 s after release, on the button or off it.
				Invoke("AllowDragMap", 0.1f);
		  }
		  if(button.Pressed)
		  {
			Settings.allowDragMap = false;  
		  }
	  }
    }
	
	void AllowDragMap()
	{
		Settings.allowDragMap = true;  
	}
    
    // fade methods
    public void FadeIn(string act)
    {
      fadeAction = act;
      // The opening fade holds a little longer (0.2 s) than the later fades (0.1 s).
      float hold = 0.1f;
      if(fadeAction == "start_in")
    	hold = 0.2f;
      ScreenFade.Fade(Color.black, 0.0f, 1.0f, 0.5f, hold, false);
    }
	
		public void FadeOut(string act)
    {
      fadeAction = act;
      float hold = 0.1f;
      // Starts from the current alpha rather than 1, so the fade-out carries on from wherever the
      // overlay is.
      ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0.0f, 0.75f, hold, false);
    }
    
    public void ShowBg(bool show)
    {
      if(frontBg) NGUITools.SetActive(frontBg, show);
    }
    
    public void ShowLoadingLabel(bool show)
    {
      if(loadingLabel) NGUITools.SetActive(loadingLabel, show);
      if(loading) NGUITools.SetActive(loading, show);
    }   
    
    void OnEnable()
    {
      ScreenFade.OnFadeBegin += HandleFadeBegin;
      ScreenFade.OnFadeUpdate += HandleFadeUpdate;
      ScreenFade.OnFadeEnd += HandleFadeEnd;
      
      BackButtonListener.OnBackPressed += BackToMain;
      PSDKAdMob.OnClosedInterstitial += closedInterstitial;
      CheckInternet.ConnectionRestored += InitStore;
    }
    
    void OnDisable()
    {
      ScreenFade.OnFadeBegin -= HandleFadeBegin;
      ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
      ScreenFade.OnFadeEnd -= HandleFadeEnd;
      
      BackButtonListener.OnBackPressed -= BackToMain;
      PSDKAdMob.OnClosedInterstitial -= closedInterstitial;
      CheckInternet.ConnectionRestored -= InitStore;
    }

    void InitStore()
    {
    	// Prices are requested only once per run; this handler also runs each time the connection
    	// is restored.
    	if(!Settings.pricesAreSet)
    	{
    		StoreService.GetInstance().getPrices();
            Settings.pricesAreSet = true;
    	}
    }
     
    void QuitApplication()
    {
      if(!Settings.popupActive && !Settings.forParentsActive && !Settings.dialogActive)
      {
        Application.Quit();
      }
    }
    
    void BackToMain()
    {
      if(!Settings.popupActive && !Settings.forParentsActive && !Settings.dialogActive) 
      {
        // Pressing Back turns off map input and starts the exit fade chain toward the player
        // selection screen.
        map.GetComponent<GameMap>().EnableMapButtons(false);
        Settings.allowDragMap = false;
        SetAction(CHOOSE_ACTION);
      }
    }

    void HandleFadeBegin()
    {
      if(Registry._debug) Debug.Log("Fade begin: "+fadeAction);
    }

    void HandleFadeUpdate(float percentage)
    {
     if(fadeAction == "end_out")endFadeOutTimer += Time.deltaTime;
    }

    void HandleFadeEnd()
    {
      if(Registry._debug) Debug.Log("Fade end: "+fadeAction);
      if(fadeAction == "start_in")
      {
        ShowBg(false);
        ShowLoadingLabel(false);
        FadeOut("start_out");
      }
      if(fadeAction == "start_out")
      {
      }
      if(fadeAction == "end_in")
      {
        fadeOutStarted = true;
        ShowBg(true);
        ShowLoadingLabel(true);
        FadeOut("end_out");
      }
      // This only fires after at least 0.1 s of "end_out" has passed, which keeps DoLoading from
      // running on a fade that ended at once.
      if(fadeAction == "end_out" && endFadeOutTimer > 0.1f)
      {
        DoLoading();
      }
    }
    
    void DoLoading()
    {
			Registry.levelFinished = true;
			// Fades the scene music to silence over 1.5 s while the next scene is loaded.
			if(Registry.scene.audio) FadeOutSound(Registry.scene.audio, 1.5f);
			// An unknown action matches no case, so nothing is loaded.
			switch(action)
			{
				case CHOOSE_ACTION:
          Invoke("ResetScreenAlphaAndLoadChoosePlayer", 0.1f);
					break;
				case LEVEL_ACTION:
          Invoke("ResetScreenAlphaAndLoadLevel", 0.1f);
					break;
				case MINIGAME_ACTION:
          Invoke("ResetScreenAlphaAndLoadMinigame", 0.1f);
					break;
			}
    }
		
    void ResetScreenAlphaAndLoadChoosePlayer()
    {
      ScreenFade.CurrentAlpha = 0.0f;
      Application.LoadLevel("main_scr");
      Settings.nextLevelNr = 0;
      Settings.avatarInUnlockedPosition = false;
   	}
   	
   	void ResetScreenAlphaAndLoadScene()
    {
      ScreenFade.CurrentAlpha = 0.0f;
      Application.LoadLevel(scenes[Registry.sceneIndex]);
      Settings.nextLevelNr = 0;
      Settings.avatarInUnlockedPosition = false;
   	}

    void ResetScreenAlphaAndLoadLevel()
    {
      bool removeAds = false;
      // A stored purchase flag disables the interstitial; without the key, ads stay allowed.
      if(PlayerPrefs.HasKey("adsRemoved"))removeAds = Convert.ToBoolean(PlayerPrefs.GetInt("adsRemoved"));
      FlurryStats.GetInstance().EndTimedEvent("Map_Duration");
      ScreenFade.CurrentAlpha = 0.0f;
      // continueLevelLoading lets LoadSceneAfterCBAd finish this load once the ad closes.
      if(Settings.showAdsBetweenLevels && !removeAds && AdService.Instance().ShouldShowAds("interstitial")){    	   
	      Settings.continueLevelLoading = true;
	      AdService.Instance().ShowInterstitial("interstitial");
      } else {
	      // currentLevel starts at 1, so level 3 loads scenes[2].
	      Application.LoadLevel(scenes[Registry.currentLevel - 1]);
      }
      Settings.nextLevelNr = 0;
      Settings.avatarInUnlockedPosition = false;
    }

    public void closedInterstitial(){
      // Waits one second after the ad closes before the scene is loaded.
      Invoke("LoadSceneAfterCBAd", 1.0f);
      Debug.LogWarning("Ad did closed (MenuScene)");
    }
    
    public void failedInterstitial(){
      Invoke("LoadSceneAfterCBAd", 0.0f);
      Debug.LogWarning("Ad failed (MenuScene)");
    }

    void LoadSceneAfterCBAd()
    {
	  // Does nothing unless one of the loaders here queued an ad, and clears the flag so the load
	  // happens only once.
	  if(!Settings.continueLevelLoading) return;
	  Settings.continueLevelLoading = false;
	  if(sceneToLoad == MINIGAME_ACTION){
		sceneToLoad = string.Empty;
		Application.LoadLevel(minigameScene);
	  } else {
	  	Application.LoadLevel(scenes[Registry.currentLevel - 1]);
	  }
    }

	void ResetScreenAlphaAndLoadMinigame()
    {
      FlurryStats.GetInstance().EndTimedEvent("Map_Duration");
      ScreenFade.CurrentAlpha = 0.0f;
      bool removeAds = false;
      if(PlayerPrefs.HasKey("adsRemoved"))removeAds = Convert.ToBoolean(PlayerPrefs.GetInt("adsRemoved"));
      ScreenFade.CurrentAlpha = 0.0f;
      if(Settings.showAdsBetweenLevels && !removeAds && AdService.Instance().ShouldShowAds("interstitial")){    	   
	      Settings.continueLevelLoading = true;
	      AdService.Instance().ShowInterstitial("interstitial");
	      sceneToLoad = MINIGAME_ACTION;
      } else {
	      Application.LoadLevel(minigameScene);
      }
      Settings.nextLevelNr = 0;
      Settings.avatarInUnlockedPosition = false;
    }
    
    public void SetPlayer(int id)
    {
      // An out-of-range id falls back to the first player; for example, id 5 with 3 players shows
      // players[0].
      if(id < 0 || id >= players.Length)
      {
        id = 0;
      }

      for(int i = 0; i < players.Length; i ++)
      {
        if(i != id)
        {
          if(players[i]) players[i].SetActive(false);
        }
        else
        {
          if(players[i]) players[i].SetActive(true);
        }
      }
    }

    public void SetAction(string act)
    {
				action = act;
				// The chosen action is carried out in DoLoading once the "end_in" and "end_out"
				// fades have finished.
				FadeIn("end_in");
    }
    
    void FindUIElements()
	{
     	map = GameObject.Find("Map");
    	sounds = GameObject.Find("Sounds");
    }
    
    /// <summary>
    /// Tweens the source's volume property to 0 over the given duration.
    /// </summary>
    void FadeOutSound(AudioSource snd, float duration)
    {
			TweenParms parms = new TweenParms();
			TweenParms subparms = new TweenParms();
			subparms.Prop("volume",0);
			HOTween.To(snd, duration, subparms);
		}
}
