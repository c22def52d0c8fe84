/*
 * Fades the level in on Start, and on LoadMenu fades to black and then loads the menu. Every fade
 * that begins hides the front background. A fade end acts only after flag is "menu".
 */
using UnityEngine;

public class OlaScene : BaseScene
{
	
	public GameObject frontBg;
	
	private string flag;
	
	
	void Awake ()
	{
		if (Registry.sceneIndex == -1)
			SaveManager.LoadData();
		
		Registry.sceneIndex = Registry.OLA_INDEX;
	}
	
	
	void Start ()
	{
		Init();
		FadeOut();
	}


	void Update ()
	{
	}
	
	
	void OnEnable ()
	{
		ScreenFade.OnFadeBegin += HandleFadeBegin;
		ScreenFade.OnFadeUpdate += HandleFadeUpdate;
		ScreenFade.OnFadeEnd += HandleFadeEnd;
	}
	
	
	void OnDisable ()
	{
		ScreenFade.OnFadeBegin -= HandleFadeBegin;
		ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
		ScreenFade.OnFadeEnd -= HandleFadeEnd;
	}
	
	
	void HandleFadeBegin()
	{
		if (frontBg)
			NGUITools.SetActive(frontBg, false);
	}
	
	
	void HandleFadeUpdate(float percentage)
	{
	}
	
	
	void HandleFadeEnd ()
	{
		// Fade ends before LoadMenu has set the flag do nothing. The menu branch shows the loading
		// UI and waits 0.1 s before loading.
		if (flag == "menu")
		{
			if (frontBg)
				NGUITools.SetActive(frontBg, true);
			
			if (controls)
				controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
	}
	
	
	public void FadeIn()
	{
		ScreenFade.Fade(Color.black, 0, 1, 1, 0, false);
	}
	
	
	public void FadeOut () 
    {
		ScreenFade.Fade(Color.black, 1, 0, 2, 0.5f, false);
	}
	
	
	void ResetScreenAlphaAndLoadMenu()
	{
		ScreenFade.CurrentAlpha = 0f;
		
		base.LoadMenu();
	}

	
	public override void LoadMenu ()
	{
		flag = "menu";
		FadeIn();
	}
}
