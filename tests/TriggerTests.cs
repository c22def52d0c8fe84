// Level logic: triggers and their commands (TriggerCommands, GroupCommands, CommandData, the inventory,
// the hint balloon), the one-shot level actions, the chase music swaps and the checkpoint tables.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a level with Level, wires components onto new or still-inactive objects and
/// drives them the way the engine would. Triggers get SendMessage calls and time moves on through
/// Host.Step or Host.Run. Every test ends by asserting that Host.Errors stayed empty, so any logged
/// error fails it.
/// </summary>
public class TriggerTests : HostTest
{
	// A level as the scene holds it: the main camera, the player, the Registry (and a "Scene" object, when given).
	static GameObject Level (GameObject scene = null)
	{
		// The scene object is tagged and switched on before the Registry is activated, so both are
		// live when the single Host.Step runs.
		Registry registry = LevelCore ();
		if (scene != null) {
			scene.tag = "Scene";
			scene.SetActive (true);
		}
		registry.gameObject.SetActive (true);
		Host.Step ();
		return registry.players [0];
	}

	/// <summary>
	/// The component goes on an inactive object, so the test can fill its fields before
	/// SetActive(true) starts it.
	/// </summary>
	static T Inactive<T> (string name) where T : Component
	{
		return Inactive (name).AddComponent<T> ();
	}

	[Fact]
	public void TriggerSendsItsCommandsOnEnterUseAndExit ()
	{
		Application.LoadLevel ("level03");       // the HUD reads its level from the scene name
		Host.Step ();
		GameObject controls = new GameObject ("Controls");
		controls.tag = "Controls";
		UIControls ui = controls.AddComponent<UIControls> ();
		ui.timeLabel = new GameObject ("time").AddComponent<UILabel> ().gameObject;
		GameObject balloon = new GameObject ("IconsBalloon");
		balloon.AddComponent<IconsBalloon> ();
		balloon.AddComponent<UIAnchor> ();
		GameObject blueKey = new GameObject ("BlueKey"), jump = new GameObject ("Jump");
		blueKey.transform.parent = jump.transform.parent = new GameObject ("Icons").transform;
		blueKey.transform.parent.parent = balloon.transform;
		new GameObject ("U").AddComponent<VCButtonBase> ();
		GameObject player = Level ();
		InventoryItem key = new GameObject ("Key").AddComponent<InventoryItem> ();
		GameObject keyLock = new GameObject ("Lock");
		GameObject door = new GameObject ("Door");
		door.AddComponent<TriggerCommands> ();
		TriggerCommands lift = Inactive<TriggerCommands> ("Lift");
		// CommandData gives the Move command its destination; the lift is asserted later to reach
		// y 4.
		lift.gameObject.AddComponent<CommandData> ().position = new Vector3 (0, 4, 0);
		lift.gameObject.SetActive (true);
		GroupCommands lights = new GameObject ("Lights").AddComponent<GroupCommands> ();
		// The group's targets start inactive, and the Enable command must switch both on;
		// GameObject.Find sees only active objects.
		lights.targets = new [] { Inactive<TriggerCommands> ("Light1").gameObject, Inactive<TriggerCommands> ("Light2").gameObject };

		// The trigger acts only on the use button, and only while its condition holds: the player
		// carries the key, which is used on the lock.
		TriggerCommands trigger = Inactive<TriggerCommands> ("Door trigger");
		trigger.useButton = true;
		trigger.condition.check = true;
		trigger.condition.inventoryItem = key.gameObject;
		trigger.condition.itemCommand = TriggerCommands.commEnum.Use;
		trigger.condition.dependTarget = keyLock;
		trigger.target1 = door;
		trigger.command1 = TriggerCommands.commEnum.Open;
		trigger.target2 = lift.gameObject;
		trigger.command2 = TriggerCommands.commEnum.Move;
		trigger.enterTarget = lights.gameObject;
		trigger.enterCommand = TriggerCommands.commEnum.Enable;
		trigger.exitTarget = lights.gameObject;
		trigger.exitCommand = TriggerCommands.commEnum.Disable;
		trigger.showBalloon = true;
		trigger.balloonMessage = TriggerCommands.BalloonMessage.BlueKey;
		trigger.gameObject.SetActive (true);
		Host.Step ();

		// Entering shows the use button and the balloon with just the BlueKey icon. It also
		// enables the lights group.
		trigger.SendMessage ("OnTriggerEnter", player.collider);
		Assert.True (ui.useButtonIsActive);
		Assert.True (Registry.showIconsBalloon);
		Assert.True (blueKey.activeSelf);
		Assert.False (jump.activeSelf);
		Assert.True (GameObject.Find ("Light1") && GameObject.Find ("Light2"));

		// Pressing without the key leaves the door active even after two steps; the HUD still
		// moves the balloon to offset 0.
		VCButtonBase.GetInstance ("U").Press ();    // no key yet: nothing opens
		Host.Step (2);
		Assert.True (door.activeSelf);
		Assert.Equal (0f, balloon.GetComponent<UIAnchor> ().relativeOffset.y);   // the HUD shows the balloon

		// Entering the key's own trigger puts it in the player's inventory.
		key.SendMessage ("OnTriggerEnter", player.collider);
		Assert.True (player.GetComponent<Inventory> ().ItemExists (key.gameObject));
		// The button is released and pressed again, so a fresh press is seen now that the key is
		// held.
		VCButtonBase.GetInstance ("U").Release ();
		Host.Step ();
		VCButtonBase.GetInstance ("U").Press ();
		Host.Step ();
		// Using the key hides the door, takes the key out of the inventory and reparents it under
		// the lock.
		Assert.False (door.activeSelf);
		Assert.False (player.GetComponent<Inventory> ().ItemExists (key.gameObject));
		Assert.Equal (keyLock.transform, key.transform.parent);
		// After 1.5 seconds the Move command has brought the lift to y 4, within three decimals.
		Host.Run (1.5f);
		Assert.Equal (4f, lift.transform.position.y, 3);

		// Leaving undoes the enter side: the use button and balloon go off, and Disable
		// deactivates the lights again.
		trigger.SendMessage ("OnTriggerExit", player.collider);
		Assert.False (ui.useButtonIsActive);
		Assert.False (Registry.showIconsBalloon);
		Assert.Null (GameObject.Find ("Light1"));

		// The activator is set, but Sound does nothing until that activator has actually entered;
		// the second call plays the clip.
		TriggerCommands bell = Inactive<TriggerCommands> ("Bell");   // sounds only for its activator inside
		bell.gameObject.AddComponent<AudioSource> ();
		bell.activator = player;
		bell.gameObject.SetActive (true);
		bell.ExecuteCommand ("Sound");
		Assert.False (bell.audio.isPlaying);
		bell.SendMessage ("OnTriggerEnter", player.collider);
		bell.ExecuteCommand ("Sound");
		Assert.True (bell.audio.isPlaying);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TriggerRunsEachActionOnceThroughAGroup ()
	{
		GameObject player = Level ();
		GameObject crate = new GameObject ("Crate"), pitBox = new GameObject ("Pit box"), pitWall = new GameObject ("Pit wall");
		pitBox.transform.position = new Vector3 (0, 2, 0);
		pitBox.AddComponent<BoxCollider> ();
		pitBox.AddComponent<Rigidbody> ();
		GameObject boards = new GameObject ("Boards"), floorWall = new GameObject ("Floor wall");
		Animator boardsAnimator = boards.AddComponent<Animator> ();
		Bebras beaver = new GameObject ("Bebras").AddComponent<Bebras> ();
		beaver.gameObject.AddComponent<Rigidbody> ();
		GameObject keyPart = new GameObject ("Key part"), wakeUp = new GameObject ("Wake-up trigger");
		keyPart.AddComponent<BebrasWakeUp> ().target = beaver.transform;
		keyPart.AddComponent<InventoryItem> ();
		wakeUp.AddComponent<TriggerCommands> ();
		GameObject dogBlock = new GameObject ("Dog block"), sign = new GameObject ("Sign");
		Dog dog = new GameObject ("Dog").AddComponent<Dog> ();
		dog.gameObject.AddComponent<Rigidbody> ();
		dog.gameObject.AddComponent<CapsuleCollider> ();
		dog.target = player;
		dog.block = dogBlock;

		// Six different actions sit behind one group, so a single Execute command on the trigger
		// reaches them all.
		Acton_Disabler disabler = Inactive<Acton_Disabler> ("Disabler");
		disabler.obj1 = crate;
		Action_OlaPit_11 pit = Inactive<Action_OlaPit_11> ("Pit");
		pit.boxToSwap = pitBox;
		pit.wall = pitWall;
		Action_PelkeFloor floor = Inactive<Action_PelkeFloor> ("Floor");
		floor.keyPart = keyPart;
		floor.boards = boards;
		floor.wall = floorWall;
		floor.wakeUpTrigger = wakeUp;
		Acton_Dog_Free freeDog = Inactive<Acton_Dog_Free> ("Free dog");
		freeDog.dog = dog.gameObject;
		Acton_Rotate_To_Target look = Inactive<Acton_Rotate_To_Target> ("Look at sign");
		look.target = sign;
		GroupCommands group = new GameObject ("Actions").AddComponent<GroupCommands> ();
		group.targets = new [] { disabler.gameObject, pit.gameObject, floor.gameObject, freeDog.gameObject,
			look.gameObject, Inactive<Action_Start_Intro> ("Intro").gameObject };
		// All actions are switched on together only after their fields are filled.
		foreach (GameObject action in group.targets)
			action.SetActive (true);
		TriggerCommands trigger = new GameObject ("Trigger").AddComponent<TriggerCommands> ();
		trigger.target1 = group.gameObject;
		trigger.command1 = TriggerCommands.commEnum.Execute;
		Host.Step ();
		// After the first step the pit has already hidden its swap box and wall.
		Assert.False (pitBox.activeSelf || pitWall.activeSelf);   // the pit's swap box and wall wait hidden

		// One entry runs every action: the crate is hidden and the pit pieces shown. The boards
		// animator gets destruct, the beaver wakes and the key part's pick-up target becomes the
		// wake-up trigger. The dog is released, the camera looks at the sign, and the intro
		// disables the player's controls.
		trigger.SendMessage ("OnTriggerEnter", player.collider);
		Assert.False (crate.activeSelf);
		Assert.True (pitBox.activeSelf && pitWall.activeSelf);
		Assert.True (boardsAnimator.GetBool ("destruct"));
		Assert.Equal (Bebras.State.WakeUp, beaver.currentState);
		Assert.Equal (wakeUp, keyPart.GetComponent<InventoryItem> ().pickUpTarget);
		Assert.Null (dog.target);
		Assert.False (dogBlock.activeSelf);
		Assert.Equal (sign.transform, Camera.main.GetComponent<CameraController> ().lookTarget);
		Assert.True (Registry.introIsPlaying);
		Assert.True (player.GetComponent<BotCtrl> ().disabledControls);
		Host.Run (0.5f);
		Assert.False (floorWall.activeSelf);                     // hidden by the Invoke the floor left behind
		// The swap box started at y 2 and is tweened back down to 2 from 3 higher (y 5); its
		// collider and rigidbody are gone afterwards.
		Assert.Equal (2f, pitBox.transform.position.y, 3);       // tweened back down from 3 higher
		Assert.True (pitBox.collider == null && pitBox.rigidbody == null);

		// The crate is shown again so a second run of the disabler would be visible; it stays
		// active.
		crate.SetActive (true);                                   // one shot: a second entry runs nothing
		trigger.SendMessage ("OnTriggerEnter", player.collider);
		Assert.True (crate.activeSelf);
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// Makes a named AudioSource with a starting volume, so later asserts can compare against it.
	/// </summary>
	static AudioSource Sound (string name, float volume)
	{
		AudioSource source = new GameObject (name).AddComponent<AudioSource> ();
		source.volume = volume;
		return source;
	}

	[Fact]
	public void ChaseSwapsTheMusicToTheRunTrackAndBack ()
	{
		GameObject player = Level ();
		// The volumes are the baselines: music must come back to 0.8, and the run track fades down
		// from 0.5.
		AudioSource fx = Sound ("Forest fx", 1f), music = Sound ("Forest music", 0.8f), run = Sound ("Run", 0.5f),
			breath = Sound ("Breath", 1f), roar = Sound ("Roar", 1f);
		fx.Play ();
		music.Play ();
		Action_MiskasSound_00 chase = Inactive<Action_MiskasSound_00> ("Chase sound");
		chase.soundBgFx = fx.gameObject;
		chase.soundBgMusic = music.gameObject;
		chase.soundRun = run.gameObject;
		chase.soundBreath = breath.gameObject;
		chase.soundRoar = roar.gameObject;
		Action_MiskasSound_01 calm = Inactive<Action_MiskasSound_01> ("Calm sound");
		calm.soundBgFx = fx.gameObject;
		calm.soundBgMusic = music.gameObject;
		calm.soundRun = run.gameObject;
		calm.soundBreath = breath.gameObject;
		TriggerCommands trigger = new GameObject ("Chase start").AddComponent<TriggerCommands> ();
		trigger.target1 = chase.gameObject;
		trigger.command1 = TriggerCommands.commEnum.Execute;
		chase.gameObject.SetActive (true);
		calm.gameObject.SetActive (true);
		Host.Step ();

		// Starting the chase stops the forest fx and music and starts the run track; about a
		// second later the roar plays.
		trigger.SendMessage ("OnTriggerEnter", player.collider);
		Assert.False (fx.isPlaying || music.isPlaying);
		Assert.True (run.isPlaying);
		Host.Run (1.1f);
		Assert.True (roar.isPlaying);

		// The calm action is run directly through BaseAction.Execute, without a trigger.
		calm.GetComponent<BaseAction> ().Execute ();            // as the guardian does when it catches the player
		Assert.True (fx.isPlaying);
		Host.Run (2f);
		// Two seconds in, the run track has faded to about 0.2 (one decimal) and the music is
		// still silent.
		Assert.Equal (0.2f, run.volume, 1);
		Assert.False (music.isPlaying);
		// By 3.5 seconds the run track has stopped and the music restarts quietly, below 0.3.
		// Breathing has not started yet.
		Host.Run (1.5f);
		Assert.False (run.isPlaying);
		Assert.True (music.isPlaying && music.volume < 0.3f);   // back from silence
		Assert.False (breath.isPlaying);
		// Three seconds later the music is back at its 0.8 baseline and the breath sound plays.
		Host.Run (3f);
		Assert.Equal (0.8f, music.volume, 3);
		Assert.True (breath.isPlaying);
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// Each table type comes with its checkpoint count, 8 and 12.
	/// </summary>
	[Theory]
	[InlineData (typeof (PlayerPosInMiestas), 8)]
	[InlineData (typeof (PlayerPosInOla), 12)]
	public void LevelCheckpointTableReachesTheRegistry (System.Type table, int checkpoints)
	{
		Application.LoadLevel ("level06");
		Host.Step ();
		GameObject scene = Inactive ("Scene");
		// The table type arrives as a System.Type, so AddComponent(Type) is used and cast to the
		// shared PlayerPositions base.
		PlayerPositions positions = (PlayerPositions) scene.AddComponent (table);
		GameObject player = Level (scene);

		// The Registry holds one entry per checkpoint plus entry 0 for the start; for the first
		// row that is 1 + 8 = 9 entries.
		Assert.Equal (1 + checkpoints, Registry.playerData.Count);
		// Assert.Same checks reference identity: the table's entry at index 8 (or 12) is the very
		// object at that index in the Registry.
		Assert.Same (positions.GetData () [checkpoints], Registry.playerData [checkpoints]);
		// Entry 0 holds the player's own starting position under the "position" key, unboxed as a
		// Vector3.
		Assert.Equal (player.transform.position, (Vector3) Registry.playerData [0] ["position"]);   // the player's start
		Assert.Empty (Host.Errors);
	}
}
