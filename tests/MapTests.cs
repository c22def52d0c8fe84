// The intro hands off to the map; the map controller, the world map, its drag, the save and Back.
using UnityEngine;
using Xunit;

public class MapTests : HostTest
{
	// The map scene: its controller, and the world map with level buttons lvl01.. (stars, lock, label, basket) on "MapBG".
	static GameMap Map (int levels, params string[] scenes)
	{
		// The controller is created inactive with its music source at 0.8 and the scene names set,
		// so MenuScene has them when it is activated.
		GameObject control = Inactive ("Scene Control (menu)");
		control.AddComponent<AudioSource> ().volume = 0.8f;
		control.AddComponent<MenuScene> ().scenes = scenes;
		GameObject bg = new GameObject ("MapBG");
		GameObject[] buttons = new GameObject [levels];
		for (int i = 0; i < levels; i++) {
			// Button i is named lvl0(i+1) and placed at (100(i+1), 50(i+1)). lvl03 sits at (300,
			// 150), which is why travelling to it leaves MapBG at (-300, -150).
			buttons [i] = new GameObject ("lvl0" + (i + 1));
			buttons [i].transform.parent = bg.transform;
			buttons [i].transform.localPosition = new Vector3 (100 * (i + 1), 50 * (i + 1), 0);
			buttons [i].AddComponent<VCButtonBase> ();
			// Each button gets child sprites star_1, lock and up plus a btn-lbl label. The tests
			// look them up by path, such as lvl03/lock.
			foreach (string part in new [] { "star_1", "lock", "up" })
				new GameObject (part).AddComponent<UISprite> ().transform.parent = buttons [i].transform;
			new GameObject ("btn-lbl").AddComponent<UILabel> ().transform.parent = buttons [i].transform;
		}
		GameObject go = Inactive ("Map");
		GameMap map = go.AddComponent<GameMap> ();
		map.mapContainer = new GameObject ("Container");
		map.player = new GameObject ("Player holder");
		map.mapBG = bg;
		map.startObj = new GameObject ("start");
		map.startObj.AddComponent<UIPanel> ();
		map.levelButtons = buttons;
		go.AddComponent<MapDrag> ();
		// The controller is activated before the map. Callers still step or run the host before
		// checking anything.
		control.SetActive (true);
		go.SetActive (true);
		return map;
	}

	static UISprite Sprite (string path)
	{
		// GameObject.Find with a slash path searches the hierarchy, so lvl02/up means the up child
		// of lvl02.
		return GameObject.Find (path).GetComponent<UISprite> ();
	}

	[Fact]
	public void IntroFadesThenLoadsTheMapWithTheSaveToLoad ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraController> ();
		GameObject player = new GameObject ("player");
		player.AddComponent<BotCtrl> ();
		GameObject settings = Inactive ("Settings");
		Registry registry = settings.AddComponent<Registry> ();
		registry.players = new [] { player, null, null };
		registry.coinPrefab = new GameObject ("coin");
		settings.SetActive (true);
		GameObject scene = Inactive ("Scene Control");
		scene.tag = "Scene";
		scene.AddComponent<IntroScene> ().startDelay = 0.5f;
		scene.SetActive (true);
		ChangeCamera cameras = new GameObject ("Cameras").AddComponent<ChangeCamera> ();
		BallIntro ball = new GameObject ("ball").AddComponent<BallIntro> ();

		Host.Run (3.5f);
		ball.SendMessage ("OnTriggerEnter", player.collider);
		Assert.True (player.GetComponent<Animator> ().GetBool ("throw"));
		Assert.Equal ("", Application.loadedLevelName);
		// During the intro, sceneIndex stays at INTRO_INDEX. After menu02 loads it is -1, the
		// value the progress test uses to make the map read the save.
		Assert.Equal (Registry.INTRO_INDEX, Registry.sceneIndex);

		cameras.loadMenu02 = true;    // the intro animation's last key
		Host.Run (1.5f);
		Assert.Equal ("menu02", Application.loadedLevelName);
		Assert.Equal (-1, Registry.sceneIndex);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MapControllerLoadsTheSaveFollowsTheMusicAndFadesIntoTheLevel ()
	{
		// Both keys are read from PlayerPrefs on start: the stars land in Registry.levelStars[2],
		// and audio 0 mutes the music.
		PlayerPrefs.SetInt ("levelStars_2", 3);
		PlayerPrefs.SetInt ("audio", 0);
		GameObject control = Inactive ("Scene Control (menu)");
		control.AddComponent<AudioSource> ().volume = 0.8f;
		MenuScene menu = control.AddComponent<MenuScene> ();
		menu.scenes = new [] { "level01", "level02" };
		control.SetActive (true);
		Host.Step ();
		Assert.Equal (3, Registry.levelStars [2]);
		Assert.Equal (Registry.MIESTAS_INDEX, Registry.sceneIndex);
		Assert.Equal (0f, control.audio.volume);
		// Turning Settings.musicEnabled on is picked up on the next frame, restoring the starting
		// 0.8.
		Settings.musicEnabled = true;
		Host.Step ();
		Assert.Equal (0.8f, control.audio.volume);

		Host.Run (2f);    // the opening fades
		// currentLevel 2 picks scenes[1], level02, so level numbers count from 1 against the
		// scenes array. The load comes between 1.2 and 1.8 s after the request.
		Registry.currentLevel = 2;
		menu.SetAction ("level");
		Host.Run (1.2f);
		Assert.Equal ("", Application.loadedLevelName);
		Host.Run (0.6f);
		Assert.Equal ("level02", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void WorldMapShowsProgressAndATapTravelsToTheLevel ()
	{
		LevelManager levels = LevelManager.GetInstance ();
		// Level 1 gets 2 stars and level 2 gets 1. The asserts expect level 1's first star shown,
		// level 2's basket full, level 3's basket empty and locked, and level 4 showing the plain
		// basket.
		levels.SetStars (1, 2);
		levels.SetStars (2, 1);
		int unlockAsked = 0, storeAsked = -1;
		// Each static event captures the level its request names. storeAsked starts at -1 so that
		// CartB's later 0 cannot pass by default.
		GameMap.OnUnlockLevel += level => unlockAsked = level;
		GameMap.OnShowStore += level => storeAsked = level;
		GameMap map = Map (4, "level01", "level02", "level03", "level04");
		Host.Run (1.5f);
		Assert.Equal (1f, Sprite ("lvl01/star_1").alpha);
		Assert.Equal ("basket-full", Sprite ("lvl02/up").spriteName);
		Assert.Equal ("basket-empty", Sprite ("lvl03/up").spriteName);
		Assert.Equal (1f, Sprite ("lvl03/lock").alpha);
		Assert.Equal ("basket", Sprite ("lvl04/up").spriteName);

		// A tap on lvl04 asks for the store with 4. A tap on lvl03 moves the map to that button
		// within 1.2 s and asks to unlock level 3.
		Click ("lvl04");
		Assert.Equal (4, storeAsked);
		Click ("lvl03");
		Host.Run (1.2f);
		Assert.Equal (new Vector3 (-300, -150, 0), map.mapBG.transform.localPosition);
		Assert.Equal (3, unlockAsked);
		Settings.popupActive = false;    // the unlock popup closes
		Click ("CartB");
		Assert.Equal (0, storeAsked);
		Click ("ParentsB");
		Assert.True (Settings.forParentsActive);
		Settings.forParentsActive = false;

		// Level 2 is playable: a tap shows exactly one interstitial and loads level02 within 4 s.
		Click ("lvl02");
		Host.Run (4f);
		Assert.Equal ("interstitial", Assert.Single (PSDKAdMob.Shown));
		Assert.Equal ("level02", Application.loadedLevelName);

		// With level 3 unlocked and nextLevelNr set, a freshly built map is expected to open
		// level03 on its own within 6 s, without a tap.
		levels.Unlock (3, 1);
		Settings.nextLevelNr = 3;    // FinishUI's Next
		Map (4, "level01", "level02", "level03", "level04");
		Host.Run (6f);
		Assert.Equal ("level03", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MapFollowsAFingerAndFlicksOnAQuickRelease ()
	{
		GameMap map = Map (2, "level01", "level02");
		Host.Run (1.5f);
		Transform bg = map.mapBG.transform;
		VCButtonBase choose = new GameObject ("Choose").AddComponent<VCButtonBase> ();
		choose.Press ();                     // pressed, then the finger slides off before it lifts
		Host.Step ();
		choose.Release (false);
		Host.Run (0.5f);
		// A press on Choose that slides off before release must still leave map dragging allowed.
		Assert.True (Settings.allowDragMap);
		float start = bg.localPosition.y;
		// The finger goes to y 300, 350 and 400 and lifts at 400, since Mathf.Min caps the step at
		// 2: a 100 px drag over four frames.
		TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended };
		for (int i = 0; i < phases.Length; i++) {
			Host.SetTouches (new Touch { position = new Vector2 (500, 300 + 50 * Mathf.Min (i, 2)), phase = phases [i] });
			Host.Step ();
		}
		Host.SetTouches ();
		// The distance is taken at release, before the flick's glide. The second assert then
		// requires the glide to add more than 100 on top.
		float released = bg.localPosition.y - start;
		Host.Run (1.5f);
		Assert.InRange (released, 50f, 100 * 1.5f / map.scaleFactor);    // follows the finger, 1.5x on screen
		Assert.True (bg.localPosition.y - start > released + 100, "flicked on: " + (bg.localPosition.y - start));

		Vector3 before = bg.localPosition;    // a quick tap after the drag leaves the map where it is
		Host.SetTouches (new Touch { position = new Vector2 (500, 300), phase = TouchPhase.Began });
		Host.Step ();
		Host.SetTouches (new Touch { position = new Vector2 (500, 300), phase = TouchPhase.Ended });
		Host.Step ();
		Host.SetTouches ();
		Host.Run (1.5f);
		Assert.Equal (before, bg.localPosition);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ProgressIsSavedAndLoadedTheDebugResetClearsItAndDebugButtonsLoadScenes ()
	{
		Registry.sceneIndex = Registry.MISKAS_INDEX;    // back from a level, the map saves the progress
		Registry.levelStars [Registry.MISKAS_INDEX] = 3;
		Registry.levelLocked [Registry.PELKE_INDEX] = 1;
		Map (2, "level01", "level02");
		Host.Step ();
		// The in-memory values are zeroed so that the figures checked below can only come from the
		// save written by the first map.
		Registry.levelStars [Registry.MISKAS_INDEX] = Registry.levelLocked [Registry.PELKE_INDEX] = 0;
		PlayerPrefs.SetString ("nupirkta", "taip");    // a stored flag is no purchase
		Registry.sceneIndex = -1;                       // opened from the intro, the map loads the save
		Application.LoadLevel ("menu02");
		Host.Step ();
		Map (2, "level01", "level02");
		Host.Step ();
		Assert.Equal (3, Registry.levelStars [Registry.MISKAS_INDEX]);
		Assert.Equal (1, Registry.levelLocked [Registry.PELKE_INDEX]);
		Assert.Equal ("ne", Registry.nupirkta);
		// FABRIKAS_INDEX was never set, so its lock must read 0 after loading.
		Assert.Equal (0, Registry.levelLocked [Registry.FABRIKAS_INDEX]);

		Application.LoadLevel ("debug");
		Host.Step ();
		new GameObject ("Debug").AddComponent<MenuGUI2> ();
		// The click at (30, 30) on MenuGUI2 is expected to clear the saved stars and locks,
		// checked in PlayerPrefs itself.
		Host.Click (new Vector2 (30, 30));
		Host.Step ();
		Assert.Equal (0, PlayerPrefs.GetInt ("levelStars_" + Registry.MISKAS_INDEX));
		Assert.Equal (0, PlayerPrefs.GetInt ("levelLocked_" + Registry.PELKE_INDEX));

		GameObject gui = Inactive ("GUI");
		gui.AddComponent<MenuGUI> ().Scene1 = "intro";
		gui.SetActive (true);
		// MenuGUI's click at (30, 15) is expected to load its Scene1, set to intro here.
		Host.Click (new Vector2 (30, 15));
		Host.Step ();
		Assert.Equal ("intro", Application.loadedLevelName);

		// With testMode on, a click at (120, 20) is expected to load level02 and set currentLevel
		// to 2.
		Map (2, "level01", "level02").testMode = true;
		Host.Step ();
		Host.Click (new Vector2 (120, 20));    // "Level 02"
		Host.Step ();
		Assert.Equal ("level02", Application.loadedLevelName);
		Assert.Equal (2, Registry.currentLevel);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void BackClosesTheOpenPopupElseLeavesTheMap ()
	{
		// On Escape, the listener closes an open popup when there is one, and otherwise leaves the
		// map for main_scr.
		new GameObject ("BackButtonListener").AddComponent<BackButtonListener> ();
		Map (2, "level01", "level02");
		GameObject ui = Inactive ("ChooseUI");
		ChooseUI choose = ui.AddComponent<ChooseUI> ();
		choose.unlockPanel = new GameObject ("Unlock (C)");
		choose.unlockPanel.AddComponent<UIAnchor> ();
		ui.SetActive (true);
		Host.Run (1.5f);
		Click ("Choose");
		// The Choose click opens the unlock popup, which sets Settings.popupActive.
		Assert.True (Settings.popupActive);

		Host.Press (KeyCode.Escape);
		Host.Run (2f);
		Assert.False (Settings.popupActive);
		Assert.Equal ("", Application.loadedLevelName);
		Host.Press (KeyCode.Escape);
		Host.Run (2f);
		Assert.Equal ("main_scr", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}
}
