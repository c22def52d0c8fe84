/*
 * The Hrotorg level's scene: fades the level in on Start, and LoadMenu fades to black and then
 * loads the map. Once the boss is beaten, ShowIntro plays the closing cut-scene (the intro object,
 * shown for introLength seconds) before the map.
 */
using UnityEngine;

public class HrotorgScene : BaseScene
{
	public GameObject hrothorg;

	public GameObject frontBg;

	/// <summary>
	/// The closing cut-scene, inactive until ShowIntro.
	/// </summary>
	public GameObject intro;
	public float introLength = 10f;

	private string flag;


	void Awake ()
	{
		if (Registry.sceneIndex == -1)
			SaveManager.LoadData();

		Registry.sceneIndex = Registry.HROTORG_INDEX;
	}


	void Start ()
	{
		Init();
		FadeOut();
	}


	void OnEnable ()
	{
		ScreenFade.OnFadeBegin += HandleFadeBegin;
		ScreenFade.OnFadeEnd += HandleFadeEnd;
	}


	void OnDisable ()
	{
		ScreenFade.OnFadeBegin -= HandleFadeBegin;
		ScreenFade.OnFadeEnd -= HandleFadeEnd;
	}


	void HandleFadeBegin ()
	{
		if (frontBg)
			NGUITools.SetActive(frontBg, false);
	}


	void HandleFadeEnd ()
	{
		if (flag == "menu")
		{
			if (frontBg)
				NGUITools.SetActive(frontBg, true);

			if (controls)
				controls.GetComponent<UIControls>().ShowLoadingLabel(true);

			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
	}


	public void ShowIntro ()
	{
		if (intro)
		{
			intro.SetActive(true);
			Invoke("LoadMenu", introLength);
		}
		else
			LoadMenu();
	}


	public void FadeIn ()
	{
		ScreenFade.Fade(Color.black, 0, 1, 1, 0, false);
	}


	public void FadeOut ()
	{
		ScreenFade.Fade(Color.black, 1, 0, 2, 0.5f, false);
	}


	void ResetScreenAlphaAndLoadMenu ()
	{
		ScreenFade.CurrentAlpha = 0f;

		base.LoadMenu();
	}


	public override void LoadMenu ()
	{
		// Once the boss is beaten, the way back to the map (the finish panel) plays the closing
		// cut-scene first.
		if (Registry.levelFinished && intro && !intro.activeSelf)
		{
			ShowIntro();
			return;
		}

		// The cut-scene may also ask for the menu (ChangeCamera.loadMenu); the fade runs once.
		if (flag == "menu")
			return;

		CancelInvoke("LoadMenu");
		flag = "menu";
		FadeIn();
	}
}
