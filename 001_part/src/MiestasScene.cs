/*
 * Runs a level's screen transitions as a chain of ScreenFade callbacks keyed by the fadeAction
 * string. Start runs "start_in", whose end hides the front background and loading indicator and
 * starts "start_out". LoadMenu fades the music and starts "end_in", whose end shows the indicator
 * again and starts "end_out". When "end_out" ends, loading waits 0.1 s, then either shows an
 * interstitial ad and resumes after its close event, or goes straight to the menu.
 */
using UnityEngine;
using Holoville.HOTween;

public class MiestasScene : BaseScene
{
	
	public GameObject frontBg;
	public GameObject loading;

	public GameObject intro;
	public GameObject cam;
	public GameObject enemies;
	
	public float startDelay;
	
	[HideInInspector]
	public string flag;

	private bool fadeInStarted = false;
	private bool fadeOutStarted = false;
	
	private float endFadeOutTimer = 0.0f;

	private bool audioChecked = false;
	
	/// <summary>
	/// Captured in Awake before any muting, so Update can restore the level's own volume when music
	/// is switched back on.
	/// </summary>
	public float initalMusicVolume = 0.0f;

	private int sW = 0;
	private int sH = 0;
	
	private string fadeAction = string.Empty;
	
	
	private void Awake ()
	{
		if (Registry.sceneIndex == -1)
			SaveManager.LoadData();
		
		initalMusicVolume = audio.volume;
		
		if (PlayerPrefs.HasKey("audio"))
			Settings.musicEnabled = PlayerPrefs.GetInt("audio").ToBool();
		
		if (!Settings.musicEnabled)
			audio.volume = 0.0f;
		
		
		LevelManager.GetInstance().SetLastPlayedLevel();
		
		gameObject.AddComponent<IdleSceneLoader>();
		
		this.gameObject.AddComponent<CheckInternet>();
		PSDKSetup.init();
	}
	
	
	private void Start () 
	{
		Init();
		
		if (controls && controls.GetComponent<UIControls>().blackFader)
			NGUITools.SetActive(controls.GetComponent<UIControls>().blackFader, true);
		
		bool done = true;
		
		// Scales the loading indicator once by screen height. Above 1500 it doubles, and done
		// blocks the next branch, so a 1600 px screen gets ×2, not ×3. From 701 to 1500, e.g.
		// 1080, it gets ×1.5.
		if (Screen.currentResolution.height > 1500)
		{
			if (loading)
				loading.transform.localScale = new Vector3(loading.transform.localScale.x * 2, loading.transform.localScale.y * 2, 1);
			
			done = false;
		}
		
		if (Screen.currentResolution.height > 700 && done)
		{
			if (loading)
				loading.transform.localScale = new Vector3(loading.transform.localScale.x * 1.5f, loading.transform.localScale.y * 1.5f, 1);
		}
		
		Registry.introIsPlaying = false;
		Invoke("CheckAudio", 0.5f);
		
		FadeIn("start_in");
	}
	
	
	private void Update () 
	{
		// While levelFinished is false, this rewrites the volume every frame, so any other change
		// to this AudioSource's volume, such as a tween, is overwritten.
		if (!Registry.levelFinished)
			audio.volume = (Settings.musicEnabled) ? initalMusicVolume : 0.0f;
	}
	
	
	private void CheckAudio ()
	{
		audioChecked = true;
	}
	
	
	public void FadeIn(string act)
	{
		// The callbacks read fadeAction, so it must be set before Fade is called; only the first
		// fade of the level uses 0.2 instead of 0.1.
		fadeAction = act;
		
		float duration = 0.1f;
		
		if (fadeAction == "start_in")
			duration = 0.2f;
		
		ScreenFade.Fade(Color.black, 0.0f, 1.0f, 0.5f, duration, false);
	}
	
	
	public void FadeOut(string act)
	{
		fadeAction = act;
		float duration = 0.1f;
		
		ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0.0f, 0.75f, duration, false);
	}
	
	
	public void ShowBg (bool show)
	{
		if (frontBg)
			NGUITools.SetActive(frontBg, show);
	}
	
	
	public void ShowLoadingLabel(bool show)
	{
		if (controls)
			controls.GetComponent<UIControls>().ShowLoadingLabel(show);
		
		if (loading)
			NGUITools.SetActive(loading, show);
	}
	
	
	void OnEnable ()
	{
		// These events are static on ScreenFade, so the handlers are removed in OnDisable;
		// otherwise they would keep firing on this object after it is disabled.
		ScreenFade.OnFadeBegin += HandleFadeBegin;
		ScreenFade.OnFadeUpdate += HandleFadeUpdate;
		ScreenFade.OnFadeEnd += HandleFadeEnd;
		
		GUITest.OnDidCloseInterstitial += closedInterstitial;
		PSDKAdMob.OnClosedInterstitial += closedInterstitial;
	}
	
	
	void OnDisable ()
	{
		ScreenFade.OnFadeBegin -= HandleFadeBegin;
		ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
		ScreenFade.OnFadeEnd -= HandleFadeEnd;
		
		GUITest.OnDidCloseInterstitial -= closedInterstitial;
		PSDKAdMob.OnClosedInterstitial -= closedInterstitial;
	}

	void HandleFadeBegin()
	{
		if (Registry._debug)
			Debug.Log("Fade begin: " + fadeAction);
	}
	
	void HandleFadeUpdate(float percentage)
	{
		// Adds frame time only during "end_out"; HandleFadeEnd needs more than 0.1 s of it before
		// loading.
		if (fadeAction == "end_out")
			endFadeOutTimer += Time.deltaTime;
	}
	
	void HandleFadeEnd ()
	{
		if (Registry._debug)
			Debug.Log("Fade end: " + fadeAction);
		
		
		// Each branch matches one fadeAction, so the end of one fade starts the next step.
		if (fadeAction == "start_in")
		{
			ShowBg(false);
			ShowLoadingLabel(false);
			FadeOut("start_out");
		}
		
		if (fadeAction == "start_out")
		{
		}
		
		
		if (fadeAction == "end_in")
		{
			fadeOutStarted = true;
			
			ShowBg(true);
			ShowLoadingLabel(true);
			
			FadeOut("end_out");
		}
		
		if (fadeAction == "end_out" && endFadeOutTimer > 0.1f)
		{
			DoLoading();
		}
	}
	
	
	void HandleFadeEnd_old()
	{
		if (flag == "menu")
		{
			if (frontBg)
				NGUITools.SetActive(frontBg, true);
			
			if (controls)
				controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
		
		if (flag == "miestas")
		{
			if (frontBg)
				NGUITools.SetActive(frontBg, true);
			
			if (controls)
				controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			
			Invoke("ResetScreenAlphaAndLoadMiestas", 0.1f);
		}
	}
	
	void DoLoading ()
	{
        Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
	}
	void ResetScreenAlphaAndLoadMenu()
	{
		ScreenFade.CurrentAlpha = 0f;

        bool removeAds = false;
        if (PlayerPrefs.HasKey("adsRemoved"))
            removeAds = PlayerPrefs.GetInt("adsRemoved").ToBool();

		ScreenFade.CurrentAlpha = 0f;

        // An ad shows only when Settings allows it, the "adsRemoved" preference is not set, and
        // AdService agrees; otherwise the menu loads at once.
        if (Settings.showAdsBetweenLevels && !removeAds && AdService.Instance().ShouldShowAds("interstitial"))
		{
			Settings.continueLevelLoading = true;
			
			Debug.LogWarning("Show Ad (MiestasScene)");
			AdService.Instance().ShowInterstitial("interstitial");
		}
		else
			base.LoadMenu();
	}

	public void closedInterstitial ()
	{
		Debug.LogWarning("AdService:: Ad did closed (MiestasScene)");
		// After one second, ContinueLoading calls base.LoadMenu, not this class's override, so the
		// fade chain does not start again.
		Invoke("ContinueLoading", 1f);
	}
	
	public void failedInterstitial()
	{
		Debug.LogWarning("AdService:: Ad did failed (MiestasScene)");
		Invoke("ContinueLoading", 1f);
	}

	void ContinueLoading ()
	{
		Settings.continueLevelLoading = false;
		base.LoadMenu();
	}
	
	
	void ResetScreenAlphaAndLoadMiestas()
	{
		ScreenFade.CurrentAlpha = 0.0f;
		Application.LoadLevel("prototpie");
	}
	
	
	public override void LoadMenu ()
	{
		if (Registry.scene.audio)
			FadeOutSound(Registry.scene.audio, 1.5f);
		
		flag = "menu";
		FadeIn("end_in");
	}
	
	
	void FadeOutSound (AudioSource snd, float duration)
	{
		TweenParms tp = new TweenParms();
		TweenParms tp2 = new TweenParms();
		
		tp2.Prop("volume", 0);
		HOTween.To(snd, duration, tp2);
	}
}
