/*
 * Runs the daily bonus popup: at startup it reads the current bonus day from CoinManager, marks
 * that day in the popup and slides the panel in, then waits for the collect button. Update polls
 * the "CollectB" virtual button each frame until one press is handled; that press adds the day's
 * coins, hides the popup, restores the main UI buttons and may queue an interstitial. If there is
 * no bonus day, only the interstitial is queued, unless ads were removed. Settings.popupActive is
 * shared state: it is set while the popup is up and gates the fireworks sound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DailyUI : MonoBehaviour {
	
	private const float POPUP_SHOW_DURATION = 1f;
	
	public GameObject dailyPanel;
	public float scaleFactor = 0.8f;
	public List<GameObject> bonusLabels = new List<GameObject>();
	public List<GameObject> selectedLabels = new List<GameObject>();
	public List<GameObject> okIcons = new List<GameObject>();
	public GameObject selectedPanel;
	public GameObject selectedPanelBottom;
	public GameObject cb;
	public ParticleSystem fireworksParticles;
	
	/// <summary>
	/// Indices in these name arrays are zero-based days. Lists are filled only with objects found
	/// by name, so a missing object shifts every later entry down one index and off its day.
	/// </summary>
	private string[] lblNames = new string[] {
		"coins 1 (+10)",
		"coins 2 (+25)",
		"coins 3 (+50)",
		"coins 4 (+100)",
		"coins 5 (+250)",
		"coins 6 (+500)",
		"coins 7 (+500)"
	};
	
	private string[] lblNamesSelected = new string[] {
		"selected coins 1 (+10)",
		"selected coins 2 (+25)",
		"selected coins 3 (+50)",
		"selected coins 4 (+100)",
		"selected coins 5 (+250)",
		"selected coins 6 (+500)",
		"selected coins 7 (+500)"
	};
	
	private string[] okNames = new string[] {
		"ok 1",
		"ok 2",
		"ok 3",
		"ok 4",
		"ok 5",
		"ok 6"
	};
	
	/// <summary>
	/// Local X of each day slot, indexed by zero-based day, so day 1 sits at -528 and day 7 at 528.
	/// </summary>
	private float[] selectedPanelPos = new float[] {
		-528f,		
		-352f,
		-176f,
		0f,
		176f,
		352f,
		528f
	};
	
	private int bonusDay;
	
	/// <summary>
	/// When above zero, replaces the day from CoinManager; 8 tests the past-seventh-day case.
	/// </summary>
	[Range(0,8)]
	public int testDay;
	
	private bool sevenPlusDay;
	private bool adsRemoved;
	private bool bonusClicked;
	private GameObject sounds;
	private int sW;
	private int sH;
	
	private void Awake() {
		bool adjustScale = true;
		sW = MDUtils.GetResolution()["width"];
		sH = MDUtils.GetResolution()["height"];
		if(sH > 1500 && adjustScale) {
			scaleFactor = 1.9f;
			adjustScale = false;
		}
		if(sH > 700 && adjustScale) {
			scaleFactor = 1.2f;
		}
		
		// This line decides the scale, so the branches above have no effect on the result; for
		// example sH = 1600 gives 1.2 * 1600 / 800 = 2.4.
		scaleFactor = (1.2f*sH)/800f;
		
		if(dailyPanel) {
			dailyPanel.transform.localScale *= scaleFactor;
		}
		
		CoinManager.GetInstance().SetDebug(true);
		bonusDay = CoinManager.GetInstance().GetDay();
		if(testDay > 0) {
			bonusDay = testDay;
		}
	}

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("adsRemoved")) {
			adsRemoved = PlayerPrefs.GetInt("adsRemoved").ToBool();
		}
		
		if(dailyPanel) {
			NGUITools.SetActive(dailyPanel, true);
		}
		FindUIElements();
		// Starts hidden; the panel only slides in later through ActivateDailyBonus.
		Show(false);
		if(bonusDay > 0) {
			string analyticsDays = bonusDay.ToString();
			// Days past seven share one analytics bucket, "7+".
			if(bonusDay > 7) {
				analyticsDays = "7+";
			}
			
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Daily_Bonus", new Dictionary<string, string>() {{"Collect", analyticsDays}}, false);
			FlurryStats.GetInstance().LogPrefixedEventWithParams("Daily_Bonus", new Dictionary<string, string>() {{"Pop_Up_Opens", analyticsDays}}, false);
			
			GameObject mainUIObj = GameObject.Find("MainUI");
			if(mainUIObj) {
				mainUIObj.GetComponent<MainUI>().ShowButtons(false);
			}
			SelectDay(bonusDay);
			// The 1.5 s delay runs alongside SelectDay's 2 s tween delay, so the slot animation
			// starts once the panel is already in view.
			Invoke("ActivateDailyBonus", 1.5f);
		} else if(!adsRemoved) {
			Debug.LogWarning("No bonus today, showing CB");
			StartCoroutine(ShowInterstitial());
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once a press is handled, polling stops, so coins are added at most once per scene.
		if(!bonusClicked) {
			CollectBtnPressed();
		}
	}
	
	private void Show(bool show) {
		if(dailyPanel) {
			// A Y offset of 0 is the shown position and 2 moves the panel away from it;
			// ActivateDailyBonus animates from 1 back to 0.
			dailyPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0f, show ? 0 : 2);
		}
		Settings.popupActive = show;
	}
	
	private void CollectBtnPressed() {
		VCButtonBase b = VCButtonBase.GetInstance("CollectB");
		if(b != null && b.PressEndedThisFrame) {
			// The touch must still be over the button when it is released; in the editor any
			// release counts.
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()) {
				bonusClicked = true;
				Debug.LogWarning("CollectB pressed at > " + Time.time);
				
				FlurryStats.GetInstance().LogPrefixedEventWithParams("Economy", new Dictionary<string, string>() {{"Winning_Strawberries", "Daily_Bonus"}}, false);
				
				int bonus = GetDailyBonus(bonusDay);
				Debug.LogWarning("$$$ bonus=" + bonus);
				CoinManager.GetInstance().AddCoins(bonus);
				Show(false);
				GameObject mainUIObj = GameObject.Find("MainUI");
				if(mainUIObj) {
					mainUIObj.GetComponent<MainUI>().ShowButtons(true);
				}
				if(sounds) {
					sounds.GetComponent<Sounds>().PlayButtonPressedAudio();
				}
				
				if(!adsRemoved) {
					Debug.LogWarning("Showing CB after bonus collected");
					StartCoroutine(ShowInterstitial());
				}
			}
		}
	}
	
	/// <summary>
	/// Waits the same 1 s as the popup animation before asking for the "sessionStart" interstitial.
	/// </summary>
	private IEnumerator ShowInterstitial() {
		yield return new WaitForSeconds(POPUP_SHOW_DURATION);
		AdService.Instance().ShowInterstitialOnStart("sessionStart");
	}
	
	private void ActivateDailyBonus() {
		Settings.popupActive = true;
		if(dailyPanel) {
			// Starts the panel at offset 1 so that the tween slides it to 0 over
			// POPUP_SHOW_DURATION.
			dailyPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0f, 1f);
			var ht=new TweenParms();
			ht.Prop("relativeOffset", new Vector2(0f, 0f));
			ht.OnComplete(PopupTweenComplete);
			HOTween.To(dailyPanel.GetComponent<UIAnchor>(), POPUP_SHOW_DURATION, ht);
		}
		GameObject mainUIObj = GameObject.Find("MainUI");
		if(mainUIObj) {
			mainUIObj.GetComponent<MainUI>().ShowButtons(false);
		}
	}
	
	void PopupTweenComplete(TweenEvent e) {
		
	}
	
	private void FindUIElements() {
		if(!dailyPanel) {
			dailyPanel = GameObject.Find("Daily (C)");
			if(dailyPanel) {
				dailyPanel.transform.localScale *= scaleFactor;
			}
		}
		
		for(int i=0; i<lblNames.Length; i++) {
			GameObject currLbl = GameObject.Find(lblNames[i]);
			if(currLbl) {
				bonusLabels.Add(currLbl);
			}
		}
		
		for(int i=0; i<lblNamesSelected.Length; i++) {
			GameObject currLbl = GameObject.Find(lblNamesSelected[i]);
			if(currLbl) {
				selectedLabels.Add(currLbl);
			}
		}
		
		for(int i=0; i<okNames.Length; i++) {
			GameObject currLbl = GameObject.Find(okNames[i]);
			if(currLbl) {
				okIcons.Add(currLbl);
			}
		}
		
		selectedPanel = GameObject.Find("selected-panel");
		selectedPanelBottom = GameObject.Find("selected-panel-bottom");
		sounds = GameObject.Find("Sounds");
	}
	
	/// <summary>
	/// The day is clamped to 1..7 and made zero-based: day 9 gives index 6 and sets sevenPlusDay.
	/// The normal label for that day is hidden and its selected label shown. Check icons go on for
	/// every earlier index. The highlight then moves into the day's slot.
	/// </summary>
	private void SelectDay(int day) {
		bonusDay = day;	
		sevenPlusDay = day > 7;
		day = Mathf.Clamp(day, 1, 7);
		day -= 1;
		for(int i=0; i<bonusLabels.Count; i++) {
			if(bonusLabels[i]) {
				NGUITools.SetActive(bonusLabels[i], i == day ? false : true);
			}
		}
		
		for(int i=0; i<selectedLabels.Count; i++) {
			if(selectedLabels[i]) {
				NGUITools.SetActive(selectedLabels[i], i == day ? true : false);
			}
		}
		
		for(int i=0; i<okIcons.Count; i++) {
			if(okIcons[i]) {
				NGUITools.SetActive(okIcons[i], i < day ? true : false);
			}
		}
		
		if(selectedPanel) {
			// On days 2 to 7 the highlight starts in the previous slot and tweens into this one
			// after a 2 s delay over 1.5 s. For day 3 it runs from -352 to -176, then
			// DayTweenComplete fires.
			if(day > 0 && !sevenPlusDay) {
				selectedPanel.transform.SetLocalPositionX(selectedPanelPos[day-1]);
				var ht=new TweenParms();
				ht.Prop("localPosition", new Vector3(selectedPanelPos[day], selectedPanel.transform.localPosition.y, selectedPanel.transform.localPosition.z));
				ht.Delay(POPUP_SHOW_DURATION*2);
				ht.OnComplete(DayTweenComplete);
				HOTween.To(selectedPanel.transform, POPUP_SHOW_DURATION*1.5f, ht);
				
				// Index 6 is day 7, the only day whose bottom highlight is active, so that part
				// moves with the top one.
				if(day == 6) {
					var ht2=new TweenParms();
					selectedPanelBottom.transform.SetLocalPositionX(selectedPanelPos[day-1]);
					ht2.Prop("localPosition", new Vector3(selectedPanelPos[day], selectedPanelBottom.transform.localPosition.y, selectedPanelBottom.transform.localPosition.z));
					ht2.Delay(POPUP_SHOW_DURATION*2);
					HOTween.To(selectedPanelBottom.transform, POPUP_SHOW_DURATION*1.5f, ht2);
				}
			} else {
				selectedPanel.transform.SetLocalPositionX(selectedPanelPos[day]);
				Invoke("DayTweenComplete", POPUP_SHOW_DURATION*2);
			}
		}
		
		if(selectedPanelBottom) {
			NGUITools.SetActive(selectedPanelBottom, day == 6 ? true : false);
		}
		
		if(fireworksParticles) {
			fireworksParticles.gameObject.transform.SetLocalPositionX(selectedPanelPos[day]);
		}
	}
	
	private void DayTweenComplete() {
		if(fireworksParticles) {
			fireworksParticles.Play();
		}
		
		// The sound is skipped if the bonus was collected before the tween ended, because
		// Show(false) clears Settings.popupActive.
		if(sounds && selectedPanel && Settings.popupActive) {
			sounds.GetComponent<Sounds>().PlayDailyFireworksAudio(selectedPanel);
		}
	}
	
	/// <summary>
	/// Days past seven pay the day-7 amount; day 0 or a negative day pays 0.
	/// </summary>
	public int GetDailyBonus(int day) {
		if(day > 7) {
			day = 7;
		}
		switch(day) {
			case 1:
				return Settings.DAY_1_COINS;
			case 2:
				return Settings.DAY_2_COINS;
			case 3:
				return Settings.DAY_3_COINS;
			case 4:
				return Settings.DAY_4_COINS;
			case 5:
				return Settings.DAY_5_COINS;
			case 6:
				return Settings.DAY_6_COINS;
			case 7:
				return Settings.DAY_7_COINS;
			default:
				return 0;
		}
	}
}
