/*
 * Handles the confirm dialog on the player-choice screen. ShowDialog stores a player id and either
 * shows Cancel and Buy with a price, or only OK with a not-enough message. It then slides the
 * panel in and fades in a black backdrop. Update polls the dialog's four virtual buttons every
 * frame, as well as the back button through BackButtonListener. Any of these hides the dialog and
 * the backdrop, and Buy first raises OnBuyPlayer with the stored id. While shown, the dialog
 * disables the ChooseUI player buttons and keeps "chooseDialog" in Settings.activePopups.
 */
using UnityEngine;
using Holoville.HOTween;

public class DialogUI : MonoBehaviour {
	
	/// <summary>
	/// Raised with the player id when Buy is confirmed; the purchase itself is left to subscribers.
	/// </summary>
	public static event System.Action<int> OnBuyPlayer;
	
	public GameObject dialogPanel;
	public GameObject blackBg;
	public GameObject choose;
	public float scaleFactor = 0.8f;
	/// <summary>
	/// Index 0 is Cancel, 1 is Buy and 2 is OK, as filled in FindUIElements and used by ShowDialog.
	/// </summary>
	public GameObject[] buttons = new GameObject[3];
	
	private int playerId;
	private GameObject coinsLabel;
	private GameObject dialogLabel;
	private GameObject sounds;
	
	private int sW;
	private int sH;
	
	private void Awake() {
		bool adjustScale = true;
		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];
		// Heights above 1500 give 1.9 and heights above 700 give 1.2. Anything else keeps the
		// default 0.8, so 1080 gives 1.2.
		if(sH > 1500 && adjustScale) {
			scaleFactor = 1.9f;
			adjustScale = false;
		}
		if(sH > 700 && adjustScale) {
			scaleFactor = 1.2f;
		}
		
		if(dialogPanel) {
			dialogPanel.transform.localScale *= scaleFactor;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(dialogPanel) {
			NGUITools.SetActive(dialogPanel, true);
		}
		
		ShowBlackBg(false);
		
		FindUIElements();
		
		Show(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		CloseBtnPressed();
		CancelBtnPressed();
		BuyBtnPressed();
		OkBtnPressed();
		
		if(coinsLabel) {
			// Rewritten every frame so the total stays current while the dialog is open.
			coinsLabel.GetComponent<UILabel>().text = CoinManager.GetInstance().GetTotalCoins().ToString();
		}
	}
	
	private void Show(bool show) {
		if(dialogPanel) {
			dialogPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0f, show ? 0 : 2);
		}
		if(choose) {
			// The player buttons behind are switched off while the dialog is up and back on when
			// it hides.
			choose.GetComponent<ChooseUI>().EnablePlayerButtons(!show);
		}
		Settings.dialogActive = show;
		if(show) {
			Settings.dialogUILocked = true;
			Settings.activePopups.Add("chooseDialog");
		} else {
			Settings.activePopups.Remove("chooseDialog");
		}
	}
	
	private void ShowBlackBg(bool show) {
		if(blackBg) {
			NGUITools.SetActive(blackBg, show);
			if(show) {
				// The alpha is reset to 0 first so that each show fades in from fully transparent
				// to BLACK_BG_ALPHA over 0.5 s.
				blackBg.GetComponent<UIPanel>().alpha = 0f;
				var t = new TweenParms();
				t.Prop("alpha", Settings.BLACK_BG_ALPHA);
				HOTween.To(blackBg.GetComponent<UIPanel>(), 0.5f, t);
			}
		}
	}
	
	/// <summary>
	/// Any buttons_count other than 1 or 2 changes neither the buttons nor the text but still shows
	/// the dialog.
	/// </summary>
	public void ShowDialog(int id, int buttons_count=2) {
		playerId = id;
		if(dialogLabel) {
			if(buttons_count == 1) {
				DisableButton(buttons[0]);
				DisableButton(buttons[1]);
				EnableButton(buttons[2]);
				dialogLabel.GetComponent<UILabel>().text = "Not enough strawberries";
			}
			if(buttons_count == 2) {
				EnableButton(buttons[0]);
				EnableButton(buttons[1]);
				DisableButton(buttons[2]);
				// The id indexes both Settings.playerNames and Settings.playerUnlockCount.
				dialogLabel.GetComponent<UILabel>().text = "Are you sure you want to buy " + Settings.playerNames[id] + " for " + Settings.playerUnlockCount[id] + " strawberries?";
			}
		}
		Show(true);
		ShowBlackBg(true);
	}
	
	private void CloseBtnPressed() {
		VCButtonBase b = VCButtonBase.GetInstance("DialogCloseB");
		if(b != null && b.PressEndedThisFrame) {
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				CloseDialog();
			}
		}
	}
	
	private void CloseDialog() {
		Debug.LogWarning("DialogCloseB pressed at > " + Time.time);
		// The back button can fire at any time, so this does nothing unless the dialog is
		// registered as open.
		if(Settings.activePopups.Contains("chooseDialog")) {
			// The fade-in tween is stopped before hiding so that it cannot keep raising the alpha
			// of a backdrop that is being turned off.
			HOTween.Kill(blackBg.GetComponent<UIPanel>());
			Show(false);
			ShowBlackBg(false);
			if(sounds) {
				sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
			}
			Settings.activePopups.Remove("chooseDialog");
		}
	}
	
	private void CancelBtnPressed() {
		VCButtonBase b = VCButtonBase.GetInstance("DialogCancelB");
		if(b != null && b.PressEndedThisFrame) {
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				Debug.LogWarning("DialogCancelB pressed at > " + Time.time);
				HOTween.Kill(blackBg.GetComponent<UIPanel>());
				Show(false);
				ShowBlackBg(false);
				if(sounds) {
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}
	}
	
	private void BuyBtnPressed() {
		VCButtonBase b = VCButtonBase.GetInstance("DialogBuyB");
		if(b != null && b.PressEndedThisFrame) {
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				Debug.LogWarning("DialogBuyB pressed at > " + Time.time);
				HOTween.Kill(blackBg.GetComponent<UIPanel>());
				if(OnBuyPlayer != null) {
					// The stored id is sent before hiding, so subscribers see the player chosen in
					// the last ShowDialog.
					OnBuyPlayer(playerId);
				}
				Show(false);
				ShowBlackBg(false);	
				if(sounds) {
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}
	}
	
	private void OkBtnPressed() {
		VCButtonBase b = VCButtonBase.GetInstance("DialogOkB");
		if(b != null && b.PressEndedThisFrame) {
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				Debug.LogWarning("DialogOkB pressed at > " + Time.time);
				HOTween.Kill(blackBg.GetComponent<UIPanel>());
				Show(false);
				ShowBlackBg(false);
				if(sounds) {
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
			}
		}
	}
	
	private void FindUIElements() {
		if(!dialogPanel) {
			dialogPanel = GameObject.Find("Dialog (C)");
			if(dialogPanel) {
				dialogPanel.transform.localScale *= scaleFactor;
			}
		}
		choose = GameObject.Find("ChooseUI");
		coinsLabel = GameObject.Find("dialog-coins-lbl");
		dialogLabel = GameObject.Find("dialog-lbl");
		buttons[0] = GameObject.Find("Dialog (C)/CancelB");
		buttons[1] = GameObject.Find("Dialog (C)/BuyB");
		buttons[2] = GameObject.Find("Dialog (C)/OkB");
		sounds = GameObject.Find("Sounds");
	}
	
	private void OnEnable() {
        // The handler is removed in OnDisable, so the static event never calls into a disabled
        // dialog.
        BackButtonListener.OnBackPressed += CloseDialog;
    }
 
    private void OnDisable() {
        BackButtonListener.OnBackPressed -= CloseDialog;
    }
	
	private void EnableButton(GameObject btn) {
		// Setting Z to -3 and turning the collider on makes the button pressable again;
		// DisableButton reverses both with Z of 7 and the collider off.
		btn.transform.SetLocalPositionZ(-3);
		btn.collider.enabled = true;
	}
	
	private void DisableButton(GameObject btn) {
		btn.transform.SetLocalPositionZ(7);
		btn.collider.enabled = false;
	}
}
