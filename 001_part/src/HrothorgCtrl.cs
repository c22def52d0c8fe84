/*
 * A Unity boss controller that drives a rigidbody along one world axis (X or Z) and turns it
 * around with tweened yaw flips. FixedUpdate reads keyboard, virtual-stick and Left/Right button
 * input, but replaces the horizontal value with a chase speed while the boss is active. It then
 * sets velocity along moveAxis, pins the other coordinate, snaps the facing, casts forward and
 * back rays, and clamps the fall speed. Update performs the turnarounds that h or flip_fw request,
 * counts down disabled controls and repeats the main sound. Hit starts a scale tween chain that
 * ends by firing finishTrigger.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class HrothorgCtrl : CallaNixObject
{
	#region Extended Variables
	public float DirectionDampTime = .15f;
	public float AnimSpeed = 1.2f;
	public float MoveSpeed = 1.5f;
	public float rotSpeed = 90f;
	public float JumpHeight = 70f;
	private const int IS_HIT_FRAMES_COUNT = 3;
	#endregion
	
	[System.NonSerialized]
	private CapsuleCollider col;
	
	float h;
	float v;

	public Transform target;
	public GameObject chicken;
	public GameObject finishTrigger;
	
	public float h_buffer;
	public bool checkBuffer;
	
	// Curves.
	public bool useCurves = false;
	
	// Flip variables.
	private bool flip_fw = false;
	[HideInInspector] public float deltaX;
	[HideInInspector] public float deltaZ;
	public float yRot;
	[HideInInspector] public bool isRotating = false;
	[HideInInspector] public float fromAngle;
	[HideInInspector] public float toAngle;
	public float deltaAngle; // 90 for axis Z and 180 for axis X
	
	// Axis variables.
	public bool fw = true;
	/// <summary>
	/// Only "X" is tested anywhere; any other value is handled as Z-axis movement.
	/// </summary>
	public string moveAxis = "Z";
	public bool positiveDirection = true;
	
	public float speed = 5f;
	private float flipSpeed = .3f;
	/// <summary>
	/// Always +1 or -1, the product of the fw and positiveDirection signs, and used as the world
	/// sign of the ray directions; e.g. fw false with positiveDirection true gives -1.
	/// </summary>
	private int direction;
	private float directionAngle;
	
	public bool disabledControls = false;
	public float timeToEnableControls = 0;
	[HideInInspector] public float defaultSpeed;
	public int count = 0;
	
	private RaycastHit hit;
	private RaycastHit hit_fw;
	
	public bool inAir = false;
	private float tim;
	private bool enableTimer = false;
	
	private Vector3 origin;
	
	/// <summary>
	/// Both ray distances fall back to 1 when their ray hits nothing, so "nothing in range" reads
	/// the same as a hit one unit away.
	/// </summary>
	private float distanceFw = 1f;
	private float distanceBk = 1f;
	public float distanceFromGround;
	public float distanceFromGroundFw;
	public string fwRayObjTag;
	public string backRayObjTag;
	public int fwRayObjLayer = -1;
	public int backRayObjLayer = -1;
	
	private float hitAngle;

	[HideInInspector] public float thrustTime = 0f;
	public bool secondJump = false;
	
	private float colRadius;
	
	private bool isAfterEdgeAnimation;

	private bool isOnGround;

	public float velocityY;

	private int jumpFrames;
	
	private int finalMask;
	
	private int is_hit_current_frame;
	
	private bool pushBackwards;
	
	public bool isHit;
	
	private bool active;
	
	public float minDistToMoveFaster = 8f;
	public float fasterMultiplier = 2.1f;
	
	public float minVelocityY = -10f;

	void Awake ()
	{
		// These names match the public methods Hit, Activate, Deactivate, Enable and Disable
		// below.
		commandsArray = new string[] { "Hit", "Activate", "Deactivate", "Enable", "Disable" };
		
		if(gameObject.tag != "Boss")
		{
			gameObject.tag = "Boss";
		}
		
		// Set direction.
		SetDirection();
		
		// Set final mask.
		SetFinalMask();
		
		// Starting the timer at the full delay makes the first Update with playMainSnd set play
		// the sound at once.
		mainSndRepeatTimer = mainSndRepeatDelay;
	}
	
	// Use this for initialization
	void Start ()
	{
		if(Registry.player)
		{
			target = Registry.player.transform;
		}
		
		col = GetComponent<CapsuleCollider>();
		colRadius = col.radius;
		// deltaX and deltaZ hold the off-axis coordinate that CorrectPosInHAxis pins the body to
		// every physics step.
		deltaX = transform.position.x;
		deltaZ = transform.position.z;
		defaultSpeed = speed;
		deltaAngle = moveAxis == "X" ? 180f : 90f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// && binds tighter than ||, so this reads (h > 0 and facing back and no thrust) or (flip
		// requested while facing back). h is the value the last FixedUpdate left, which while
		// active has the sign of fw, or -0.05 when hit.
		if(h > 0 && fw == false && thrustTime <= 0 || flip_fw == true && fw == false)
		{
			fw = true;
			
			if(!isRotating)
			{
				fromAngle = yRot;
				// fw was just set true, so this adds 360 whenever positiveDirection is false; e.g.
				// with deltaAngle 90, a back-facing yaw of 90 becomes 450 and tweens down to 270.
				if (!positiveDirection && fw)
					fromAngle += 360;
					
				toAngle = 0 + deltaAngle + directionAngle;
				
				// iTween calls startToValue, then updateToValue with each interpolated angle, then
				// completeToValue; isRotating keeps FixedUpdate from snapping the yaw during the
				// flip.
				iTween.ValueTo(gameObject, iTween.Hash("from", fromAngle, "to", toAngle, "time", flipSpeed, "onstart", "startToValue", "oncomplete", "completeToValue", "onupdate", "updateToValue")); 
			}
			
			flip_fw = false;
		}
		else if(h < 0 && fw == true && thrustTime <= 0 || flip_fw == true && fw == true)
		{
			fw = false;
			
			if(!isRotating)
			{
				fromAngle = yRot;
				if (!positiveDirection && fw)
					fromAngle += 360;
				
				// With positiveDirection true and deltaAngle 90, the back-facing target is 180 +
				// 90 + 0 = 270.
				toAngle = 180 + deltaAngle + directionAngle;
				
				iTween.ValueTo(gameObject, iTween.Hash("from", fromAngle, "to", toAngle, "time", flipSpeed, "onstart", "startToValue", "oncomplete", "completeToValue", "onupdate", "updateToValue")); 
			}
			
			flip_fw = false;
		}
		
		if(timeToEnableControls > 0)
		{
			timeToEnableControls -= Time.deltaTime;
			if(timeToEnableControls <= 0) disabledControls = false;
		}
		else
		{
			// Holding the timer at zero keeps it from going negative once the controls are enabled
			// again.
			timeToEnableControls = 0;
		}
		
		if(playMainSnd)
		{
			mainSndRepeatTimer += Time.deltaTime;
			if(audio && mainSndRepeatTimer >= mainSndRepeatDelay)
			{
				audio.Play();
				mainSndRepeatTimer = 0f;
			}
		}
	}
	
	void FixedUpdate ()
	{
		SetDirection();
		
		float fwFloat = BoolToDirection(fw);
		float positiveDirFloat = BoolToDirection(positiveDirection);
		
		
		////////////////////////////////////////
		// Local variables
		////////////////////////////////////////
		
		float jump = 0;
		
		////////////////////////////////////////
		// Controls
		////////////////////////////////////////
		VCButtonBase jumpBut = VCButtonBase.GetInstance("A");
		VCAnalogJoystickBase dynPad = VCAnalogJoystickBase.GetInstance("stick");
		
		// Axes
		h = Input.GetAxis("Horizontal");
		v = Input.GetAxis("Vertical");
		// The virtual stick is read only when both keyboard axes are exactly zero.
		if(h == 0f && v == 0f && dynPad)
		{
			h = dynPad.AxisX;
			v = dynPad.AxisY;
		}
		
		if(h != 0f)
		{
			h_buffer = 0f;
		}
		
		bool leftPressed = false;
		VCButtonBase left = VCButtonBase.GetInstance("Left");
		if(left != null)
		{
			float val = left.HoldTime;
			if(val > 0f)
			{
				// The Left hold time is doubled before clamping but the Right one is not; e.g.
				// 0.25 s held gives h = -0.5 on the left and 0.25 on the right.
				h = -Mathf.Clamp(val * 2f, 0f, 1f);
				h_buffer = h;
				checkBuffer = false;
				leftPressed = true;
			}
			else
			{
				checkBuffer = true;
			}
		}
		
		VCButtonBase right = VCButtonBase.GetInstance("Right");
		if(right != null)
		{
			float val = right.HoldTime;
			if(val > 0f)
			{
				h = Mathf.Clamp(val, 0f, 1f);
				h_buffer = h;
				checkBuffer = false;
			}
			else
			{
				// The buffer is allowed to decay only when neither button is held.
				checkBuffer = !leftPressed;
			}
		}
		
		if(checkBuffer && h_buffer != 0f)
		{
			// The buffer moves toward zero by 3 × fixedDeltaTime per step and snaps to zero once
			// it is smaller than one step; with 0.02 s steps a buffer of 0.5 decays by 0.06 each
			// step.
			if(Mathf.Abs(h_buffer) < Time.fixedDeltaTime * 3f)
			{
				h_buffer = 0f;
			}
			else
			{
				h_buffer += h_buffer > 0f ? Time.fixedDeltaTime * -3f : Time.fixedDeltaTime * 3f;
			}
			
			h = h_buffer;
		}
		
		if(disabledControls)
		{
			h = v = 0f;
		}
		
		/////////////////////////////////////////
		// Rotating
		/////////////////////////////////////////
		directionAngle = positiveDirection ? 0f : 180f;

		// v always ends up as the magnitude of h; the vertical input read above is not kept.
		v = Mathf.Abs(h);
		
		/////////////////////////////////////////
		// Movement
		/////////////////////////////////////////
		if(jumpFrames > 0)
		{
			jumpFrames--;
		}
		
		float dist = 0f;
		// Without a target dist stays 0, which sends the code to the branch that stops horizontal
		// motion.
		if(target)
		{
			dist = Vector3.Distance(transform.position, target.transform.position);
		}
	
		if(active && dist != 0f)
		{
			// Input-derived h is discarded here; e.g. a target 12 units away with fw false gives h
			// = -2.1, and with speed 5 a velocity component of -10.5 times the positiveDirection
			// sign.
			h = (dist < minDistToMoveFaster ? .9f : fasterMultiplier) * BoolToDirection(fw);
			
			if(isHit)
				h = -.05f;
		}
		else
		{
			h = 0f;
		}
	
		// A positive thrustTime skips one velocity write and is then cleared, so the second jump's
		// 0.9 only lasts one physics step.
		if(thrustTime <= 0)
		{
			if(moveAxis == "X")
			{
				rigidbody.velocity = new Vector3(h * speed * positiveDirFloat, rigidbody.velocity.y, 0f);
			}
			else
			{
				rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, h * speed * positiveDirFloat);
			}
		}
		else if(thrustTime > 0)
		{
			thrustTime = 0;
		}
		
		/////////////////////////////////////////
		// Jump
		/////////////////////////////////////////
		if (Input.GetButtonDown("Jump") || (jumpBut && jumpBut.PressBeganThisFrame))
		{
			jump = 9.8f;
			count = 2;
		}
 
		// The first press on the ground marks the boss airborne; a press while airborne with
		// secondJump set requests a flip and a thrust step.
		if (Input.GetButtonDown("Jump") || (jumpBut && jumpBut.PressBeganThisFrame))
		{
			if(!inAir)
			{
				Debug.Log("Jump! > " + count);
				inAir = true;
				enableTimer = true;
			}
			else if(secondJump)
			{
				count = 1;
				flip_fw = true;
				thrustTime = 0.9f;
			}
		}
		
		if(count == 1)
			jump = 9.8f;
		
		CorrectPosInHAxis();
		
		if(!isRotating)
		{
			if(fw)
			{
				// e.g. facing back with positiveDirection false and deltaAngle 90 gives 180 + 90 +
				// 180 = 450, wrapped below to 90.
				yRot = 0 + deltaAngle + directionAngle;
			}
			else
			{
				yRot = 180 + deltaAngle + directionAngle; 
			}
			
			if(yRot >= 360)
				yRot -= 360;
			
			transform.eulerAngles = new Vector3(0, yRot, 0);
		}
		
		StopNearWall();
		CheckBackDistance();
		
		setAnimatorValues();
		
		// Downward speed is capped at minVelocityY, by default -10.
		if(rigidbody.velocity.y < minVelocityY)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, minVelocityY, rigidbody.velocity.z);
		}
		velocityY = rigidbody.velocity.y;
	}

	void LateUpdate()
	{
		if(chicken)
		{
			// The attached object follows 0.3 units below, with the same rotation and twice the
			// scale.
			chicken.transform.position = transform.position - new Vector3(0f, 0.3f, 0f);
			chicken.transform.rotation = transform.rotation;
			chicken.transform.localScale = transform.localScale * 2f;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Trap" && !isHit)
		{
			float jump = 9.8f;
			// With the defaults, the upward force is 70 × 9.8 = 686 per trap entry, and it is
			// skipped once the boss is hit.
			rigidbody.AddForce(Vector3.up * JumpHeight * jump);
		}
		
		if(collider.gameObject.tag == "trigger")
		{
			flip_fw = true;
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		// Touching the player or an "apelsinas" object before being hit triggers Hit and disables
		// the player's BotCtrl controls for 60 seconds.
		if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "apelsinas")
		{
			if(!isHit)
			{
				Hit();
				Registry.player.GetComponent<BotCtrl>().DisableControls(60f);
			}
		}
	}
	
	void startToValue()
	{
		isRotating = true;
	}
	
	void completeToValue()
	{
		isRotating = false;
	}
	
	void updateToValue(float newValue)
	{
		yRot = newValue;
		transform.eulerAngles = new Vector3(0, yRot, 0);
	}
	
	/// <summary>
	/// coords[0] is the new x position used when switching to Z, and coords[1] is the new z
	/// position used when switching to X.
	/// </summary>
	void ChangeAxis(float[] coords)
	{
		if(moveAxis == "X")
		{
			ChangeAxisToZ(coords[0]);
		}
		else
		{
			ChangeAxisToX(coords[1]);
		}
	}
	
	void ChangeAxisToRight0(float[] coords)
	{
		// A wall closer than 0.5 behind reverses fw first, and when the boss is facing back the
		// opposite-handed turn is taken.
		if(distanceBk < .5)
		{
			fw = !fw;
		}
		
		if(fw)
		{
			ChangeAxisToRight(coords);
		}
		else
		{
			ChangeAxisToLeft(coords);
		}
	}
	
	void ChangeAxisToRight(float[] coords)
	{
		if(moveAxis == "X")
		{
			// The Right turn toggles positiveDirection only when leaving the X axis, and the Left
			// turn only when leaving the Z axis.
			positiveDirection = !positiveDirection;
			ChangeAxisToZ(coords[0]);
		}
		else
		{
			ChangeAxisToX(coords[1]);
		}
	}
	
	void ChangeAxisToLeft0(float[] coords)
	{
		if(distanceBk < .5)
		{
			fw = !fw;
		}
		
		if(fw)
		{
			ChangeAxisToLeft(coords);
		}
		else
		{
			ChangeAxisToRight(coords);
		}
	}
	
	void ChangeAxisToLeft(float[] coords)
	{
		if(moveAxis == "X")
		{
			ChangeAxisToZ(coords[0]);
		}
		else
		{
			positiveDirection = !positiveDirection;
			ChangeAxisToX(coords[1]);
		}
	}
	
	int axis_rot_id;
	
	void ChangeAxisToZ(float xPos)
	{
		moveAxis = "Z";
		
		// Cancelling the previous tween keeps two tweens from writing deltaAngle; RotateTo
		// receives the interpolated values over 0.5 s.
		LeanTween.cancel(gameObject, axis_rot_id);
		axis_rot_id = LeanTween.value(gameObject, "RotateTo", deltaAngle, 90f, .5f);
		Debug.LogWarning(deltaAngle + " > 90");
		
		deltaX = xPos;
		// The body is nudged 0.5 along the new axis in its travel direction; e.g. fw true with
		// positiveDirection false moves it to z - 0.5.
		rigidbody.position = new Vector3(deltaX, rigidbody.position.y, rigidbody.position.z + 0.5f * BoolToDirection (fw) * BoolToDirection (positiveDirection));
		
		if(pushBackwards)
		{
			flip_fw = true;
			thrustTime = 0;
		}
	}
	
	void ChangeAxisToX(float zPos)
	{
		moveAxis = "X";
		
		LeanTween.cancel(gameObject, axis_rot_id);
		axis_rot_id = LeanTween.value(gameObject, "RotateTo", deltaAngle, 180f, .5f);
		Debug.LogWarning(deltaAngle + " > 180");
		
		deltaZ = zPos;
		rigidbody.position = new Vector3(rigidbody.position.x + 0.5f * BoolToDirection (fw) * BoolToDirection (positiveDirection), rigidbody.position.y, deltaZ);
		
		if(pushBackwards)
		{
			flip_fw = true;
			thrustTime = 0;
		}
	}
	
	void RotateTo(float degree)
	{
		deltaAngle = degree;
	}

	void CorrectPosInHAxis()
	{
		if(moveAxis == "X")
		{
			rigidbody.position = new Vector3(rigidbody.position.x, rigidbody.position.y, deltaZ);
		}
		else
		{
			rigidbody.position = new Vector3(deltaX, rigidbody.position.y, rigidbody.position.z);
		}
	}
	void StopNearWall()
	{
		// Both rays start 0.5 above the pivot; the forward ray reaches 10 units and the back ray
		// reaches 30.
		origin = transform.position + (Vector3.up * .5f);
		
		if(moveAxis == "X")
		{
			if(Physics.Raycast(origin, Vector3.right * direction, out hit_fw, 10f, finalMask))
			{
				fwRayObjTag = hit_fw.collider.gameObject.tag;
				fwRayObjLayer = hit_fw.collider.gameObject.layer;
				
				Debug.DrawLine(origin, hit_fw.point, Color.yellow);

				distanceFw = hit_fw.distance;
			}
			else
			{
				fwRayObjTag = string.Empty;
				fwRayObjLayer = -1;
				distanceFw = 1f;
			}
		}
		else
		{
			if(Physics.Raycast(origin, Vector3.forward * direction, out hit_fw, 10f, finalMask))
			{
				fwRayObjTag = hit_fw.collider.gameObject.tag;
				fwRayObjLayer = hit_fw.collider.gameObject.layer;
				
				Debug.DrawLine(origin, hit_fw.point, Color.yellow);

				distanceFw = hit_fw.distance;
			}
			else
			{
				fwRayObjTag = string.Empty;
				fwRayObjLayer = -1;
				distanceFw = 1f;
			}
		}
	}
	
	void CheckBackDistance()
	{
		origin = transform.position + (Vector3.up * .5f);
		
		if(moveAxis == "X")
		{
			if(Physics.Raycast(origin, -Vector3.right * direction, out hit_fw, 30f, finalMask))
			{
				backRayObjTag = hit_fw.collider.gameObject.tag;
				backRayObjLayer = hit_fw.collider.gameObject.layer;
				
				Debug.DrawLine(origin, hit_fw.point, Color.magenta);

				distanceBk = hit_fw.distance;
			}
			else
			{
				backRayObjTag = string.Empty;
				backRayObjLayer = -1;
				distanceBk = 1f;
			}
		}
		else
		{
			if(Physics.Raycast(origin, -Vector3.forward * direction, out hit_fw, 30f, finalMask))
			{
				backRayObjTag = hit_fw.collider.gameObject.tag;
				backRayObjLayer = hit_fw.collider.gameObject.layer;
				
				Debug.DrawLine(origin, hit_fw.point, Color.magenta);

				distanceBk = hit_fw.distance;
			}
			else
			{
				backRayObjTag = string.Empty;
				backRayObjLayer = -1;
				distanceBk = 1f;
			}
		}
		
		// A player detected behind makes the boss turn around on the next Update.
		if(backRayObjTag == "Player" && !isHit)
		{
			flip_fw = true;
		}
	}
	
	/// <summary>
	/// Returns the absolute normal component along moveAxis, giving 1 for a wall square to the path
	/// and 0 for flat ground.
	/// </summary>
	float GetHitAngle(Vector3 normal)
	{
		float n = 0f;
		
		if(moveAxis == "X")
		{
			n = Mathf.Abs(normal.x);
		}
		else
		{
			n = Mathf.Abs(normal.z);
		}
		
		return n;
	}
	
	int BoolToDirection(bool param)
	{
		return param ? 1 : -1;
	}
	
	string BoolToString(bool param)
	{
		return param ? "true" : "false";
	}
	
	string Vec3ToString(Vector3 param)
	{
		return "new Vector3 (" + param.x + "f, " + param.y + "f, " + param.z + "f)";
	}
	
	void StopHorizontalMovement()
	{
		rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);
	}
	
	public void DisableControls (float sec)
	{
		disabledControls = true;
		timeToEnableControls = sec;
	}
	
	void setAnimatorValues()
	{

	}
	
	void SetDirection()
	{
		direction = BoolToDirection(fw) * BoolToDirection(positiveDirection);
	}
	
	void SetFinalMask()
	{
		// Layer 2 is Unity's built-in Ignore Raycast layer; the mask keeps every layer except 2,
		// 14, "enemy" and "trap". A missing name gives -1, and the shift then masks out layer 31.
		int default_layer = 2;
	    int ignore_layer = 1 << 14;
		int enemyMask = 1 << LayerMask.NameToLayer("enemy");
		int trapMask = 1 << LayerMask.NameToLayer("trap");
    
        finalMask = ~(1 << default_layer | ignore_layer | enemyMask | trapMask);
	}
	
	bool IsLeftFromTarget (GameObject target)
	{
		bool isLeft;
		
		if(moveAxis == "X")
		{
			isLeft = transform.position.x < target.transform.position.x;
		}
		else
		{
			isLeft = transform.position.z < target.transform.position.z;
		}
		
		// The comparison is made in world coordinates and inverted when the boss travels the
		// negative way along the axis.
		return positiveDirection ? isLeft : !isLeft;
	}
	
	///////////////////////////////////////////////////////////////
	// User methods
	///////////////////////////////////////////////////////////////
	
	public void show (bool param)
	{
		// Toggles every Renderer on this object and its children, leaving colliders and physics
		// running.
		Component[] comps = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in comps)
		{
        	r.enabled = param;
		}
	}
	
	public GameObject swapSound;
	
	public bool playMainSnd = false;
	public float mainSndRepeatDelay = 10f;
	private float mainSndRepeatTimer;
	
	public void Hit ()
	{
		isHit = true;
		
		Hashtable optional = new Hashtable();
		optional.Add("ease", LeanTweenType.easeOutQuad);
		optional.Add("onComplete", "CompleteSmallHrothorg");
		// Tweens the scale to (1,1,1) over 2 s, and on completion LeanTween calls
		// CompleteSmallHrothorg.
		LeanTween.scale(gameObject, Vector3.one, 2f, optional);
		if(swapSound)
		{
			swapSound.GetComponent<BaseAction>().Execute();
		}
		
		// Clearing playMainSnd stops Update from replaying the sound before StopMainSnd runs.
		playMainSnd = false;
		Invoke("StopMainSnd", .1f);
	}
	
	void StopMainSnd ()
	{
		if(audio)
		{
			audio.Stop();
		}
	}
	
	void CompleteSmallHrothorg ()
	{
		// Hides the boss, shows the attached object, tweens the scale to 6 over 0.5 s and fires
		// FinishScreen 5 s later.
		show(false);
		
		if(chicken)
		{
			chicken.SetActive(true);
		}
		
		Hashtable optional = new Hashtable();
		optional.Add("ease", LeanTweenType.easeInQuad);
		LeanTween.scale(gameObject, new Vector3(6f, 6f, 6f), .5f, optional);
		Invoke("FinishScreen", 5f);
	}
	
	void FinishScreen ()
	{
		if(finishTrigger)
		{
			finishTrigger.GetComponent<CallaNixObject>().ExecuteCommand("Execute", null);
		}
	}
	
	public void Activate ()
	{
		active = true;
	}
	
	public void Deactivate ()
	{
		active = false;
	}
	
	public void Enable ()
	{
		transform.position += new Vector3(-5f, 10f, 0f);
		// The shift in deltaX matches the position shift, so on the Z axis CorrectPosInHAxis does
		// not snap the boss back.
		deltaX -= 5f;
		show(true);
	}
	
	public void Disable ()
	{
		show(false);
		
		if(chicken)
		{
			chicken.SetActive(false);
		}
	}
}
