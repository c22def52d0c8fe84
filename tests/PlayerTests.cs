// The player (BotCtrl) and what drives or follows it: lanes, corners, hits, checkpoints, the follow camera,
// cut-scene cameras, teleports, gestures; and the small helpers SimpleDrag, ThumbsGallery, GateManager.
using UnityEngine;
using Xunit;

/// <summary>
/// Most facts build the level through Level() or their own objects, drive it through Host with
/// steps, timed runs, axes, buttons and touches, and end by asserting that Host.Errors stayed
/// empty.
/// </summary>
public class PlayerTests : HostTest
{
	// A level as the scene holds it: the main camera with CameraController, a floor, the player and the Registry.
	static BotCtrl Level ()
	{
		// Activating the Registry last means whatever it does on activation runs with the floor
		// placed and the player already turned.
		Registry registry = LevelCore ();
		// The floor is centred at y -0.5 with a height of 1, so its top face is at y 0, where the
		// player stands.
		Box ("Floor", new Vector3 (0, -0.5f, 0), new Vector3 (100, 1, 100));
		// The first entry of registry.players carries the BotCtrl that every fact using Level()
		// drives.
		BotCtrl bot = registry.players [0].GetComponent<BotCtrl> ();
		bot.transform.eulerAngles = new Vector3 (0, 90, 0);     // facing along its lane, +X
		registry.gameObject.SetActive (true);
		// One step lets the newly active objects run their first frame before a fact begins.
		Host.Step ();
		return bot;
	}

	/// <summary>
	/// Box makes a solid box collider centred on position; the facts use it as a floor, a wall or a
	/// pillar.
	/// </summary>
	static BoxCollider Box (string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = new GameObject (name).AddComponent<BoxCollider> ();
		box.transform.position = position;
		box.size = size;
		return box;
	}

	[Fact]
	public void PlayerWalksAlongTheLaneTurnsAndJumpsFromTheGround ()
	{
		BotCtrl bot = Level ();
		Rigidbody body = bot.rigidbody;
		VCButtonBase right = new GameObject ("Right").AddComponent<VCButtonBase> ();
		VCButtonBase jump = new GameObject ("A").AddComponent<VCButtonBase> ();

		// A held VCButtonBase named "Right" drives the player, and 0.6 s of holding reaches the
		// full speed of 3 while the heading stays at 90.
		right.Press ();
		Host.Run (0.6f);
		Assert.Equal (3f, body.velocity.x, 3);          // the button's hold ramps up to full speed along +X
		Assert.Equal (90f, bot.transform.eulerAngles.y, 1);
		right.Release ();

		// The keyboard axis at -1 reverses the player: velocity -3, fw false and yaw 270, so the
		// player faces the way it moves.
		Host.SetAxis ("Horizontal", -1);
		Host.Run (0.5f);
		Assert.Equal (-3f, body.velocity.x, 3);
		Assert.False (bot.fw);
		Assert.Equal (270f, bot.transform.eulerAngles.y, 1);   // turned round
		Host.SetAxis ("Horizontal", 0);

		// Press and release within one step are enough; two steps let the jump take effect before
		// velocity and inAir are read.
		jump.Press ();
		jump.Release ();
		Host.Step (2);
		Assert.True (body.velocity.y > 10f, "jumped: " + body.velocity);
		Assert.True (bot.inAir);
		Host.Run (0.3f);
		Assert.False (bot.inAir);                        // the ground ray finds the floor again
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlayerSlidesDownAWallAndJumpsOffIt ()
	{
		BotCtrl bot = Level ();
		Rigidbody body = bot.rigidbody;
		Box ("Wall", new Vector3 (0.9f, 5, 0), new Vector3 (1, 10, 10));    // its face 0.4 ahead of the player
		VCButtonBase jump = new GameObject ("A").AddComponent<VCButtonBase> ();
		// The first jump gets the player airborne, and the position and falling velocity are then
		// set by hand, so contact with the wall comes without running a full arc.
		jump.Press ();
		jump.Release ();
		Host.Step (2);
		bot.transform.position = new Vector3 (0, 2, 0);    // the engine's part: up in the air, now falling
		body.velocity = new Vector3 (0, -1, 0);
		Host.Step (2);
		// A drag of 10 on the body is how the slide shows.
		Assert.Equal (10f, body.drag);                       // sliding down the wall

		// A jump during the slide turns the player round (fw false) and sends it up and toward -X,
		// away from the wall at +X.
		jump.Press ();
		jump.Release ();
		Host.Step (3);
		Assert.False (bot.fw);
		Assert.True (body.velocity.y > 15f && body.velocity.x < -3f, "jumped off the wall: " + body.velocity);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlayerSwingsOnARopeLetsGoWithAJumpAndClimbsUpAnEdge ()
	{
		BotCtrl bot = Level ();
		GameObject rope = new GameObject ("Rope");
		rope.transform.position = new Vector3 (0, 3, 0);
		Rope swing = rope.AddComponent<Rope> ();
		// OnTriggerEnter is sent directly with the player's collider, as the physics engine would
		// send it on contact.
		rope.SendMessage ("OnTriggerEnter", bot.collider);
		Assert.True (bot.isHanging);
		// Holding right for 0.5 s swings the rope past 5 degrees while the player stays parented
		// to it.
		Host.SetAxis ("Horizontal", 1);
		Host.Run (0.5f);
		Assert.True (swing.currentAngle > 5f, "pushed: " + swing.currentAngle);
		Assert.Equal (rope.transform, bot.transform.parent);

		// Jump held for one step lets go: the player is unparented, the rope forgets it, and it
		// leaves with an upward velocity above 10.
		Host.ButtonDown ("Jump");
		Host.Step ();
		Host.ButtonUp ("Jump");
		Assert.Null (bot.transform.parent);
		Assert.Null (swing.player);
		Assert.True (bot.rigidbody.velocity.y > 10f);

		// The same Rope component on an object tagged "edge" puts the player on a ledge (isOnEdge)
		// rather than on a swing.
		GameObject edge = new GameObject ("Ledge");
		edge.tag = "edge";
		edge.AddComponent<Rope> ();
		// The Horizontal axis is still 1 from the swing, and that push toward the ledge makes the
		// player climb: isHanging turns false and it rises faster than 7.
		bot.rigidbody.velocity = Vector3.zero;
		Host.Step ();
		edge.SendMessage ("OnTriggerEnter", bot.collider);
		Host.Step ();
		Assert.True (bot.isOnEdge);
		Host.Step ();
		Assert.False (bot.isHanging);                     // pushing toward the ledge climbs up
		Assert.True (bot.rigidbody.velocity.y > 7f);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AxisTriggerTurnsThePlayerOntoTheOtherLane ()
	{
		BotCtrl bot = Level ();
		GameObject corner = new GameObject ("AxisTrig");
		// The corner sits at x 5, and the player at x 4.8 is inside it when the trigger message
		// arrives.
		corner.transform.position = new Vector3 (5, 0, 0);
		corner.AddComponent<BoxCollider> ().isTrigger = true;
		AxisTrigger trigger = corner.AddComponent<AxisTrigger> ();
		bot.transform.position = new Vector3 (4.8f, 0, 0);
		corner.SendMessage ("OnTriggerEnter", bot.collider);
		Assert.Equal ("Z", bot.moveAxis);
		Assert.Same (trigger, Registry.activeAxis);

		// The joystick stays at full right after the turn, and the same input now drives the
		// player along the Z lane.
		new GameObject ("stick").AddComponent<VCAnalogJoystickBase> ().SetAxes (1, 0);
		Host.Step (3);
		Assert.Equal (new Vector3 (5, 0, -0.5f), bot.transform.position);   // pinned to the corner's x
		Assert.Equal (-3f, bot.rigidbody.velocity.z, 3);                     // a right turn from +X is -Z
		Assert.Equal (180f, bot.transform.eulerAngles.y, 1);
		// Two seconds give the follow camera time to swing; yaw 90 keeps it side-on to a lane that
		// runs along Z.
		Host.Run (2);
		Assert.Equal (90f, Camera.main.transform.eulerAngles.y, 0);         // the camera swung round to stay side-on
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HitDizzyAndDisabledControlsStopThePlayer ()
	{
		BotCtrl bot = Level ();
		Rigidbody body = bot.rigidbody;
		// A clip on ouchAudio lets the fact check that the hit sound was played at a point.
		bot.ouchAudio = new AudioClip ("ouch", 1);
		GameObject bear = new GameObject ("Meska");
		// The bear stands at x 1, ahead of the player, so the knockback goes toward -X.
		bear.transform.position = new Vector3 (1, 0, 0);
		// With one strawberry, the hit drops it: dropCoin becomes active and the score falls to 0.
		Registry.score = 1;
		Host.SetAxis ("Horizontal", 1);

		// DizzyOn before Hit keeps x velocity at 0 for 1.2 s with the axis held; only after
		// DizzyOff does the input move the player again at 3.
		bot.ExecuteCommand ("DizzyOn", bear);
		bot.ExecuteCommand ("Hit", bear);
		Host.Step ();
		Assert.True (body.velocity.y > 10f && body.velocity.x < -5f, "knocked back from the bear: " + body.velocity);
		Assert.Contains (bot.ouchAudio, AudioSource.PlayedAtPoint);
		Assert.True (Registry.dropCoin.activeSelf);         // a strawberry is lost
		Assert.Equal (0, Registry.score);
		Host.Run (1.2f);
		Assert.Equal (0f, body.velocity.x);                  // still dizzy
		bot.ExecuteCommand ("DizzyOff", bear);
		Host.Step ();
		Assert.Equal (3f, body.velocity.x, 3);

		// DisableControls(0.5) still stops the player at 0.4 s and frees it by 0.6 s, so its
		// argument is a duration in seconds.
		bot.DisableControls (0.5f);
		Host.Run (0.4f);
		Assert.Equal (0f, body.velocity.x);
		Host.Run (0.2f);
		Assert.Equal (3f, body.velocity.x, 3);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlayerRespawnsAtACheckpointOfTheLevel ()
	{
		// The Scene-tagged object with PlayerPosInFabrikas is active before Level() builds the
		// player, so it is in place when a checkpoint is asked for.
		GameObject scene = Inactive ("Scene");
		scene.tag = "Scene";
		scene.AddComponent<PlayerPosInFabrikas> ();
		scene.SetActive (true);
		BotCtrl bot = Level ();
		bot.transform.position = new Vector3 (7, 1, 0);
		// SetPlayerData(1) selects checkpoint 1: after one step activeSavePos is 1 and the player
		// sits at that checkpoint; resetPlayerData brings it back to the origin.
		bot.SetPlayerData (1);
		Host.Step ();
		Assert.Equal (1, Registry.activeSavePos);
		Assert.Equal (new Vector3 (140.8213f, 19.88276f, -51.26943f), bot.transform.position);   // and kept on its lane
		bot.resetPlayerData ();
		Host.Step ();
		Assert.Equal (Vector3.zero, bot.transform.position);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void CameraFollowsThePlayerSideOnAndPullsInFrontOfAWall ()
	{
		BotCtrl bot = Level ();
		Transform cam = Camera.main.transform;
		// With the player at the origin, the camera sits 1.7 up and 12 back; moving the player to
		// x 5 moves the camera's x to 5 in a single step.
		Assert.Equal (new Vector3 (0, 1.7f, -12), cam.position);
		bot.transform.position = new Vector3 (5, 0, 0);
		Host.Step ();
		Assert.Equal (new Vector3 (5, 1.7f, -12), cam.position);
		// The pillar spans z -6.5 to -5.5 at camera height and blocks the line from the camera to
		// the player; -5.4 puts the camera 0.1 past its near face on the player's side.
		Box ("Pillar", new Vector3 (5, 1.7f, -6), new Vector3 (2, 2, 1));
		Host.Step ();
		Assert.Equal (-5.4f, cam.position.z, 3);                 // just in front of the pillar

		// A second CameraController without a target picks the player after one step and keeps the
		// 20 and 90 degree rotation it was placed with.
		GameObject look = new GameObject ("Look camera");        // placed tilted and turned, with no target: it finds the player
		look.transform.eulerAngles = new Vector3 (20, 90, 0);
		look.AddComponent<CameraController> ();
		Host.Step ();
		Assert.Same (bot.gameObject, look.GetComponent<CameraController> ().target);
		Assert.Equal (20f, look.transform.eulerAngles.x, 1);
		Assert.Equal (90f, look.transform.eulerAngles.y, 1);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void CutSceneSwitchesCamerasControlsAndThePlayerThenLoadsTheMenu ()
	{
		GameObject scene = new GameObject ("Scene");
		scene.tag = "Scene";
		scene.AddComponent<BaseScene> ();
		BotCtrl bot = Level ();
		// A child MeshRenderer gives the player a visible body, which the cut scene hides and
		// shows.
		Renderer body = new GameObject ("Body").AddComponent<MeshRenderer> ();
		body.transform.parent = bot.transform;
		Camera main = Camera.main, cut = new GameObject ("CutCam").AddComponent<Camera> ();
		GameObject buttonA = new GameObject ("A");
		GameObject director = Inactive ("Intro");
		ChangeCamera cams = director.AddComponent<ChangeCamera> ();
		director.AddComponent<Animation> ().AddClip (new AnimationClip (150), "allcams");
		cams.camera_0 = main;
		cams.camera_1 = cut;
		cams.buttonA = buttonA;
		// These flags stand where the animation would set them at the start, and activation
		// applies them: the cut camera on, the main camera off, button A hidden, the body hidden
		// and Registry.introIsPlaying set.
		cams.cam1 = cams.introIsPlaying = true;
		cams.controlsEnabled = false;
		director.SetActive (true);
		Host.Step ();
		Assert.True (cut.enabled && !main.enabled && !buttonA.activeSelf && !body.enabled && Registry.introIsPlaying);

		cams.cam1 = cams.introIsPlaying = false;                // what the clip sets next: back to the player
		cams.cam0 = cams.controlsEnabled = true;
		Host.Step ();
		Assert.True (main.enabled && !cut.enabled && buttonA.activeSelf && body.enabled && !Registry.introIsPlaying);
		Host.Run (3);
		// Once the intro has handed back to the player, three seconds later the clip time stands
		// at 140 and the clip is still playing.
		Assert.Equal (140f, director.animation ["allcams"].time);  // skipped ahead
		Assert.True (director.animation.IsPlaying ("allcams"));

		// Setting loadMenu loads menu02 on the next step.
		cams.loadMenu = true;
		Host.Step ();
		Assert.Equal ("menu02", Application.loadedLevelName);

		// A ChangeCamera with no cameras, button or player still clears Registry.introIsPlaying
		// when its intro ends, and raises no errors.
		GameObject titles = Inactive ("Titles");                  // a scene whose intro plays with no player in it
		titles.AddComponent<ChangeCamera> ().introIsPlaying = true;
		titles.SetActive (true);
		Host.Step (2);
		titles.GetComponent<ChangeCamera> ().introIsPlaying = false;
		Host.Step ();
		Assert.False (Registry.introIsPlaying);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ChangePositionMovesThePlayerHiddenToItsPlace ()
	{
		BotCtrl bot = Level ();
		Renderer body = new GameObject ("Body").AddComponent<MeshRenderer> ();
		body.transform.parent = bot.transform;
		GameObject zone = Inactive ("Teleport");
		zone.AddComponent<BoxCollider> ().isTrigger = true;
		ChangePosition change = zone.AddComponent<ChangePosition> ();
		// With relativePosition false, newPosition is the absolute place the player goes to.
		change.relativePosition = false;
		change.tweenTarget = true;
		change.newPosition = new Vector3 (10, 2, 0);
		zone.SetActive (true);
		Host.Step ();
		zone.SendMessage ("OnTriggerEnter", bot.collider);
		Host.Run (0.5f);
		// Half a second in, during the move, the player is tagged Invisible, its body is hidden,
		// its controls are off and its collider is a trigger; by 1.3 s it has arrived and all of
		// these are restored.
		Assert.True (bot.tag == "Invisible" && !body.enabled && bot.disabledControls && bot.collider.isTrigger);
		Host.Run (0.8f);
		Assert.Equal (new Vector3 (10, 2, 0), bot.transform.position);
		Assert.True (bot.tag == "Player" && body.enabled && !bot.collider.isTrigger && bot.rigidbody.useGravity);

		// Moving by (0, 3, 0) from (10, 2, 0) ends at (10, 5, 0).
		change.relativePosition = true;    // a zone that moves the player by newPosition from where it is
		change.newPosition = new Vector3 (0, 3, 0);
		zone.SendMessage ("OnTriggerEnter", bot.collider);
		Host.Run (1.3f);
		Assert.Equal (new Vector3 (10, 5, 0), bot.transform.position);
		Assert.True (bot.tag == "Player" && body.enabled && !bot.collider.isTrigger && bot.rigidbody.useGravity);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void GesturesWalkJumpAndFire ()
	{
		// The fact runs in level01, which is loaded before the level's objects are built.
		Application.LoadLevel ("level01");
		Host.Step ();
		BotCtrl bot = Level ();
		Registry.showControls = false;                 // the settings' gesture controls
		GameObject hud = Inactive ("Controls");
		hud.tag = "Controls";
		hud.AddComponent<UIControls> ().timeLabel = new GameObject ("Time").AddComponent<UILabel> ().gameObject;
		hud.SetActive (true);
		// With showControls off, UIControls reads raw touches; a touch held at x 900 walks the
		// player right.
		Host.SetTouches (new Touch { position = new Vector2 (900, 300), phase = TouchPhase.Began });
		Host.Step ();
		Host.SetTouches (new Touch { position = new Vector2 (900, 300), phase = TouchPhase.Stationary });
		Host.Run (0.6f);
		Assert.True (bot.rigidbody.velocity.x > 2f, "holding the right half walks right: " + bot.rigidbody.velocity);

		// A second finger (fingerId 1) beginning at x 100 while the first holds makes the player
		// jump.
		Host.SetTouches (new Touch { position = new Vector2 (900, 300), phase = TouchPhase.Stationary },
			new Touch { position = new Vector2 (100, 300), phase = TouchPhase.Began, fingerId = 1 });
		Host.Step (2);
		Assert.True (bot.rigidbody.velocity.y > 10f, "a second finger jumps");
		Host.SetTouches (new Touch { position = new Vector2 (900, 300), phase = TouchPhase.Ended },
			new Touch { position = new Vector2 (100, 300), phase = TouchPhase.Stationary, fingerId = 1 });
		Host.Step ();
		Assert.False (InputData.fireGesture);         // the first finger lifts: no swipe from the second's start

		// A new touch that starts at (100, 300) and ends one step later at (300, 320) moves 200
		// sideways and 20 up, and that counts as a fire swipe.
		Host.SetTouches (new Touch { position = new Vector2 (100, 300), phase = TouchPhase.Began });
		Host.Step ();
		Host.SetTouches (new Touch { position = new Vector2 (300, 320), phase = TouchPhase.Ended });
		Host.Step ();
		Assert.True (InputData.fireGesture);          // a quick sideways swipe fires
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SimpleDragMovesTheObjectWithTheMouse ()
	{
		// This fact needs no level, only its own main camera at z -10 facing +Z.
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.transform.position = new Vector3 (0, 0, -10);
		GameObject box = new GameObject ("Box");
		box.AddComponent<BoxCollider> ();
		box.AddComponent<SimpleDrag> ();
		Host.Step ();
		// The mouse goes down at (512, 384) and moves 256 pixels right; the box ends past x 3 and
		// stays at z 0, the depth it had when the drag began.
		Host.MouseDown (0, new Vector3 (512, 384, 0));
		box.SendMessage ("OnMouseDown");                // the engine's pick under the mouse
		Host.MouseMove (new Vector3 (768, 384, 0));
		box.SendMessage ("OnMouseDrag");
		Assert.True (box.transform.position.x > 3f && Mathf.Abs (box.transform.position.z) < 0.001f, "dragged at the same depth: " + box.transform.position);
	}

	[Fact]
	public void ThumbsGalleryCrossFadesToTheNextThumbInTurn ()
	{
		// ThumbsGallery is given no references, so it reaches these two sprites through their
		// names: thumb_0 at the back and thumb_1 at the front.
		UISprite back = new GameObject ("thumb_0").AddComponent<UISprite> ();
		UISprite front = new GameObject ("thumb_1").AddComponent<UISprite> ();
		new GameObject ("Thumbs").AddComponent<ThumbsGallery> ();
		Host.Step ();
		// The first step shows apps-thumb1 at the back; 3.5 s later the front fades in
		// apps-thumb2, one second after that the back takes it over and the front returns to alpha
		// 0, and the next cycle brings apps-thumb3.
		Assert.Equal ("apps-thumb1", back.spriteName);
		Host.Run (3.5f);
		Assert.Equal ("apps-thumb2", front.spriteName);
		Assert.True (front.alpha > 0.2f && front.alpha < 1f, "fading in: " + front.alpha);
		Host.Run (1f);
		Assert.Equal ("apps-thumb2", back.spriteName);
		Assert.Equal (0f, front.alpha);
		Host.Run (3.5f);
		Assert.Equal ("apps-thumb3", front.spriteName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void GateManagerKeepsTheGatesInThePrefs ()
	{
		// The prefs key gate_1 holds gate 2, as GetGate(2) reading 1 shows.
		PlayerPrefs.SetInt ("gate_1", 1);
		GateManager gates = GateManager.GetInstance ();
		Assert.Equal (1, gates.GetGate (2));
		Assert.True (gates.SetGate (4, 1));
		// A fresh GateManager reads gate 4 back from the prefs, so SetGate writes through to them.
		Assert.Equal (1, new GateManager ().GetGate (4));   // read back as on the next start
		gates.Reset ();
		// Reset writes 0 to the gate keys in the prefs and does not delete them.
		Assert.Equal (0, PlayerPrefs.GetInt ("gate_1"));
	}
}
