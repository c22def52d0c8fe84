/*
 * Resets the level when the player is caught, using ScreenFade's end callback as the trigger.
 * FadeIn clears fade_in_complete; the next fade end fades back and calls Reset, which restores the
 * key, the guardian and the player. Once LoadMenu sets flag to "menu", a fade end instead shows
 * the loading UI and loads the menu.
 */
using UnityEngine;
using Holoville.HOTween;

public class NamasScene : BaseScene
{
	public GameObject benas;
	
	public GameObject keyPart;
	private Vector3 initKeyPosition;
	private Transform initKeyParent;
	
	public GameObject frontBg;

    private bool fade_in_complete = false;

	private string flag;
	
	[HideInInspector]
	public bool playerWasCaught = false;

	void Awake ()
	{
		if (Registry.sceneIndex == -1)
			SaveManager.LoadData();
		
		Registry.sceneIndex = Registry.NAMAS_INDEX;
	}
	
	
	void Start ()
	{
		if (keyPart)
		{
			// Recorded here so that ResetKey can put the key back where it started.
			initKeyPosition = keyPart.transform.position;
			initKeyParent = keyPart.transform.parent;
		}
		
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
		Debug.Log("Fade End.");
		
		if (flag == "menu")
		{
			if (frontBg)
				NGUITools.SetActive(frontBg, true);
			
			if (controls)
				controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
		else
		{
			// fade_in_complete starts false, so the end of the opening fade from Start also takes
			// this branch once. After that, it runs again only after FadeIn clears the flag.
			if (!fade_in_complete)
			{
				fade_in_complete = true;
				ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0, 2, 0, false);
				Reset();
			}
		}
	}
	
	
	public void Reset ()
	{
		Debug.Log(">>>>>>>>>> NamasScene.Reset() > " + Time.time);
		
		ResetKey();
		
		if (benas)
			benas.GetComponent<Benas>().Reset();

		// If the player was caught, reset the position to the place it was supposed to rest
		if (Registry.player.transform.position.x < 163.2402f && playerWasCaught)
		{
			// This runs only for a caught player whose x is below 163.2402: at 150 they move here,
			// and at 170 they stay.
			Registry.player.transform.position = new Vector3(163.2402f, 21.65751f, -52.04575f);
		}
		
		Registry.player.GetComponent<RedBeeObject>().ExecuteCommand("DizzyOff", null);
	}
	
	
	public void FadeIn ()
    {
		fade_in_complete = false;
		// Clearing the flag makes the end of this fade run Reset once.
		ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 1, 2, 3, false);
	}


    public void FadeInFinish ()
    {
        ScreenFade.Fade(Color.black, 0, 1, 1, 0, false);
    }
	
	public void HideKey ()
	{
		if (keyPart && Registry.player.GetComponent<Inventory>().ItemExists(keyPart))
			keyPart.SetActive(false);
	}

	
	public void ResetKey ()
	{
		if (keyPart)
		{
			Registry.player.GetComponent<Inventory>().RemoveItem(keyPart);
			keyPart.transform.parent = initKeyParent;
			keyPart.transform.position = initKeyPosition;
			keyPart.SetActive(true);
		}
	}
	
	
	void ResetScreenAlphaAndLoadMenu()
	{
		// CurrentAlpha is static on ScreenFade, so it is cleared before leaving the level.
		ScreenFade.CurrentAlpha = 0f;
		
		base.LoadMenu();
	}

	
	public override void LoadMenu ()
	{
		// flag must be set before the fade ends, so that HandleFadeEnd loads the menu instead of
		// resetting.
		flag = "menu";
		FadeInFinish();
	}


	
	public void FadeOut () 
    {
		ScreenFade.Fade(Color.black, 1, 0, 2, 0.5f, false);
	}
}
