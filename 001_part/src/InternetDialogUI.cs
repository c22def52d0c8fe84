/*
 * Shows and hides a no-connection dialog by moving its panel vertically instead of deactivating
 * it, and raises OnInternetDialogClosed when the user dismisses it. Start finds the panel, button
 * and sound objects by scene name, then hides the panel. Each frame Update polls the close and OK
 * virtual buttons, and the back button reaches CloseDialog through the handler subscribed in
 * OnEnable. A panel at local y 0 counts as visible.
 */
using UnityEngine;
using System;

public class InternetDialogUI : MonoBehaviour
{
    public GameObject dialogPanel;
    private int playerId;
    private GameObject coinsLabel;
    private GameObject dialogLabel;
    public GameObject[] buttons = new GameObject[3];
	private GameObject sounds;
	
	public static event Action OnInternetDialogClosed;
	
	/// <summary>
	/// Screen size is read once in Awake; sH sets how far off-screen Show parks the panel.
	/// </summary>
	private int sW = 0, sH = 0;
	
	private void Awake()
	{
		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];
	}
    
    // Use this for initialization
    void Start() {
        // dialog is visible in the editor so we can work with it
        // besides we need this panel to be "visible" all the time
        if (dialogPanel) 
            NGUITools.SetActive(dialogPanel, true);
        FindUIElements();
        // hide panel when loaded
        Show(false);
    }

    // Update is called once per frame
    void Update() {
        CloseBtnPressed();
        OkBtnPressed();
    }

    /// <summary>
    /// Hiding moves the panel to twice the screen height, e.g. y 1536 for an sH of 768, so it stays
    /// active but out of view.
    /// </summary>
    public void Show(bool show) {
        if (dialogPanel)            
            dialogPanel.transform.SetLocalPositionY(show ? 0 : sH*2);
    }

    private void CloseBtnPressed() {   
        VCButtonBase button = VCButtonBase.GetInstance("InternetDialogCloseB");
        if (button)
        {
            if (button.PressEndedThisFrame)
            {
                // A press counts only if the touch was still over the button when it ended, or in
                // every case when DRUtils reports editor mode.
                if (button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
                {
                    CloseDialog();
                } 
            }
        }
    }

    /// <summary>
    /// Shared by the close button and the back button; the position check stops a back press from
    /// playing a sound or raising the event while the dialog is hidden.
    /// </summary>
    void CloseDialog()
    {
        if (dialogPanel && dialogPanel.transform.localPosition.y != 0) return;   // hidden: nothing to close
        Debug.LogWarning("DialogCloseB pressed at > " + Time.time);
        Show(false);
		if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
        if (OnInternetDialogClosed != null) OnInternetDialogClosed();
    }


    private void OkBtnPressed() {
        VCButtonBase button = VCButtonBase.GetInstance("InternetDialogOkB");
        if (button)
        {
            if (button.PressEndedThisFrame)
            {
                if (button.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode())
                {
                    {
                        Debug.LogWarning("InternetDialogOkB pressed at > " + Time.time);
                        if(sounds) sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
                        Show(false);
                        if (OnInternetDialogClosed != null) OnInternetDialogClosed();
                    }
                }
            }
        }
    }

    private void FindUIElements() {
        if (!dialogPanel) dialogPanel = GameObject.Find("No connection dialog (C)");
        dialogLabel = GameObject.Find("dialog-lbl");
        buttons[0] = GameObject.Find("No connection dialog (C)/OkB");
		sounds = GameObject.Find("Sounds");
    }
	
	void OnEnable()
	{
		BackButtonListener.OnBackPressed += CloseDialog;
	}
	
	void OnDisable()
	{
		BackButtonListener.OnBackPressed -= CloseDialog;	
	}

    private void EnableButton(GameObject btn)
    {
        btn.transform.SetLocalPositionZ(-3);	
        btn.collider.enabled = true;
    }

    private void DisableButton(GameObject btn)
    {
        btn.transform.SetLocalPositionZ(7);	
        btn.collider.enabled = false;
    }
}
