// 002_part: the galleries and the orbit camera, driven by arrow keys, LaGUI's buttons, mouse drags and frames.
using UnityEngine;
using Xunit;

public class GalleryTests : HostTest
{
	/// <summary>
	/// Makes one new, active GameObject for each name and returns their transforms in the same
	/// order. These are the models that a gallery's objectCount lays out; an empty name list gives
	/// an empty array.
	/// </summary>
	static Transform[] Models (params string[] names)
	{
		Transform[] models = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++)
			models [i] = new GameObject (names [i]).transform;
		return models;
	}

	/// <summary>
	/// Compares positions with a tolerance of 0.01, because eased motion rarely lands exactly on a
	/// slot. When it fails, the message shows both vectors.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Adds LaGUI to the camera with a skin and all four arrow textures set, so that its arrow
	/// buttons are drawn and can be clicked. It returns the same camera object, so SetActive can be
	/// chained onto the call.
	/// </summary>
	static GameObject GuiSkinned (GameObject camera)
	{
		LaGUI gui = camera.AddComponent<LaGUI> ();
		gui.s1 = new GUISkin ();
		gui.arrowBtnL = gui.arrowBtnR = gui.arrowBtnU = gui.arrowBtnD = new Texture2D (25, 25);
		return camera;
	}

	[Fact]
	public void CarouselStepsOneSlotEasedByKeyAndByButtonAndTurnsEvenlyOnAutoRotate ()
	{
		// The camera starts inactive, so objectCount is already in place when the component wakes.
		GameObject camera = Inactive ("Main Camera");
		Carousel carousel = camera.AddComponent<Carousel> ();
		carousel.objectCount = Models ("m0", "m1", "m2", "m3");
		GuiSkinned (camera).SetActive (true);
		// The ring is found by name once the camera is active. Slot zero is at the origin, and
		// child 0 starts there.
		Transform ring = GameObject.Find ("carousel").transform;
		Near (Vector3.zero, ring.GetChild (0).position);

		// One right-arrow press moves every model by one slot. After ten frames, child 3 is still
		// only partway to the origin (x below -0.5, z above 0.5). After fifty frames it is at the
		// origin, and child 0 has moved on to (10, 0, 10).
		Host.Press (KeyCode.RightArrow);
		Host.Step (10);
		Vector3 halfway = ring.GetChild (3).position;
		Assert.True (halfway.x < -0.5f && halfway.z > 0.5f, "eased, not jumped: " + halfway);
		Host.Step (40);
		Near (Vector3.zero, ring.GetChild (3).position);
		Near (new Vector3 (10, 0, 10), ring.GetChild (0).position);

		Host.Click (new Vector2 (10, 380));    // LaGUI's left arrow: MoveBackward
		Host.Step (50);
		// MoveBackward undoes the right step and brings child 0 back to the origin.
		Near (Vector3.zero, ring.GetChild (0).position);

		carousel.autoRotate = true;
		carousel.carouselSpeed = 20;           // half a radian a second: a quarter turn in pi seconds
		// Thirty frames of pi/30 seconds each add up to pi seconds, which is a quarter turn. That
		// lands the ring on the same slots as the single right step did.
		Host.Step (30, Mathf.PI / 30);
		Near (Vector3.zero, ring.GetChild (3).position);
		Near (new Vector3 (10, 0, 10), ring.GetChild (0).position);
	}

	/// <summary>
	/// The test runs once with a wide spacing and once with a narrow one, so the slots are checked
	/// as multiples of objectSpacing rather than as fixed units.
	/// </summary>
	[Theory]
	[InlineData (5f)]
	[InlineData (0.5f)]
	public void FilmstripStepsTheRowAndWraps (float spacing)
	{
		GameObject camera = Inactive ("Main Camera");
		Filmstrip strip = camera.AddComponent<Filmstrip> ();
		strip.objectCount = Models ("m0", "m1", "m2", "m3");
		strip.objectSpacing = spacing;
		camera.SetActive (true);
		Host.Step ();
		Transform row = GameObject.Find ("filmstrip").transform;
		// These are the start slots, in units of spacing, of children 0 to 3 along x.
		float[] before = { 0, 1, -2, -1 };
		for (int i = 0; i < 4; i++)
			Near (new Vector3 (before [i] * spacing, 0, 0), row.GetChild (i).localPosition);

		// After one right step, each child moves up one slot and the child at +1 wraps around to
		// -2. For example, child 0 goes from 0 to 1 and child 1 goes from 1 to -2.
		Host.Press (KeyCode.RightArrow);
		Host.Step (60);
		float[] after = { 1, -2, -1, 0 };
		for (int i = 0; i < 4; i++)
			Near (new Vector3 (after [i] * spacing, 0, 0), row.GetChild (i).localPosition);
	}

	[Fact]
	public void SwapReplacesTheModelOnAStepByItsTimerAndOnChangePlayer ()
	{
		GameObject camera = Inactive ("Main Camera");
		Swap swap = camera.AddComponent<Swap> ();
		swap.objectCount = Models ("A", "B", "C");
		GuiSkinned (camera).SetActive (true);
		// Only the current model exists as a clone, and A's clone is already there right after
		// activation.
		Assert.NotNull (GameObject.Find ("A(Clone)"));

		Host.Click (new Vector2 (1010, 380));  // LaGUI's right arrow: MoveForward
		// One frame is enough for A's clone to be gone and B's clone to exist.
		Host.Step ();
		Assert.Null (GameObject.Find ("A(Clone)"));
		Assert.NotNull (GameObject.Find ("B(Clone)"));
		// The left arrow steps back from B to A.
		Host.Press (KeyCode.LeftArrow);
		Host.Step ();
		Assert.NotNull (GameObject.Find ("A(Clone)"));

		swap.autoSwap = true;
		swap.swapDelay = 1;
		// With a one-second delay, a 1.1-second run lets only one delay pass, so A is replaced by
		// B and not by C.
		Host.Run (1.1f);
		Assert.Null (GameObject.Find ("A(Clone)"));
		Assert.NotNull (GameObject.Find ("B(Clone)"));

		// ChangePlayer picks index 2 of objectCount, which is C, directly.
		swap.ChangePlayer (2);
		Host.Step ();
		Assert.Null (GameObject.Find ("B(Clone)"));
		Assert.NotNull (GameObject.Find ("C(Clone)"));
	}

	[Fact]
	public void OrbitCameraTurnsOnLeftDragAndZoomsOnRightDrag ()
	{
		GameObject camera = Inactive ("Main Camera");
		Carousel carousel = camera.AddComponent<Carousel> ();
		carousel.objectCount = Models ("m0");
		// The orbit camera is locked to the carousel. The pivot it turns is the object named
		// "cam". The camera starts at (0, 1.71, -4.70), which is 5 units from the origin (1.71² +
		// 4.70² ≈ 25).
		camera.AddComponent<CameraController2> ().lockTo = LockTo.carousel;
		camera.SetActive (true);
		Host.Step ();
		Transform pivot = GameObject.Find ("cam").transform;
		Near (new Vector3 (0, 1.71f, -4.70f), camera.transform.position);

		// A left drag of 100 pixels to the right, with down, move and up each in its own frame,
		// turns the pivot to a yaw of 25 degrees.
		Host.MouseDown (0, new Vector3 (100, 100, 0));
		Host.Step ();
		Host.MouseMove (new Vector3 (200, 100, 0));
		Host.Step ();
		Host.MouseUp (0, new Vector3 (200, 100, 0));
		Host.Step ();
		Assert.Equal (25f, pivot.eulerAngles.y, 2);

		// A right drag of 100 pixels upward zooms the camera in from 5 units to 4 units from the
		// origin.
		Host.MouseDown (1, new Vector3 (200, 100, 0));
		Host.Step ();
		Host.MouseMove (new Vector3 (200, 200, 0));
		Host.Step ();
		Host.MouseUp (1, new Vector3 (200, 200, 0));
		Host.Step ();
		Assert.Equal (4f, Vector3.Distance (Vector3.zero, camera.transform.position), 2);
		Assert.Empty (Host.Errors);
	}
}
