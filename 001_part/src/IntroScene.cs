/*
 * Runs the intro: after startDelay the black overlay fades away, and LoadMenu fades it back in,
 * shows the loading label and then loads the menu02 scene.
 */
using UnityEngine;

public class IntroScene : BaseScene {

	public GameObject frontBg;
	public GameObject intro;
	public GameObject cam;
	public GameObject enemies;
	public float startDelay;
	
	/// <summary>
	/// Set to "menu" by LoadMenu; HandleFadeEnd acts only on that value, so the opening fade ends
	/// with no side effects.
	/// </summary>
	[HideInInspector]public string flag;
	
	private bool audioChecked = false;
	
	
	void Awake() {
		Registry.sceneIndex = Registry.INTRO_INDEX;
	}
	
	void Start() {
		Init();
		Invoke("FadeOut", startDelay);
	}
	
	void Update () {
		
	}
	
	void OnEnable()
	{
		ScreenFade.OnFadeBegin += HandleFadeBegin;
        ScreenFade.OnFadeUpdate += HandleFadeUpdate;
        ScreenFade.OnFadeEnd += HandleFadeEnd;
	}
	
	void OnDisable()
	{
		ScreenFade.OnFadeBegin -= HandleFadeBegin;
        ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
        ScreenFade.OnFadeEnd -= HandleFadeEnd;
	}
	
	void HandleFadeBegin()
	{
		// Runs at the start of every fade, so the front background is hidden during both fades
		// until HandleFadeEnd shows it again.
		if(frontBg) NGUITools.SetActive(frontBg, false);
	}
	
	void HandleFadeUpdate(float percentage)
	{
		
	}
	
	void HandleFadeEnd()
	{
		if(flag == "menu") {
			if(frontBg) NGUITools.SetActive(frontBg, true);
			if(controls) controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
    }
	
	public void FadeIn()
	{
		ScreenFade.Fade(Color.black, 0.0f, 1.0f, 1.0f, 0.0f, false);
	}
	
	public void FadeOut()
	{
		ScreenFade.Fade(Color.black, 1.0f, 0.0f, 2.0f, 0.5f, false);
	}
	
	void ResetScreenAlphaAndLoadMenu()
	{
		// The value -1 makes MenuScene.Awake load saved data instead of saving it.
		Registry.sceneIndex = -1;
		ScreenFade.CurrentAlpha = 0.0f;
		Application.LoadLevel("menu02");
	}
	
	public override void LoadMenu()
	{
		flag = "menu";
		FadeIn();
	}
}
