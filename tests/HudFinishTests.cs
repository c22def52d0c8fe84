// The in-level HUD (UIControls) and the level finish (FinishTrigger, FinishUI), driven by VC buttons,
// keys and trigger messages.
using UnityEngine;
using Xunit;

public class HudFinishTests : HostTest
{
	/// <summary>
	/// Makes a named child under the given parent and optionally adds one component of the given
	/// type. The child is active itself, so it wakes only when its parent is active.
	/// </summary>
	static GameObject Part (string name, Transform parent, System.Type widget = null)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		if (widget != null)
			go.AddComponent (widget);
		return go;
	}

	/// <summary>
	/// Makes a stand-alone VC button. Its vcName is empty, so GetInstance finds it by its
	/// GameObject name.
	/// </summary>
	static void Button (string name) { new GameObject (name).AddComponent<VCButtonBase> (); }

	/// <summary>
	/// Presses the named button and steps two frames without releasing it. The first frame sees the
	/// press begin, and the second frame still sees it pressed.
	/// </summary>
	static void PressBegin (string name)
	{
		VCButtonBase.GetInstance (name).Press ();
		Host.Step (2);
	}

	// The scene "levelNN" loaded, its player, and the HUD object "Controls" with its widgets.
	static UIControls Level (string scene)
	{
		// The level scene is loaded and a frame is stepped before anything is built. The HUD,
		// which is activated later, then reads "level08" as level 8.
		Application.LoadLevel (scene);
		Host.Step ();
		LevelCore ().gameObject.SetActive (true);
		// The HUD stays inactive while its widget fields are filled. It carries the "Controls"
		// tag, which the finish test uses to find it.
		GameObject go = Inactive ("Controls");
		go.tag = "Controls";
		UIControls hud = go.AddComponent<UIControls> ();
		Transform t = go.transform;
		hud.leftB = Part ("leftB", t);
		// fireB is the only widget that is a VC button. The other widgets are plain objects, and
		// the tests watch their activeSelf.
		hud.fireB = Part ("fireB", t, typeof (VCButtonNgui));
		hud.pauseB = Part ("pauseB", t);
		hud.timeLabel = Part ("timeLabel", t, typeof (UILabel));
		hud.scoreLabel = Part ("scoreLabel", t, typeof (UILabel));
		hud.loadingLabel = Part ("loadingLabel", t);
		hud.settingsPanel = Part ("settingsPanel", t);
		hud.audioOff = Part ("audioOff", t);
		hud.controlsOff = Part ("controlsOff", t);
		hud.qualityOn = Part ("qualityOn", t);
		// The HUD's buttons are separate VC buttons that are found by name. PressBegin drives them
		// one at a time.
		foreach (string b in new [] { "Pause", "Continue", "Menu", "Audio", "Controls", "Back", "LowQ", "MediumQ", "HighQ" })
			Button (b);
		return hud;
	}

	[Fact]
	public void HudFollowsTheLevelPausesHidesForACutSceneAndGoesToTheMenu ()
	{
		UIControls hud = Level ("level08");
		Registry.sceneIndex = Registry.MIESTAS_INDEX;    // a level that keeps no time
		hud.gameObject.SetActive (true);
		Host.Step ();
		Assert.Equal (8, Registry.currentLevel);
		Assert.False (hud.loadingLabel.activeSelf);
		// The labels refresh on the next frame. Score 3 of a total of 10 reads "[FFFFFF]3[-]/10".
		Registry.totalScore = 10;
		Registry.score = 3;
		Registry.score2 = 1;
		Host.Step ();
		Assert.Equal ("[FFFFFF]3[-]/10", hud.scoreLabel.GetComponent<UILabel> ().text);
		Assert.Equal ("1", hud.timeLabel.GetComponent<UILabel> ().text);
		Assert.True (hud.leftB.activeSelf && hud.fireB.activeSelf && hud.pauseB.activeSelf);
		// Running one second past MIESTAS_TIME, in half-second frames, earns the time bonus.
		Host.Run (Registry.MIESTAS_TIME + 1, 0.5f);
		Assert.True (Registry.timeBonus);

		// Pause raises the popup and hides the movement and pause buttons. Continue closes the
		// popup and shows them again.
		PressBegin ("Pause");
		Assert.True (Registry.pausePopup);
		Assert.False (hud.leftB.activeSelf || hud.pauseB.activeSelf);
		PressBegin ("Continue");
		Assert.True (hud.leftB.activeSelf && !Registry.pausePopup);
		// Escape toggles the same pause. The first press hides the buttons, and the second shows
		// them again, with two frames stepped after each press.
		Host.Press (KeyCode.Escape);
		Host.Step (2);
		Assert.False (hud.leftB.activeSelf);
		Host.Press (KeyCode.Escape);
		Host.Step (2);
		Assert.True (hud.leftB.activeSelf);

		// ChangeCamera is given the HUD object. On the next frame, its controlsEnabled flag
		// decides whether the HUD's buttons show.
		GameObject cut = Inactive ("Cameras");
		ChangeCamera cams = cut.AddComponent<ChangeCamera> ();
		cams.controls = hud.gameObject;
		cut.SetActive (true);
		cams.controlsEnabled = false;         // the cut-scene animation turns the controls off
		Host.Step ();
		Assert.False (hud.leftB.activeSelf || hud.pauseB.activeSelf);
		cams.controlsEnabled = true;
		Host.Step ();
		Assert.True (hud.leftB.activeSelf);

		hud.ShowLoadingLabel (true);          // as a level's LoadMenu does
		Assert.True (hud.loadingLabel.activeSelf);
		// Menu marks the level as finished and loads the "menu" scene.
		PressBegin ("Menu");
		Assert.True (Registry.levelFinished);
		Assert.Equal ("menu", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SettingsPanelTogglesAudioAndControlsAndItsBackSavesAndAppliesTheChosenQuality ()
	{
		UIControls hud = Level ("level08");
		hud.showSettings = true;              // the scene opens with the panel
		// Starting at high quality makes the later switch to medium visible.
		Registry.currentQuality = Registry.HIGH_QUALITY;
		hud.gameObject.SetActive (true);
		Host.Step ();
		Assert.True (hud.settingsPanel.activeSelf);
		// Audio mutes the game: the audio flag drops, the off marker shows and the listener volume
		// is 0.
		PressBegin ("Audio");
		Assert.True (!Registry.audioOn && hud.audioOff.activeSelf && AudioListener.volume == 0);
		// Controls hides the on-screen controls, leftB included, and shows its off marker.
		PressBegin ("Controls");
		Assert.True (!Registry.showControls && hud.controlsOff.activeSelf && !hud.leftB.activeSelf);
		// MediumQ moves the quality marker to x -62. The quality level itself is asserted only
		// after Back.
		PressBegin ("MediumQ");
		Assert.Equal (-62f, hud.qualityOn.transform.localPosition.x);
		// Back closes the panel. The asserts show that it applies medium quality and saves both
		// the quality and the muted audio to PlayerPrefs.
		PressBegin ("Back");
		Assert.False (hud.settingsPanel.activeSelf);
		Assert.Equal (Registry.MEDIUM_QUALITY, QualitySettings.GetQualityLevel ());
		Assert.Equal (Registry.MEDIUM_QUALITY, PlayerPrefs.GetInt ("currentQuality"));
		Assert.Equal (0, PlayerPrefs.GetInt ("audioOn"));
		Assert.Empty (Host.Errors);
	}

	// The finished level's pieces: the scene object, the trigger "finish" and the finish popup with its widgets.
	static FinishTrigger FinishLine (string scene)
	{
		// Builds the full level HUD first. The HUD is activated only at the end, together with the
		// finish popup.
		UIControls hud = Level (scene);
		// The object tagged "Scene" carries the base scene, the connection check and an
		// AudioSource. It becomes Registry.scene after PSDKSetup.init.
		GameObject sceneGo = new GameObject ("Scene");
		sceneGo.tag = "Scene";
		sceneGo.AddComponent<AudioSource> ();
		sceneGo.AddComponent<BaseScene> ();
		sceneGo.AddComponent<CheckInternet> ();
		PSDKSetup.init ();
		Registry.scene = sceneGo;
		// The finish is a box trigger. The tests fire it by sending OnTriggerEnter to it, not by
		// moving the player.
		GameObject finish = new GameObject ("finish");
		finish.AddComponent<BoxCollider> ().isTrigger = true;
		FinishTrigger trigger = finish.AddComponent<FinishTrigger> ();
		GameObject ui = Inactive ("FinishUI");
		FinishUI popup = ui.AddComponent<FinishUI> ();
		// The panel holds the named children that the finish flow looks up: the coin label, the
		// three stars, the double-prize button and its collected marker.
		popup.finishPanel = Part ("Finish (C)", ui.transform, typeof (UIAnchor));
		popup.blackBg = Part ("blackBg", ui.transform, typeof (UIPanel));
		Transform panel = popup.finishPanel.transform;
		Part ("CoinsEarned", panel);
		Part ("coins-lbl", panel, typeof (UILabel));
		foreach (string star in new [] { "flag-star", "diamond-star", "collectibles-star" })
			Part (star, panel);
		// DoublePrizeB is a VC button under the panel, so Click finds it by name and does not make
		// a new one.
		Part ("DoublePrizeB", panel, typeof (VCButtonBase));
		Part ("DoublePrizeCollected", panel);
		foreach (string b in new [] { "NextB", "ReplayB", "MapB" })
			Button (b);
		hud.gameObject.SetActive (true);
		ui.SetActive (true);
		// Five frames pass before the trigger is fired.
		Host.Step (5);
		return trigger;
	}

	[Fact]
	public void PlayerAtTheFinishGetsStarsCoinsTheVideoBonusAndNextReplayOrMap ()
	{
		// The map flag and a 20 % video bonus for level 8 are set before the level is built, so
		// the finish can read them.
		Settings.mapStarted = true;
		Settings.gameData ["videoBonusPercentageForLevel_8"] = "20";
		FinishTrigger trigger = FinishLine ("level08");
		UIControls hud = GameObject.FindWithTag ("Controls").GetComponent<UIControls> ();
		Registry.totalScore = 2;
		Registry.score = 2;                   // every strawberry
		Registry.score2 = 1;                  // and the gem
		// The Registry's player is passed as the collider that enters the trigger. Two frames
		// later the level is finished and the controls are hidden.
		trigger.SendMessage ("OnTriggerEnter", Registry.player.GetComponent<Collider> ());
		Host.Step (2);
		Assert.True (Registry.levelFinished && !hud.leftB.activeSelf);
		// Five seconds let the popup slide in, which leaves its anchor offset at zero.
		Host.Run (5f);
		GameObject panel = GameObject.Find ("Finish (C)");
		Assert.Equal (Vector2.zero, panel.GetComponent<UIAnchor> ().relativeOffset);
		foreach (string star in new [] { "flag-star", "diamond-star", "collectibles-star" })
			Assert.True (GameObject.Find (star) != null, star);
		// All three stars are earned, so the coin total is three times LEVEL_STAR_COINS plus the
		// two strawberries. The label shows this total as "+17".
		Assert.Equal (3 * Settings.LEVEL_STAR_COINS + 2, CoinManager.GetInstance ().GetTotalCoins ());
		Assert.Equal ("+17", GameObject.Find ("coins-lbl").GetComponent<UILabel> ().text);
		// Stars are stored per level: level 8 has three and level 9 has none yet.
		Assert.Equal (3, LevelManager.GetInstance ().GetStars (8));
		Assert.Equal (0, LevelManager.GetInstance ().GetStars (9));

		// 20 % of the 17 coins is 3.4, and the total rises by 3 to 20.
		Click ("DoublePrizeB");                 // the rewarded video plays and pays 20 %
		Host.Run (3f);
		Assert.Equal (20, CoinManager.GetInstance ().GetTotalCoins ());
		Assert.True (GameObject.Find ("DoublePrizeCollected") != null);
		Assert.Equal ("+20", GameObject.Find ("coins-lbl").GetComponent<UILabel> ().text);

		// Next records 9 as the next level and loads the map scene, menu02.
		Click ("NextB");
		Assert.Equal (9, Settings.nextLevelNr);
		Assert.Equal ("menu02", Application.loadedLevelName);

		// The level list is replaced for this part and restored in finally, even if an assertion
		// fails.
		Host.Levels = new [] { "menu02", "level30" };    // the last level: a rating prompt; Replay, or Map
		try {
			foreach (string button in new [] { "ReplayB", "MapB" }) {
				// Each pass rebuilds the level30 finish line and fires it through its Execute
				// command. It then runs five seconds before the button is clicked.
				FinishLine ("level30").ExecuteCommand ("Execute");   // as the boss's end does
				Host.Run (5f);
				Click (button);
				Assert.Equal (button == "ReplayB" ? "level30" : "menu02", Application.loadedLevelName);
			}
		} finally {
			Host.Levels = null;
		}
		// Both passes finished level30, so the rating prompt was shown twice.
		Assert.Equal (2, UniRate.Instance.promptsShown);
		// After the last pass, which clicked Map, the exit flag is set and the next level number
		// is back to 1.
		Assert.True (Settings.exitButtonPressed && Settings.nextLevelNr == 1);
		Assert.Empty (Host.Errors);
	}
}
