// Level objects: the guardians, the monkey, the dog, the boss, throwing, the mini-game, collectibles,
// moving platforms, the rope and the decor helpers, each in a level built as its scene holds it.
using UnityEngine;
using Xunit;

public class LevelObjectTests : HostTest
{
	/// A level as its scene holds it: camera, player, the Registry, and the scene object (inactive, to be filled).
	static GameObject Level (out GameObject scene)
	{
		// The coin prefab is activated with a trigger sphere but kept at y -100, away from play.
		Registry registry = LevelCore ();
		GameObject coin = registry.coinPrefab;                       // the prefab, out of the way
		coin.transform.position = new Vector3 (0, -100, 0);
		coin.AddComponent<SphereCollider> ().isTrigger = true;
		coin.SetActive (true);
		// The scene object comes back through out and stays inactive, so each test can add its
		// scene component first. The return value is the player held in the Registry's players
		// slot 0.
		scene = Inactive ("Scene");
		scene.tag = "Scene";
		registry.gameObject.SetActive (true);
		return registry.players [0];
	}

	/// <summary>
	/// Makes an inactive character body with a Rigidbody, a capsule collider and an Animator. The
	/// character component added next finds all three when it wakes.
	/// </summary>
	static GameObject Body (string name, Vector3 position)
	{
		GameObject go = Inactive (name);
		go.transform.position = position;
		go.AddComponent<Rigidbody> ();
		go.AddComponent<CapsuleCollider> ();
		go.AddComponent<Animator> ();
		return go;
	}

	/// <summary>
	/// Makes a stand-alone box trigger with an optional tag. Only its Collider is used, as the
	/// argument of trigger messages sent by hand.
	/// </summary>
	static Collider Trigger (string name, string tag = "Untagged")
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		return box;
	}

	// The guardian sleeps at x 10, the player stands at 0: wake it, trap it, let it catch the player, and wait for the scene's reset.
	static void Guard (GameObject player, GameObject bear, System.Action wake, System.Func<bool> caught)
	{
		Host.Run (5f);                                       // the opening fade, then the scene's first Reset
		Animator anim = bear.GetComponent<Animator> ();
		// Before it is woken, the guardian sleeps and stands still.
		Assert.True (anim.GetBool ("IsSleeping"));
		Assert.Equal (0f, bear.rigidbody.velocity.x);
		// One second after the wake trigger, the WakeUp flag is set. Three seconds later the
		// guardian runs faster than 2 units a second toward the player, which is down x from its
		// start at 10.
		wake ();
		Host.Run (1f);
		Assert.True (anim.GetBool ("WakeUp"));
		Host.Run (3f);
		Assert.True (bear.rigidbody.velocity.x < -2f, bear.name + " chases the player: " + bear.rigidbody.velocity);

		// A Trap-tagged trigger stuns the guardian. Within half a second the Trap flag is set and
		// its speed toward the player drops below 1.
		bear.SendMessage ("OnTriggerEnter", Trigger ("Trap", "Trap"));
		Host.Run (0.5f);
		Assert.True (anim.GetBool ("Trap"));
		Assert.True (bear.rigidbody.velocity.x > -1f, "stunned: " + bear.rigidbody.velocity);
		bear.SendMessage ("OnCollisionEnter", new Collision (player));
		Assert.False (caught ());                            // a stunned guardian catches no one
		// Seven seconds later the stun has worn off and the chase is on again.
		Host.Run (7f);
		Assert.True (bear.rigidbody.velocity.x < -2f, bear.name + " chases again: " + bear.rigidbody.velocity);

		// Placed next to the player at x 0.5, the guardian now catches on contact. The player
		// becomes dizzy, the caught check turns true and physics ignores collisions between the
		// two colliders.
		bear.transform.position = new Vector3 (0.5f, 0, 0);
		bear.SendMessage ("OnCollisionEnter", new Collision (player));
		Assert.True (player.GetComponent<BotCtrl> ().isDizzy);
		Assert.True (caught ());
		Assert.True (Physics.GetIgnoreCollision (player.collider, bear.collider));
		Host.Run (6f);                                       // the catch fade ends: the scene resets
		// The reset puts the guardian back at (10, 0, 0), asleep. It also clears the dizzy state
		// and the ignored collision pair.
		Assert.Equal (new Vector3 (10, 0, 0), bear.transform.position);
		Assert.True (anim.GetBool ("IsSleeping"));
		Assert.False (player.GetComponent<BotCtrl> ().isDizzy);
		Assert.False (Physics.GetIgnoreCollision (player.collider, bear.collider));

		wake ();                                             // stunned while another catch's fade runs
		// Four seconds after the wake, a FadeIn is sent to the scene as another catch would send
		// it. The trap comes three seconds after that.
		Host.Run (4f);
		Registry.scene.SendMessage ("FadeIn");
		Host.Run (3f);
		bear.SendMessage ("OnTriggerEnter", Trigger ("Trap", "Trap"));
		Host.Run (5f);                                       // the scene resets before the stun ends
		Assert.True (anim.GetBool ("IsSleeping"));
		// After that reset the stun has left nothing behind: the guardian is asleep and at rest.
		Assert.Equal (0f, bear.rigidbody.velocity.x);
		Assert.Empty (Host.Errors);
	}

	// On the Z lane, mirrored, behind the player: it sleeps facing back along its lane, then chases the player up z.
	static void GuardOnZ (GameObject player, GameObject bear, GameObject scene, Component wakeUp)
	{
		// The guardian and the scene are activated here, so the first frame's heading can be
		// checked. DeltaAngle makes a yaw near 360 pass as near 0.
		bear.SetActive (true);
		scene.SetActive (true);
		Host.Step ();
		Assert.Equal (0f, Mathf.DeltaAngle (0, bear.transform.eulerAngles.y), 1);
		Host.Run (5f);
		// After the five-second opening, the zone's trigger wakes the guardian. Four seconds later
		// it moves up z faster than 2, with no motion along x.
		wakeUp.SendMessage ("OnTriggerEnter", player.collider);
		Host.Run (4f);
		Assert.True (bear.rigidbody.velocity.z > 2f && bear.rigidbody.velocity.x == 0, bear.name + " chases along z: " + bear.rigidbody.velocity);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void GuardiansWakeChaseAreTrappedCatchThePlayerAndAreResetByTheirScene ()
	{
		// The test has four rounds: Meska and Benas on the X lane, then each of them on the Z
		// lane. Host.Reset runs before each level after the first is rebuilt.
		GameObject player = Level (out GameObject scene);
		GameObject bear = Body ("Meska", new Vector3 (10, 0, 0));
		bear.AddComponent<Meska> ();
		MiskasScene miskas = scene.AddComponent<MiskasScene> ();
		miskas.meska = bear;
		Collider zone = Trigger ("WakeUpZone");
		// The wake zone gets the guardian as its target, and the scene component gets the same
		// guardian as its meska field.
		zone.gameObject.AddComponent<MeskaWakeUp> ().target = bear.transform;
		bear.SetActive (true);
		scene.SetActive (true);
		// The caught check reads the scene's playerWasCaught flag.
		Guard (player, bear, () => zone.SendMessage ("OnTriggerEnter", player.collider), () => miskas.playerWasCaught);

		Host.Reset ();
		player = Level (out scene);
		bear = Body ("Benas", new Vector3 (10, 0, 0));
		bear.AddComponent<Benas> ();
		NamasScene namas = scene.AddComponent<NamasScene> ();
		namas.benas = bear;
		zone = Trigger ("WakeUpZone");
		zone.gameObject.AddComponent<BenasWakeUp> ().target = bear.transform;
		bear.SetActive (true);
		scene.SetActive (true);
		Guard (player, bear, () => zone.SendMessage ("OnTriggerEnter", player.collider), () => namas.playerWasCaught);

		Host.Reset ();
		player = Level (out scene);
		bear = Body ("Meska", new Vector3 (0, 0, -10));
		Meska meska = bear.AddComponent<Meska> ();
		// Z lane with positiveDirection false, starting at z -10.
		meska._activeAxis = Meska.axisEnum.Z;
		meska.positiveDirection = false;
		scene.AddComponent<MiskasScene> ().meska = bear;
		MeskaWakeUp meskaZone = Trigger ("WakeUpZone").gameObject.AddComponent<MeskaWakeUp> ();
		meskaZone.target = bear.transform;
		GuardOnZ (player, bear, scene, meskaZone);

		Host.Reset ();
		player = Level (out scene);
		bear = Body ("Benas", new Vector3 (0, 0, -10));
		Benas benas = bear.AddComponent<Benas> ();
		benas._activeAxis = Benas.axisEnum.Z;
		benas.positiveDirection = false;
		scene.AddComponent<NamasScene> ().benas = bear;
		BenasWakeUp benasZone = Trigger ("WakeUpZone").gameObject.AddComponent<BenasWakeUp> ();
		benasZone.target = bear.transform;
		GuardOnZ (player, bear, scene, benasZone);
	}

	[Fact]
	public void MonkeyPatrolsSpotsThePlayerHitsOnContactAndIsStunnedDroppingItsCoinOnce ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		// The player starts 20 units away, so the first second shows only the patrol.
		player.transform.position = new Vector3 (20, 0, 0);
		// The dizzy clip is put on a Sounds object, so the test can later find it among the clips
		// played at a point.
		AudioClip dizzyClip = new AudioClip ("monkey_dizzy", 1);
		new GameObject ("Sounds").AddComponent<Sounds> ().monkeyDizzy = dizzyClip;
		GameObject go = Body ("Monkey", Vector3.zero);
		go.tag = "Monkey";
		go.layer = 10;
		Monkey monkey = go.AddComponent<Monkey> ();
		monkey.smart.enabled = true;
		GameObject sign = new GameObject ("alert_sign");
		sign.transform.parent = go.transform;
		GameObject coin = new GameObject ("coin");
		coin.AddComponent<Coin> ();
		// The monkey's coin is a Coin with its CircularMovement paused. The first assertion below
		// shows that it stays hidden until the monkey is stunned.
		coin.AddComponent<CircularMovement> ().play = false;
		monkey.coin = coin;
		go.SetActive (true);
		new GameObject ("Monkey2").AddComponent<Monkey2> ().gameObject.AddComponent<Animator> ();
		Host.Run (1f);
		Assert.False (sign.activeSelf);
		Assert.False (coin.activeSelf);
		// The monkey patrols at 2.5 along x. Placed at x 2.1, within 0.2 seconds it is moving at
		// -2.5.
		Assert.Equal (2.5f, go.rigidbody.velocity.x, 3);    // walks forward
		go.transform.position = new Vector3 (2.1f, 0, 0);  // the patrol's right end
		Host.Run (0.2f);
		Assert.Equal (-2.5f, go.rigidbody.velocity.x, 3);   // turned back

		// Moving at -2.5, the monkey faces -x, so a player at x -1 is ahead of it. One frame later
		// the alert sign shows.
		player.transform.position = new Vector3 (-1, 0, 0);
		Host.Step ();
		Assert.True (sign.activeSelf);                      // seen by the forward ray
		// Contact with the monkey hits the player.
		go.SendMessage ("OnCollisionEnter", new Collision (player));
		Assert.True (player.GetComponent<BotCtrl> ().isHit);

		monkey.ExecuteCommand ("Dizzy", null);             // as a projectile does
		Assert.True (monkey.isDizzy);
		Assert.True (coin.activeSelf);
		// The stun shows the coin at once and plays the dizzy clip at a point. The Dizzy animator
		// flag follows a frame later.
		Assert.Contains (dizzyClip, AudioSource.PlayedAtPoint);
		Host.Step ();
		Assert.True (go.GetComponent<Animator> ().GetBool ("Dizzy"));
		// After six seconds the stun is over. The coin is then hidden by hand, and a second stun
		// leaves it hidden.
		Host.Run (6f);
		Assert.False (monkey.isDizzy);
		coin.SetActive (false);
		monkey.ExecuteCommand ("Dizzy", null);
		Assert.False (coin.activeSelf);                     // dropped once only
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void DogRunsAwayFromThePlayerAndStopsAtTheEndOfItsRange ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		// At x -10, the player is ten units from the dog, too far for it to react.
		player.transform.position = new Vector3 (-10, 0, 0);
		GameObject go = Body ("Dog", Vector3.zero);
		go.AddComponent<Dog> ();
		GameObject bind = Inactive ("DogBind");
		// The bind gets the dog and is started through its CallaNixObject's Execute command.
		bind.AddComponent<Acton_Dog_Bind> ().dog = go;
		go.SetActive (true);
		bind.SetActive (true);
		bind.GetComponent<CallaNixObject> ().ExecuteCommand ("Execute");
		Host.Run (1f);
		Animator anim = go.GetComponent<Animator> ();
		Assert.False (anim.GetBool ("away"));               // the player is far: it waits
		Assert.Equal (Vector3.zero, go.rigidbody.velocity);

		// At two units away, the dog sets its away flag and flees along +x at 2.5.
		player.transform.position = new Vector3 (-2, 0, 0);
		Host.Run (0.5f);
		Assert.True (anim.GetBool ("away"));
		Assert.Equal (2.5f, go.rigidbody.velocity.x, 3);    // runs away along +x

		go.transform.position = new Vector3 (2.1f, 0, 0);   // the end of its range, the player close behind
		player.transform.position = new Vector3 (0, 0, 0);
		Host.Run (1f);
		Assert.Equal (Vector3.zero, go.rigidbody.velocity); // it stops there
		// With the dog at 2.1, a player at 0 is 2.1 away and the dog stays stopped at its range
		// end. Once the player moves to -2, 4.1 away, the away flag clears.
		player.transform.position = new Vector3 (-2, 0, 0);
		Host.Run (1f);
		Assert.False (anim.GetBool ("away"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HrothorgChasesThePlayerAndTouchedTurnsIntoAChickenAndFinishesTheLevel ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		// The finish trigger and the inactive chicken are handed to the boss before it wakes.
		GameObject finish = Inactive ("Finish");
		finish.AddComponent<FinishTrigger> ();
		GameObject chicken = Inactive ("chicken");
		GameObject boss = Body ("Hrothorg", new Vector3 (-12, 0, 0));
		HrothorgCtrl hrothorg = boss.AddComponent<HrothorgCtrl> ();
		hrothorg.moveAxis = "X";
		hrothorg.chicken = chicken;
		hrothorg.finishTrigger = finish;
		finish.SetActive (true);
		boss.SetActive (true);
		Host.Run (0.5f);
		// Before Activate, the boss stands still.
		Assert.Equal (0f, boss.rigidbody.velocity.x);
		hrothorg.ExecuteCommand ("Activate", null);
		Host.Run (0.5f);
		// Twelve units behind the player, the boss runs faster than 10. Moved to x -3, three units
		// off, it is down to 4.5 within two frames.
		Assert.True (boss.rigidbody.velocity.x > 10f, "chases fast while far: " + boss.rigidbody.velocity);
		boss.transform.position = new Vector3 (-3, 0, 0);
		Host.Step (2);
		Assert.Equal (4.5f, boss.rigidbody.velocity.x, 3);

		// Touching the player marks the boss as hit. The chicken shows within 2.5 seconds, and the
		// level finishes only after five more.
		boss.SendMessage ("OnCollisionEnter", new Collision (player));
		Assert.True (hrothorg.isHit);
		Host.Run (2.5f);
		Assert.True (chicken.activeSelf);
		Assert.False (Registry.levelFinished);
		Host.Run (5f);
		Assert.True (Registry.levelFinished);
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// Builds a collision with one contact at the given point and a straight-up normal, for
	/// handlers that read where the hit was.
	/// </summary>
	static Collision Hit (GameObject other, Vector3 point)
	{
		return new Collision (other) { contacts = new [] { new ContactPoint { point = point, normal = Vector3.up } } };
	}

	[Fact]
	public void AThrownProjectileStunsAnEnemyOnLayer10AndBreaksOnAWall ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		// part is the prefab for the pieces that a stone breaks into. stone is the prefab that the
		// player's Projectile throws.
		GameObject part = new GameObject ("part");
		part.AddComponent<Rigidbody> ();
		GameObject stone = new GameObject ("stone");          // the prefab
		stone.AddComponent<Rigidbody> ();
		stone.AddComponent<SphereCollider> ();
		stone.AddComponent<ProjectileHandler> ().part = part;
		player.AddComponent<Projectile> ().projectile = stone;
		GameObject go = Body ("Monkey", new Vector3 (5, 0, 0));
		go.tag = "Monkey";
		go.layer = 10;
		Monkey monkey = go.AddComponent<Monkey> ();
		go.SetActive (true);
		Host.Step ();

		// Fire1 held down for one frame and then released throws one stone. 0.3 seconds later its
		// clone flies at (10, 5, 0).
		Host.ButtonDown ("Fire1");
		Host.Step ();
		Host.ButtonUp ("Fire1");
		Host.Run (0.3f);
		GameObject thrown = GameObject.Find ("stone(Clone)");
		Assert.Equal (new Vector3 (10, 5, 0), thrown.rigidbody.velocity);
		Assert.Equal (0.5f, thrown.transform.position.x, 3);
		// A hit on the layer-10 monkey stuns it, and by the next frame the stone's clone is gone.
		thrown.SendMessage ("OnCollisionEnter", Hit (go, go.transform.position));
		Assert.True (monkey.isDizzy);
		Host.Step ();
		Assert.Null (GameObject.Find ("stone(Clone)"));

		// After a 1.5-second wait, this throw holds Fire1 down without releasing it.
		Host.Run (1.5f);
		Host.ButtonDown ("Fire1");
		Host.Run (0.3f);
		thrown = GameObject.Find ("stone(Clone)");
		// A hit on a plain object at (3, 1, 0) removes the stone.
		thrown.SendMessage ("OnCollisionEnter", Hit (new GameObject ("Wall"), new Vector3 (3, 1, 0)));
		Host.Step ();
		Assert.Null (GameObject.Find ("stone(Clone)"));
		Assert.NotNull (GameObject.Find ("part(Clone)"));     // pieces fly off the wall
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MiniGameCountsOrangesScoresHitsMovesPlatformsBySettingsAndFinishesWithStars ()
	{
		// The minigame scene is loaded before the level core is built.
		Application.LoadLevel ("minigame");
		Host.Step ();
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		Settings.mapStarted = true;
		player.GetComponent<BotCtrl> ().coinAudio = new AudioClip ("coin", 0.5f);
		// There are two oranges in all, so two throws use them up.
		BabyGameSettings.totalOranges = 2;
		new GameObject ("Sounds").AddComponent<Sounds> ();
		GameObject platform = Inactive ("Platform");
		PlatformMotion motion = platform.AddComponent<PlatformMotion> ();
		// The first platform moves along +x and carries both targets, tagged Bee on layer 10. The
		// second platform has none.
		motion.direction = Vector3.right;
		GameObject[] targets = new GameObject [2];
		for (int i = 0; i < 2; i++) {
			targets [i] = Inactive ("Target" + i, platform.transform);
			targets [i].tag = "Bee";
			targets [i].layer = 10;
			targets [i].AddComponent<BoxCollider> ().isTrigger = true;
			targets [i].SetActive (true);
		}
		PlatformMotion second = Inactive ("Platform2").AddComponent<PlatformMotion> ();
		GameObject settings = Inactive ("BabyGameSettings");
		BabyGameInit init = settings.AddComponent<BabyGameInit> ();
		init.platforms = new [] { motion, second };
		// The settings give the first platform movement type 4 and speed 2. The platform has taken
		// them on by the time of the first checks.
		init.platformTypes [0] = 4;
		init.platformSpeed [0] = 2;
		GameObject hud = Inactive ("HUD");
		hud.tag = "Controls";
		UIControls controls = hud.AddComponent<UIControls> ();
		// The HUD runs in mini-game mode with the settings object and the labels it writes.
		controls.miniGame = true;
		controls.BGSettings = settings;
		controls.scoreLabel = new GameObject ("score-lbl");
		controls.timeLabel = new GameObject ("time-lbl");
		controls.scoreLabel.AddComponent<UILabel> ();
		controls.timeLabel.AddComponent<UILabel> ();
		controls.platformsLabel = new GameObject ("platforms-lbl");
		controls.platformsLabel.AddComponent<UILabel> ();
		controls.sizeLabel [0] = new GameObject ("size1-lbl");
		controls.sizeLabel [0].AddComponent<UILabel> ();
		GameObject finishPanel = new GameObject ("Finish (C)");
		finishPanel.AddComponent<UIAnchor> ();
		GameObject[] stars = { new GameObject ("flag-star"), new GameObject ("diamond-star"), new GameObject ("collectibles-star") };
		GameObject ui = Inactive ("FinishUI");
		// The finish popup runs in mini-game mode, and its panel and stars are plain scene
		// objects.
		ui.AddComponent<FinishUI> ().miniGame = true;
		GameObject orange = new GameObject ("orange");          // the prefab
		orange.AddComponent<Rigidbody> ();
		orange.AddComponent<SphereCollider> ();
		orange.AddComponent<ProjectileHandler2> ();
		player.AddComponent<Projectile2> ().projectile = orange;
		// A layer-11 trigger, used below as the place where a thrown orange misses.
		GameObject miss = new GameObject ("Miss");
		miss.layer = 11;
		miss.AddComponent<BoxCollider> ().isTrigger = true;
		platform.SetActive (true);
		settings.SetActive (true);
		hud.SetActive (true);
		ui.SetActive (true);
		// Half a second at speed 2 is 1 unit, past the 0.8 checked. At the start only the first
		// target is shown.
		Host.Run (0.5f);
		Assert.Equal (4, motion.movementType);
		Assert.True (platform.transform.position.x > 0.8f, "moves at the panel's speed: " + platform.transform.position);
		Assert.True (targets [0].activeSelf && !targets [1].activeSelf);
		// None of these buttons is in the scene, so Click makes each one by name on its first use.
		for (int i = 0; i < 3; i++)
			Click ("SubPlatformsBtn");      // the panel: one platform in play, of size 2
		Click ("AddSize1Btn");
		Assert.True (platform.activeSelf && !second.gameObject.activeSelf);
		// The size button's effect shows as a scale of (2, 2, 2) on the first platform.
		Assert.Equal (new Vector3 (2, 2, 2), platform.transform.localScale);

		// One throw uses one orange. Its hit on target 0 adds MINIGAME_HIT_COINS to both the
		// mini-game score and the coin total.
		Host.ButtonDown ("Fire1");
		Host.Step ();
		Host.ButtonUp ("Fire1");
		Host.Run (0.3f);
		Assert.Equal (1, BabyGameSettings.usedOranges);
		GameObject thrown = GameObject.Find ("orange(Clone)");
		thrown.SendMessage ("OnTriggerEnter", targets [0].collider);
		Assert.Equal (Settings.MINIGAME_HIT_COINS, BabyGameSettings.score);
		Assert.Equal (Settings.MINIGAME_HIT_COINS, CoinManager.GetInstance ().GetTotalCoins ());
		// A second later the hit target gives way to the next one. One hit from one throw is 100 %
		// accuracy.
		Host.Run (1f);
		Assert.True (!targets [0].activeSelf && targets [1].activeSelf);   // the next target
		Assert.Equal (100, BabyGameSettings.accuracyPercentage);

		// The second orange is sent into the miss trigger, so one hit from two throws is 50 %.
		// Pressing Fire1 again with no oranges left uses none, and the game is finished.
		Host.ButtonDown ("Fire1");
		Host.Step ();
		Host.ButtonUp ("Fire1");
		Host.Run (0.3f);
		GameObject.Find ("orange(Clone)").SendMessage ("OnTriggerEnter", miss.collider);
		Host.ButtonDown ("Fire1");
		Host.Run (1f);
		Assert.Equal (2, BabyGameSettings.usedOranges);    // no orange left
		Assert.Equal (50, BabyGameSettings.accuracyPercentage);
		Assert.True (BabyGameSettings.gameFinished);
		Host.Run (5f);
		Assert.True (stars [0].activeSelf && stars [1].activeSelf && !stars [2].activeSelf);   // 50%: two stars of three
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PickedStrawberryOrGemRaisesItsScoreAndEventAndAHitDropsAStrawberry ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		// After one frame there is one Coin(Clone) and totalScore is 1.
		GameObject guide = new GameObject ("guide");
		guide.tag = "coin_guide";
		guide.AddComponent<CoinGuide> ().positiveDirection = true;
		guide.transform.position = new Vector3 (3, 1, 0);
		GameObject gem = new GameObject ("gem");
		gem.AddComponent<SphereCollider> ().isTrigger = true;
		gem.AddComponent<Coin> ().isGem = true;
		int strawberries = 0, gems = 0;
		Coin.OnStrawberryCollected += () => strawberries++;
		Coin.OnGemCollected += () => gems++;
		Host.Step ();
		GameObject coin = GameObject.Find ("Coin(Clone)");
		Assert.Equal (1, Registry.totalScore);

		// The strawberry and the gem each raise their own score and event once. Entering the same
		// strawberry again adds nothing.
		coin.SendMessage ("OnTriggerEnter", player.collider);
		gem.SendMessage ("OnTriggerEnter", player.collider);
		coin.SendMessage ("OnTriggerEnter", player.collider);   // once only
		Assert.Equal (1, Registry.score);
		Assert.Equal (1, Registry.score2);
		Assert.Equal (1, strawberries);
		Assert.Equal (1, gems);
		Host.Run (1f);
		Assert.False (coin.activeSelf);                          // flew off and hid

		GameObject enemy = new GameObject ("Enemy");
		enemy.transform.position = new Vector3 (2, 0, 0);
		// A hit from an enemy at x 2 costs the strawberry: the score drops to 0 and the Registry's
		// drop coin shows. It then jumps to x below -1, away from the enemy, and counts again when
		// picked up.
		player.GetComponent<CallaNixObject> ().ExecuteCommand ("Hit", enemy);
		Assert.Equal (0, Registry.score);
		Assert.True (Registry.dropCoin.activeSelf);
		Host.Run (1f);
		Assert.True (Registry.dropCoin.transform.position.x < -1f, "jumps away from the enemy: " + Registry.dropCoin.transform.position);
		Registry.dropCoin.SendMessage ("OnTriggerEnter", player.collider);
		Assert.Equal (1, Registry.score);                       // picked up again

		// Touching a hand-tagged collider makes the stick a child of the hand, placed at the
		// hand's position.
		GameObject hand = new GameObject ("hand");
		hand.tag = "hand";
		hand.AddComponent<BoxCollider> ();
		hand.transform.position = new Vector3 (5, 2, 0);
		GameObject stick = new GameObject ("stick");
		stick.AddComponent<PickUp> ();
		stick.SendMessage ("OnTriggerEnter", hand.collider);
		Assert.Same (hand.transform, stick.transform.parent);
		Assert.Equal (hand.transform.position, stick.transform.position);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlatformsCarryThePlayerAndDecorFollowsItsFields ()
	{
		GameObject player = Level (out GameObject scene);
		scene.SetActive (true);
		Host.Step ();
		GameObject platform = new GameObject ("Platform");
		// Both movers start at (0, 5, 0). One frame at 90 brings each to (0, 4, 0).
		platform.transform.position = new Vector3 (0, 5, 0);
		platform.AddComponent<CircleMovement> ().speed = 90;    // degrees a frame
		GameObject ring = new GameObject ("Ring");
		ring.transform.position = new Vector3 (0, 5, 0);
		ring.AddComponent<CircularMovement> ().speed = 90;
		Host.Step ();
		Assert.True (Vector3.Distance (new Vector3 (0, 4, 0), platform.transform.position) < 0.01f, "a quarter turn: " + platform.transform.position);
		Assert.True (Vector3.Distance (new Vector3 (0, 4, 0), ring.transform.position) < 0.01f, "a quarter turn: " + ring.transform.position);
		// Entering the platform's trigger parents the player to the platform, and leaving the
		// trigger unparents it.
		platform.SendMessage ("OnTriggerEnter", player.collider);
		Assert.Same (platform.transform, player.transform.parent);
		platform.SendMessage ("OnTriggerExit", player.collider);
		Assert.Null (player.transform.parent);

		// The camera is in front of the sign and above it, so the sign stays rendered.
		Camera.main.transform.position = new Vector3 (0, 10, -10);
		GameObject sign = new GameObject ("Sign");
		sign.AddComponent<MeshRenderer> ();
		sign.AddComponent<BillboardLaub> ();
		GameObject box = new GameObject ("Box");
		box.AddComponent<MeshRenderer> ();
		// With visible false, ObjCtrl's renderer is off a frame later. Setting destroy removes the
		// object within the next frame.
		box.AddComponent<ObjCtrl> ().visible = false;
		GameObject npc = Inactive ("Npc");
		// The Animator has three layers. After a frame, layer 1 is at weight 1 and layer 2 is at
		// the emotion value, 0.5.
		npc.AddComponent<Animator> ().layerCount = 3;
		npc.AddComponent<AnimLayerSwich> ().emotion = 0.5f;
		npc.AddComponent<AnimTriggers> ();
		npc.SetActive (true);
		Host.Step ();
		Assert.True (sign.renderer.enabled);
		Assert.Equal (180f, sign.transform.eulerAngles.y, 1);   // faces the camera, upright
		Assert.Equal (0f, sign.transform.eulerAngles.x, 1);
		// With the camera at z 10 looking down +z, the sign at the origin is behind it.
		Camera.main.transform.position = new Vector3 (0, 0, 10);
		Camera.main.transform.rotation = Quaternion.identity;
		Host.Step ();
		Assert.False (sign.renderer.enabled);                   // behind the camera
		Assert.False (box.renderer.enabled);
		box.GetComponent<ObjCtrl> ().destroy = true;
		Host.Step ();
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True (box == null);
		Animator anim = npc.GetComponent<Animator> ();
		Assert.Equal (1f, anim.GetLayerWeight (1));
		Assert.Equal (0.5f, anim.GetLayerWeight (2));
		// A collider on an object named JumpTrigger sets JumpDown when it enters. The exit, sent
		// with the same collider found by name, clears it.
		npc.SendMessage ("OnTriggerEnter", new GameObject ("JumpTrigger").AddComponent<BoxCollider> ());
		Assert.True (anim.GetBool ("JumpDown"));
		npc.SendMessage ("OnTriggerExit", GameObject.Find ("JumpTrigger").collider);
		Assert.False (anim.GetBool ("JumpDown"));
		Assert.Empty (Host.Errors);
	}
}
