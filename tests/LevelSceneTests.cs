// The level scenes (city, guarded, cave, Hrotorg) with their fades and way back to the map, the level
// set-up by Registry, the sound players and the return reminders.
using System;
using System.Collections.Generic;
using ns.elanmanager;
using UnityEngine;
using Xunit;

public class LevelSceneTests : HostTest
{
	// A level as its scene holds it: the main camera, the player, the coin prefab, the Registry and the
	// scene controller (tagged "Scene", with its music), loaded after setUp has set the controller's fields.
	static T Level<T> (Action<T> setUp = null) where T : BaseScene
	{
		// The returned Registry is switched on only after the controller's object. One Host.Step
		// then lets both run their first frame together.
		Registry registry = LevelCore ();
		GameObject scene = Inactive ("Scene");
		scene.tag = "Scene";
		// The music source starts at 0.8. The map tests expect the same starting volume to come
		// back once music is enabled.
		scene.AddComponent<AudioSource> ().volume = 0.8f;
		T controller = scene.AddComponent<T> ();
		// setUp runs while the controller's object is still inactive, so references such as
		// frontBg, bebras or intro are in place before the controller is activated and first reads
		// them.
		if (setUp != null)
			setUp (controller);
		scene.SetActive (true);
		registry.gameObject.SetActive (true);
		// One step gives the newly active objects their first frame before the caller starts
		// timing fades.
		Host.Step ();
		return controller;
	}

	// What the level's finish panel, pause menu and cut-scenes do to leave: ChangeCamera's animated loadMenu.
	static void AskForTheMap ()
	{
		// Setting loadMenu on a fresh ChangeCamera is the single leave trigger these tests use.
		// BackToTheMap and the city test then only advance time and watch the fade and the loaded
		// level.
		new GameObject ("Cameras").AddComponent<ChangeCamera> ().loadMenu = true;
	}

	[Fact]
	public void CityFadesInAndGoesBackToTheMapThroughAnInterstitial ()
	{
		GameObject frontBg = new GameObject ("frontBg");
		// frontBg is expected to be hidden once the 3 s opening fade has run, with the fade alpha
		// back at 0.
		Level<MiestasScene> (s => s.frontBg = frontBg);
		Host.Run (3f);
		Assert.False (frontBg.activeSelf);
		Assert.Equal (0f, ScreenFade.CurrentAlpha);

		AskForTheMap ();
		// Timing trace: 2 s after the request the interstitial has been shown, and menu02 is
		// loaded only after 1.2 s more (3.2 s in all), so the ad comes before the level change.
		Host.Run (2f);
		Assert.Equal (new [] { "interstitial" }, PSDKAdMob.Shown);
		Assert.Equal ("", Application.loadedLevelName);
		Host.Run (1.2f);
		Assert.Equal ("menu02", Application.loadedLevelName);
		Assert.False (Settings.continueLevelLoading);   // else the map's next ad would start a level
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SwampGuardianCatchFadesOutAndResetsTheKeyTheGuardianAndThePlayer ()
	{
		GameObject key = new GameObject ("KeyPart");
		key.AddComponent<SphereCollider> ().isTrigger = true;
		key.AddComponent<InventoryItem> ();
		key.AddComponent<BebrasWakeUp> ();
		// The key sits at x 170, where the player is placed later, so the trigger message below
		// reaches it. The guardian starts 20 units behind, at x 150.
		key.transform.position = new Vector3 (170, 10, 0);
		GameObject floor = new GameObject ("PelkeFloor");
		floor.AddComponent<Action_PelkeFloor> ().keyPart = key;
		GameObject trap = new GameObject ("Trap");
		trap.tag = "Trap";
		trap.AddComponent<BoxCollider> ().isTrigger = true;
		GameObject beaver = Inactive ("Bebras");
		beaver.AddComponent<Rigidbody> ();
		beaver.AddComponent<BoxCollider> ();
		Bebras guardian = beaver.AddComponent<Bebras> ();
		beaver.transform.position = new Vector3 (150, 10, 0);
		Level<PelkeScene> (s => { s.bebras = beaver; s.keyPart = key; });
		// The guardian object is switched on only after Level returns, once the controller already
		// holds it and the key.
		beaver.SetActive (true);
		Host.Run (3f);                          // the opening fade
		GameObject player = Registry.player;
		player.transform.position = new Vector3 (170, 10, 0);
		key.SendMessage ("OnTriggerEnter", player.collider);
		Assert.Equal (Bebras.State.Rest, guardian.currentState);    // asleep until the floor breaks
		// Executing the floor's Execute command is what wakes the guardian: before it, the state
		// stays Rest even with the key picked up.
		floor.GetComponent<CallaNixObject> ().ExecuteCommand ("Execute");
		Host.Run (3f);
		Assert.Equal (Bebras.State.Walk, guardian.currentState);
		Assert.True (beaver.rigidbody.velocity.x > 2f, "chases the player: " + beaver.rigidbody.velocity);
		// Hitting a Trap makes the guardian Dizzy, and the 3.5 s run checks that it is walking
		// again within that time.
		beaver.SendMessage ("OnTriggerEnter", trap.collider);
		Assert.Equal (Bebras.State.Dizzy, guardian.currentState);
		Host.Run (3.5f);
		Assert.Equal (Bebras.State.Walk, guardian.currentState);
		// Moving it to x 168, 2 units from the player at 170, sets up the catch that the collision
		// message reports.
		beaver.transform.position = new Vector3 (168, 10, 0);

		// A catch is expected to do three things at once: stun the player, make physics ignore
		// player–guardian contact, and hide the key.
		beaver.SendMessage ("OnCollisionEnter", new Collision (player));
		Assert.True (player.GetComponent<BotCtrl> ().isDizzy);
		Assert.True (Physics.GetIgnoreCollision (player.collider, beaver.collider));
		Assert.False (key.activeSelf);
		// Timeline after the catch: nearly black by 4 s, reset done by 5.5 s while the screen is
		// still dark, then back to alpha 0 within 2 s more.
		Host.Run (4f);
		Assert.True (ScreenFade.CurrentAlpha > 0.9f);
		Host.Run (1.5f);                        // faded out: reset
		Assert.True (key.activeSelf);
		Assert.Null (key.transform.parent);
		Assert.Equal (new Vector3 (170, 7, 0), key.transform.position);   // caught: 3 lower
		Assert.False (player.GetComponent<Inventory> ().ItemExists (key));
		Assert.Equal (Bebras.State.Rest, guardian.currentState);
		Assert.Equal (new Vector3 (150, 10, 0), beaver.transform.position);
		Assert.Equal (181.3874f, player.transform.position.x, 3);
		Assert.False (player.GetComponent<BotCtrl> ().isDizzy);
		Assert.False (Physics.GetIgnoreCollision (player.collider, beaver.collider));
		Host.Run (2f);
		Assert.Equal (0f, ScreenFade.CurrentAlpha);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void CaveLevelFadesInAndOutBackToTheMap ()
	{
		// The cave needs no extra references, so Level's defaults and the shared BackToTheMap
		// checks cover it.
		BackToTheMap (Level<OlaScene> ().gameObject);
	}

	[Fact]
	public void HrotorgLevelShowsItsClosingSceneThenFadesBackToTheMap ()
	{
		GameObject closing = new GameObject ("intro");
		closing.SetActive (false);
		GameObject ui = Inactive ("FinishUI");
		FinishUI finish = ui.AddComponent<FinishUI> ();
		finish.finishPanel = new GameObject ("Finish (C)");
		finish.finishPanel.AddComponent<UIAnchor> ();
		new GameObject ("flag-star").transform.parent = finish.finishPanel.transform;
		ui.SetActive (true);
		// introLength is 5 s: the closing scene gets 2 s here and BackToTheMap's first 3 s, 5 s in
		// all, before the fade is expected at 0 and the map is asked for.
		HrotorgScene scene = Level<HrotorgScene> (s => { s.intro = closing; s.introLength = 5f; });
		new GameObject ("finish").AddComponent<FinishTrigger> ().Execute ();   // the boss is beaten
		Host.Run (1f);
		Click ("MapB");                         // the finish panel's Map
		// The Map button is expected to show the closing scene first rather than load at once. The
		// screen stays clear (alpha under 0.1) while it plays.
		Assert.True (closing.activeSelf);
		Host.Run (2f);
		Assert.True (ScreenFade.CurrentAlpha < 0.1f);
		BackToTheMap (scene.gameObject);
	}

	// The chosen character plays; one the level doesn't hold (4 to choose from, 3 slots) falls back to player 0.
	[Theory]
	[InlineData (1, 1)]
	[InlineData (3, 0)]
	public void RegistrySetsUpTheActivePlayerTheCameraTheCoinsAndTheCheckpoints (int chosen, int plays)
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		CameraController follow = cam.AddComponent<CameraController> ();
		GameObject scene = Inactive ("Scene");
		scene.tag = "Scene";
		scene.AddComponent<PlayerPosInMiskas> ();
		scene.AddComponent<SceneInput> ();
		// Two rows each hold one coin guide. Row1's is at (0, 1, 0) with axis 0 and positive
		// direction; row2's is at (5, 1, 0) with axis 1 and negative direction. Each guide is
		// expected to become a coin child of its row.
		GameObject[] rows = { new GameObject ("row1"), new GameObject ("row2") };
		for (int i = 0; i < 2; i++) {
			GameObject guide = new GameObject ("guide");
			guide.transform.parent = rows [i].transform;
			guide.tag = "coin_guide";
			guide.transform.position = new Vector3 (5 * i, 1, 0);
			CoinGuide guideData = guide.AddComponent<CoinGuide> ();
			guideData.axis = (CoinGuide.axisEnum) i;
			guideData.positiveDirection = i == 0;
		}
		GameObject coin = new GameObject ("Coin");    // the prefab
		coin.AddComponent<Coin> ();
		// The prefab is parked at y -100, so a coin found at row2's guide position (5, 1, 0) must
		// have been placed there rather than left at the prefab's spot.
		coin.transform.position = new Vector3 (0, -100, 0);
		Registry registry = Inactive ("Registry").AddComponent<Registry> ();
		for (int i = 0; i < 2; i++) {
			// Only slots 0 and 1 are filled. With chosen 1, slot 1 plays; with chosen 3, slot 0
			// plays. The other slot is deactivated in both cases, and the camera and SceneInput
			// follow the player that plays.
			registry.players [i] = Inactive ("Player" + i);
			registry.players [i].AddComponent<BotCtrl> ().moveAxis = "X";
		}
		registry.coinPrefab = coin;
		Registry.active_player_id = chosen;
		scene.SetActive (true);
		registry.gameObject.SetActive (true);
		Host.Step ();

		Assert.Same (registry.players [plays], Registry.player);
		Assert.True (Registry.player.activeSelf);
		Assert.False (registry.players [1 - plays].activeSelf);
		Assert.Same (Registry.player, follow.target);
		Assert.Same (Registry.player, scene.GetComponent<SceneInput> ().player);
		Assert.Equal (plays, Registry.player.GetComponent<BotCtrl> ().id);

		// Two guides give a total of 2. Afterwards no object may still carry the coin_guide tag.
		Assert.Equal (2, Registry.totalScore);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("coin_guide"));
		Coin first = rows [0].transform.GetChild (0).GetComponent<Coin> ();
		Coin second = rows [1].transform.GetChild (0).GetComponent<Coin> ();
		// Guide axis value 1 is expected to come out as Z on the coin, and guide axis 0 as X. The
		// direction flags pass through unchanged.
		Assert.Equal (new [] { Coin.axisEnum.X, Coin.axisEnum.Z }, new [] { first.activeAxis, second.activeAxis });
		Assert.Equal (new [] { true, false }, new [] { first.positiveDirection, second.positiveDirection });
		Assert.Equal (new Vector3 (5, 1, 0), second.transform.position);

		Assert.Same (scene, Registry.scene);
		// Registry.playerData must hold as many entries as the scene's PlayerPositions returns,
		// and entry 1 carries a fixed position.
		Assert.Equal (scene.GetComponent<PlayerPositions> ().GetData ().Count, Registry.playerData.Count);
		Assert.Equal (new Vector3 (39.37212f, 16.6035f, -51.31569f), (Vector3) Registry.playerData [1] ["position"]);
		Assert.Empty (Host.Errors);
	}

	// The first player only tagged in the level, the second in its slot, and no Scene object: the second plays
	// where the first stands, and a switch back to the first still goes through.
	[Fact]
	public void RegistryTakesTheTaggedFirstPlayerAndSwitchesPlayersWithoutAScene ()
	{
		GameObject first = new GameObject ("Player0");
		first.tag = "Player";
		first.AddComponent<BotCtrl> ().moveAxis = "X";
		first.transform.position = new Vector3 (3, 0, 0);
		Registry registry = LevelCore ();
		// LevelCore's player is moved from slot 0 to slot 1 and slot 0 is emptied. The Registry
		// therefore has to fill slot 0 with the object tagged Player, as the first assert checks.
		registry.players [1] = registry.players [0];
		registry.players [0] = null;
		Registry.active_player_id = 1;
		registry.gameObject.SetActive (true);
		Host.Step ();
		Assert.Same (first, registry.players [0]);
		Assert.Same (registry.players [1], Registry.player);
		// The player from slot 1 starts where the tagged first player stands, (3, 0, 0).
		Assert.Equal (new Vector3 (3, 0, 0), Registry.player.transform.position);

		// ChangePlayer(0) is expected to work with no Scene object present: it switches
		// Registry.player and deactivates slot 1.
		registry.ChangePlayer (0);
		Assert.Same (first, Registry.player);
		Assert.False (registry.players [1].activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SoundsPlayTheirClipsAndTheMinigameVoicesWaitForEachOther ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		// Registry.player is set by hand because MinigameSounds is added to it and no Registry
		// runs in this test.
		Registry.player = new GameObject ("Player");
		Sounds sounds = new GameObject ("Sounds").AddComponent<Sounds> ();
		AudioClip[] clips = { new AudioClip ("clip0", 1), new AudioClip ("clip1", 1) };
		sounds.buttonPressed = clips [0];
		sounds.monkeyDizzy = clips [1];
		sounds.PlayButtonPressedAudio ();        // at the camera
		sounds.PlayMonkeyDizzyAudio (cam);       // at the given object
		// PlayedAtPoint records clips in play order, so this checks that both calls played, the
		// button clip first.
		Assert.Equal (clips, AudioSource.PlayedAtPoint);

		AudioSource.PlayedAtPoint.Clear ();
		MinigameSounds voices = Registry.player.AddComponent<MinigameSounds> ();
		voices.laughSound = clips [0];
		voices.voiceovers = new [] { clips [1], clips [1], clips [1] };
		voices.PlayLaughSound ();
		voices.PlayLaughSound ();
		voices.PlayVoiceover ();
		// Trace: the laugh at 0 s holds for 2 s, so only it appears at 1 s. At 2.1 s a voiceover
		// plays and holds for 1.5 s, so the laugh at 2.4 s adds nothing.
		Host.Run (1f);
		Assert.Equal (new [] { clips [0] }, AudioSource.PlayedAtPoint);   // the laugh's 2 s hold the rest back
		Host.Run (1.1f);
		voices.PlayVoiceover ();
		Host.Run (0.3f);
		voices.PlayLaughSound ();              // held back by the voiceover's 1.5 s
		Assert.Equal (new [] { clips [0], clips [1] }, AudioSource.PlayedAtPoint);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void RemindersScheduleTheReturnNotificationsAndCancelTheLastOnes ()
	{
		new GameObject ("Reminders").AddComponent<Reminders> ();
		// Reminders schedules on start, so one Host.Step is enough to see all 13 notifications: 3
		// fixed ones plus 10 Fridays.
		Host.Step ();
		Assert.Equal (13, ELANManager.Scheduled.Count);
		// 86400 s is one day and 172800 s two days. Entry 2 must land four days from today at 17
		// o'clock.
		Assert.Equal (86400, ELANManager.Scheduled [0].delaySeconds);
		Assert.Equal (172800, ELANManager.Scheduled [1].delaySeconds);
		DateTime fourDays = DateTime.Now.AddSeconds (ELANManager.Scheduled [2].delaySeconds);
		Assert.Equal (DateTime.Today.AddDays (4), fourDays.Date);
		Assert.Equal (17, fourDays.Hour);
		DateTime last = DateTime.MinValue;
		for (int i = 3; i < 13; i++) {       // ten Fridays, a week apart
			DateTime friday = DateTime.Now.AddSeconds (ELANManager.Scheduled [i].delaySeconds + 1);
			Assert.Equal (DayOfWeek.Friday, friday.DayOfWeek);
			Assert.Equal (17, friday.Hour);
			if (i > 3)
				Assert.Equal (7, (friday.Date - last.Date).Days);
			last = friday;
		}
		// The first Friday's id is expected in PlayerPrefs under notify-f0. The second Reminders
		// below is expected to cancel only ids from this first batch.
		Assert.Equal (ELANManager.Scheduled [3].id, PlayerPrefs.GetInt ("notify-f0"));

		int[] earlier = ELANManager.Scheduled.ConvertAll (n => n.id).ToArray ();
		new GameObject ("Reminders").AddComponent<Reminders> ();   // the next session
		Host.Step ();
		// Every cancelled id must come from the first batch, and none of the new 13 may reuse an
		// earlier id.
		Assert.Subset (new HashSet<int> (ELANManager.Cancelled), new HashSet<int> (earlier));
		Assert.Equal (13, ELANManager.Scheduled.Count);
		Assert.DoesNotContain (ELANManager.Scheduled, n => Array.IndexOf (earlier, n.id) >= 0);
	}

	static void BackToTheMap (GameObject scene)
	{
		// Three seconds cover the opening fade, so alpha must be back at 0 before the leave is
		// requested.
		Host.Run (3f);
		Assert.Equal (0f, ScreenFade.CurrentAlpha);
		AskForTheMap ();
		Host.Run (1f);
		// Trace: the screen is almost black 1 s after the request, and menu02 is loaded only by
		// 1.3 s.
		Assert.True (ScreenFade.CurrentAlpha > 0.9f);
		Assert.Equal ("", Application.loadedLevelName);
		Host.Run (0.3f);
		Assert.Equal ("menu02", Application.loadedLevelName);
		// A destroyed UnityEngine.Object converts to false, so this checks that loading the map
		// removed the level's scene controller.
		Assert.False (scene);
		Assert.Empty (Host.Errors);
	}
}
