/*
 * Runs the pause overlay in response to UIControls.OnShowPause and OnHidePause: showing slides the
 * panel in, fades a black background up, disables the fire button and freezes time, and hiding
 * snaps both away and restores time. Each frame it also polls the audio toggle and shows the muted
 * indicator while music is off. Start fills the level labels and fades out the top title.
 */
using UnityEngine;
using Holoville.HOTween;

public class PauseUI : MonoBehaviour
{
    private const float POPUP_SHOW_DURATION = 1f;
	
	public GameObject pausePanel;
	public GameObject blackBg;
	public GameObject musicDisabled;
	
	public GameObject titleNr;
    public GameObject fireB;
    private GameObject sounds;

    void Awake() {}

    // Use this for initialization
    void Start() {
        // dialog is visible in the editor so we can work with it
        // besides we need this panel to be "visible" all the time
        
		if (pausePanel) 
            NGUITools.SetActive(pausePanel, true);
        FindUIElements();
    }

    // Update is called once per frame
    void Update() {
        AudioBtnPressed();
        
		if (musicDisabled)
        {
            NGUITools.SetActive(musicDisabled, !Settings.musicEnabled);
        }
    }
	
	private void OnEnable()
	{
		UIControls.OnShowPause += HandleShowPause; 
		UIControls.OnHidePause += HandleHidePause; 
	}
	
	private void OnDisable()
	{
		UIControls.OnShowPause -= HandleShowPause; 
		UIControls.OnHidePause -= HandleHidePause; 
	}

    private void AudioBtnPressed() {
        VCButtonBase button = VCButtonBase.GetInstance("AudioB");
		if(button)
		{    				
			// Any press end toggles music, without the touch-over-button check the menu buttons
			// use, and the choice is stored as an int under "audio".
			if ( button.PressEndedThisFrame ) 
			{
				Debug.LogWarning("AudioB pressed at > " + Time.time);
				Settings.musicEnabled = !Settings.musicEnabled;
	            PlayerPrefs.SetInt("audio", Settings.musicEnabled.ToInt());     
				
				if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
		}
    }
	
	private void HandleShowPause()
	{
		if (pausePanel)
        {            
			// Starting from offset y 1 and tweening to 0 slides the panel into place over one
			// second.
			pausePanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, 1);
			
			TweenParms parms = new TweenParms()
				.Prop("relativeOffset", new Vector2(0, 0))
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
            HOTween.To(pausePanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, parms);
		}
		
		if (blackBg)
        {
			NGUITools.SetActive(blackBg, true);
			
			blackBg.GetComponent<UIPanel>().alpha = 0;
			
			TweenParms parms = new TweenParms()
				.Prop("alpha", Settings.BLACK_BG_ALPHA)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
            // The background fades in over half the panel's duration, 0.5 s.
            HOTween.To(blackBg.GetComponent<UIPanel>(), POPUP_SHOW_DURATION/2f, parms);
		}

        if(fireB) fireB.collider.enabled = false;
		
		Time.timeScale = 0;
	}

    private void HandleHidePause()
	{
		if (pausePanel)
        {            
			// Killing the tweens first stops an unfinished show animation from pulling the panel
			// back after it is moved away.
			HOTween.Kill(pausePanel.GetComponent<UIAnchor>());
			pausePanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, 2);
		}
		
		if (blackBg)
        {
			HOTween.Kill(blackBg.GetComponent<UIPanel>());
			NGUITools.SetActive(blackBg, false);
		}
		
        // Invoke uses scaled time, which the next line restores to 1, so the fire button turns
        // back on about 0.2 s after unpausing.
        Invoke("EnableFireBtnCollider",0.2f);
		Time.timeScale = 1;
	}
    
    private void EnableFireBtnCollider()
    {
        if (fireB) fireB.collider.enabled = true;
    }

    private void FindUIElements() {
        GameObject curLevel = GameObject.Find("Title (top)/top-lvl-lbl");
        if (curLevel) curLevel.GetComponent<UILabel>().text = Registry.currentLevel.ToString();

        titleNr = GameObject.Find("Title (top)");
        if (titleNr)
        {
             TweenParms parms = new TweenParms()
                .Prop("alpha",0)
                .Delay(4);
             // Fades the title out over 2 s after a 4 s delay; unlike the pause tweens, this one
             // uses the default update type.
             HOTween.To(titleNr.GetComponent<UIPanel>(),2,parms);
        }


        GameObject tmpLevl = GameObject.Find("Title/lvl-lbl");
        if (tmpLevl) tmpLevl.GetComponent<UILabel>().text = Registry.currentLevel.ToString();

        fireB = GameObject.Find("Fire Button");
        sounds = GameObject.Find("Sounds");
    }
}
