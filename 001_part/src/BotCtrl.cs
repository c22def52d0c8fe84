/*
 * Drives a physics-based player character that runs along one world axis at a time (X or Z),
 * jumps, wall-slides and wall-jumps, hangs from ropes and edges, and can be turned onto the other
 * axis. Update handles facing flips (tweened through iTween callbacks), control lock timers,
 * hit-animation frames and escalator slowdown. FixedUpdate reads keyboard, on-screen button,
 * joystick, screen-half and gesture input into h, sets velocity, applies jump forces, then
 * raycasts ground, wall and edge distances and feeds the results to the Animator and Registry. The
 * helper raycast methods share the hit, hit_fw and origin fields and the distanceFw, distanceBk
 * and isOnGround state, so FixedUpdate's call order matters. Spawn and checkpoint poses are stored
 * in and restored from Registry.playerData slots.
 */
using UnityEngine;

[RequireComponent(typeof (CapsuleCollider))]
[RequireComponent(typeof (Animator))]
[RequireComponent(typeof (Rigidbody))]
public class BotCtrl : RedBeeObject
{
    private const float COLL_HEIGHT     = 1.2f;
    private const float COLL_CENTER_Y   = 0.55f;
    private const float SPEED_NEAR_BOX  = 0.375f;
    /// <summary>
    /// Number of Update frames the IsHit animator bool stays set after Hit.
    /// </summary>
    private const int   IS_HIT_FRAMES_COUNT = 3;
    /// <summary>
    /// Seconds that must pass after one landing sound before another can play.
    /// </summary>
    private const float GROUND_AUDIO_DELAY  = 1f;
    
    /// <summary>
    /// Which side a grabbed edge faces; set by SetEdgeFacing and compared with h to decide between
    /// climbing up and letting go.
    /// </summary>
    public enum edgeEnum
    {
        Right,
        Left,
        None
    }
    
    // Animator variables
    public float DirectionDampTime = .15f;
    public float AnimSpeed = 1.2f;
    public float MoveSpeed = 0.5f;

    // General variables
    [System.NonSerialized]
    protected Animator animator;
    public int id;
    public float JumpHeight = 70.0f;
    public bool fw = true;
    /// <summary>
    /// Either "X" or "Z"; every movement, raycast and position-pinning method branches on this
    /// string.
    /// </summary>
    public string moveAxis = "Z";
    /// <summary>
    /// Whether moving forward goes toward the positive end of moveAxis; combined with fw into
    /// direction.
    /// </summary>
    public bool positiveDirection = true;
    public float speed = 3f;
    public float rotSpeed = 90f;
    /// <summary>
    /// Seconds the iTween facing flip takes.
    /// </summary>
    private float flipSpeed = 0.3f;
    private float distanceFw = 1f;
    private float distanceBk = 1f;
    /// <summary>
    /// Forward distance under which the wall push-back and velocity stop apply.
    /// </summary>
    private float minDistFromWall = 0.4f;
    /// <summary>
    /// Target gap to the wall while sliding down it.
    /// </summary>
    private float minDistOnWall = 0.21f;
    private wallEnum wallSlide = wallEnum.None;
    public edgeEnum edgeFacing = edgeEnum.None;
    /// <summary>
    /// Lowest vertical velocity allowed; FixedUpdate clamps falls to this.
    /// </summary>
    public float minVelocityY =  -10f;
    public int fwRayObjLayer = -1;
    public int backRayObjLayer = -1;
    public float SPEED_IN_WATER = 0.5f;

    // Collider
    private CapsuleCollider col;

    // Player Movement Controls
    private float h;
    private float v;
    /// <summary>
    /// Last non-zero h from button, screen or gesture input; decays after release so movement eases
    /// out.
    /// </summary>
    private float h_buffer;
    private bool checkBuffer;
    
	//Animator state information
	private AnimatorStateInfo baseCurrentState; 	//Layer 0, the main one
	private AnimatorStateInfo baseNextState;
    private AnimatorStateInfo otherMovesCurrentState; //Layer 1, to parallel animations.

    // Move around a corner variables
    public bool useCurves;
    private Transform grabbableObj;
    
    // Variables for facing direction
    private bool flip_fw = false;
    [HideInInspector]
    public float deltaX;
    [HideInInspector]
    public float deltaZ;
    /// <summary>
    /// Current yaw in degrees, written directly or by the iTween update callback.
    /// </summary>
    public float yRot = 0.0f;
    [HideInInspector]
    public bool isRotating;
    [HideInInspector]
    public float fromAngle;
    [HideInInspector]
    public float toAngle;
    public float deltaAngle;
    /// <summary>
    /// Signed travel sign along moveAxis, the product of fw and positiveDirection signs: fw false
    /// with positiveDirection false gives 1.
    /// </summary>
    public int direction = 1;
    /// <summary>
    /// 0 or 180 degrees, added to yaw when positiveDirection is false.
    /// </summary>
    private float directionAngle;
    /// <summary>
    /// Set when the axis or pose changes; the next FixedUpdate that is not mid-rotation tells the
    /// main camera to rotate.
    /// </summary>
    private bool preparedToChangeCameraRotation;

    // Prevent Controls
    public bool disabledControls = false;
    /// <summary>
    /// Countdown in seconds before controls re-enable; values of 1000 or more never count down.
    /// </summary>
    public float timeToEnableControls = 0f;

    // Stop near the box
    [HideInInspector]
    public float defaultSpeed;

    // Turn on/off analog joystick
    public bool useAnalogJoystick = false;
    
    // Platformer controls
    public bool usePlatformerControls = false;
    /// <summary>
    /// Fixed steps spent in the air since the jump press; the jump impulse is applied when it
    /// equals 1.
    /// </summary>
    public int count = 0;
    private RaycastHit hit, hit_fw;
    public bool inAir = false;
    /// <summary>
    /// Seconds since the jump press; landing is only accepted once it exceeds 0.2.
    /// </summary>
    private float tim = 0f;
    private bool enableTimer = false;
    private Vector3 origin;
    public float distanceFromGround = 0f;
    public float distanceFromGroundFw = 0f;
    private float hitAngle;
    private float groundAngle;

    // Air jump
    [HideInInspector]
    public float thrustTime = 0f;
    public bool secondJump = false;
    /// <summary>
    /// True while sliding down a wall but still farther than the target gap, so PushFromWall moves
    /// the body toward it.
    /// </summary>
    private bool pushToMinDist = false;

    // Escalator
    [HideInInspector]
    public float escalatorSpeed = 0f;
    [HideInInspector]
    public bool slowDownEscalatorSpeed = false;
    private float tmpEscalatorSpeed = 0f;

    // Jump in full wall position to avoid wall climb
    private bool isFullOnWall = false;

    // Collider radius for single and double bee
    private float colRadius;

    // Start jump animation near edge
    private bool isNearEdge = false;

    // Limits height after "prie krasto" animation
    private bool isAfterEdgeAnimation = false;
    private bool isOnGround = false;
    private bool isNearWall = false;
    public bool isNearBox = false;
    public bool isOnEdge = false;
    
    // Vars for hanging
    [HideInInspector]
    public bool isHanging = false;
    public Transform hangObj;
    public bool isInTunnel = false;
    public bool isInWater = false;
    public float velocityY;

    // Used to check jump frames count for animator
    private int jumpFrames = 0;

    // Names of objects for move stopping
    public string fwRayObjTag;
    public string backRayObjTag;
    private int finalMask;

    // Smoke dust on jump
	private GameObject smoke;
    private ParticleSystem smokePS;

    // Used for normalize drop after damage
    private int is_hit_current_frame = 0;
    /// <summary>
    /// When true, ForceInJump pushes opposite to direction, away from whatever caused the hit.
    /// </summary>
    private bool pushBackwards = false;
    public bool isHit = false;
    [HideInInspector]
    public bool isDizzy = false;
    
    // Audio section
    public AudioClip coinAudio;
    public AudioClip cardAudio;
    public AudioClip keyAudio;
    public AudioClip ouchAudio;
    public AudioClip breakAudio;
    public AudioClip pickAudio;
    public AudioClip jumpAudio;
    public AudioClip groundAudio;
    private float groundAudioDelay = GROUND_AUDIO_DELAY;
    
    private float coinPitch = 1f;

    // Controls section
    private float leftBtnHoldTime;
    private float rightBtnHoldTime;
    public float leftSideHoldTime;
    public float rightSideHoldTime;

    // Vars for KINECT controls
    private float goRight = 0f;
    private float goRightTime = 0f;
    private float goLeft = 0f;
    private float goLeftTime = 0f;

    private void Awake ()
    {
		// The three names match this class's public methods Hit, DizzyOn and DizzyOff.
		commandsArray = new string[]{"Hit", "DizzyOn", "DizzyOff"};
		// Chek object tag
		if (gameObject.tag != "Player") {
			gameObject.tag = "Player";
		}

        // direction and the raycast mask must exist before any physics step uses them.
        SetDirection ();
        SetFinalMask ();
    }

    void Start () {
        animator = GetComponent<Animator> ();
        animator.speed = AnimSpeed;
		
		// Check animator has 2 layers, set second layer prioritet
		if (animator.layerCount > 1) {
			animator.SetLayerWeight (1, 1f);
		}

        col = (CapsuleCollider)GetComponent("CapsuleCollider");
        colRadius = col.radius;

        // The capsule shape is forced to fixed values regardless of the prefab.
        col.center = new Vector3 (0, COLL_CENTER_Y, 0);
        col.height = COLL_HEIGHT;
        // Spawn coordinates become the pinned off-axis values that CorrectPosInHAxis enforces.
        deltaX = transform.position.x;
        deltaZ = transform.position.z;
        defaultSpeed = speed;

        // Interpolation smooths rendering because position is also set directly in FixedUpdate.
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        // Facing yaw on the X axis is offset by 90 degrees from the Z axis.
        deltaAngle = moveAxis == "X" ? 90f : 0f;
        
        // Fills save slot 0 with the spawn pose if it is empty, so resetPlayerData has something
        // to restore.
        savePlayerData ();
        updateRegistry ();
        
        groundAudioDelay = GROUND_AUDIO_DELAY;
        
        if(audio) {
            audio.pitch = Settings.FOOTSTEPS_PITCH;
        }
    }

    void Update () {
        // Turns to face forward when input points forward and no forced thrust is active, or when
        // a wall jump requested a flip through flip_fw.
        if ((h > 0 && fw == false && thrustTime <= 0f) || (flip_fw == true && fw == false)) {
            fw = true;
            // A flip already in progress is not restarted; fw still changes so the next flip
            // targets the new side.
            if (!isRotating) {
                fromAngle = yRot;
                if (!positiveDirection && fw) {
                    fromAngle += 360f;
                }
                // Target yaw is the forward angle plus axis and direction offsets; for example on
                // X with positiveDirection false it is 0 + 90 + 180 = 270.
                toAngle = 0f + deltaAngle + directionAngle;
                // iTween calls startToValue, updateToValue and completeToValue on this object,
                // which drive yRot and isRotating over flipSpeed seconds.
                iTween.ValueTo (gameObject, iTween.Hash (
                    "from", fromAngle,
                    "to", toAngle,
                    "time", flipSpeed,
                    "onstart", "startToValue",
                    "oncomplete", "completeToValue",
                    "onupdate", "updateToValue"
                ));
            }
            Registry.returnActiveAxis ();
            flip_fw = false;
        }
        else if ((h < 0 && fw == true && thrustTime <= 0f) || (flip_fw == true && fw == true)) {
            fw = false;
            if (!isRotating) {
                fromAngle = yRot;
                if (!positiveDirection && fw) {
                    fromAngle += 360f;
                }
                // Facing backward adds 180 to the same offsets.
                toAngle = 180f + deltaAngle + directionAngle;
                iTween.ValueTo (gameObject, iTween.Hash (
                    "from", fromAngle,
                    "to", toAngle,
                    "time", flipSpeed,
                    "onstart", "startToValue",
                    "oncomplete", "completeToValue",
                    "onupdate", "updateToValue"
                ));
            }
            Registry.returnActiveAxis ();
            flip_fw = false;
        }

        if (distanceFromGround - 0.5f > 0.05 ) {
            var velocity = rigidbody.velocity;
            if (Mathf.Abs (velocity.y) < 0.01f && !isHanging && !isInTunnel) {
                if (Registry._debug) Debug.Log ("Velocity bug! > " + Time.time);
                col.height = COLL_HEIGHT;
            }
        }

        col.height = COLL_HEIGHT;
        checkWallSlide ();
        
        // Counts down timed locks; the upper bound keeps the default 1000-second lock from
        // DisableControls from expiring on its own.
        if (timeToEnableControls > 0f && timeToEnableControls < 1000f) {
            timeToEnableControls -= Time.deltaTime;
        } else if (timeToEnableControls <= 0f) {
            timeToEnableControls = 0f;
            // A dizzy player stays locked even after the timer runs out, until DizzyOff.
            if (!isDizzy) {
                disabledControls = false;
            }
        }

        if (is_hit_current_frame > 0) {
            if (is_hit_current_frame == IS_HIT_FRAMES_COUNT - 1) {
                Debug.Log ("Player velocity = " + rigidbody.velocity.y.ToString ("F6"));
            }

            is_hit_current_frame -= 1;
        } else {
			// Clears IsHit once the frames set by Hit have run out.
			animator.SetBool ("IsHit", false);
        }
        
        // In the editor with on-screen controls hidden, holding the mouse on the left or right
        // half of the screen stands in for the left or right button.
        if (Application.isEditor && !Registry.showControls) {
            if (Input.GetMouseButton (0)) {
                if (Input.mousePosition.x < Screen.width * 0.5f) {
                    leftSideHoldTime += Time.deltaTime;
                    rightSideHoldTime = 0f;
                } else {
                    leftSideHoldTime = 0f;
                    rightSideHoldTime += Time.deltaTime;
                }
            }
            
            if (Input.GetMouseButtonUp (0)) {
                leftSideHoldTime = 0f;
                rightSideHoldTime = 0f;
            }
        }
        
        // Screen-half input is turned off while on-screen controls are shown so it cannot double
        // up with them.
        if (Registry.showControls) {
            leftSideHoldTime = 0f;
            rightSideHoldTime = 0f;
        }
        
        // Ramps escalatorSpeed to zero by subtracting its starting value per second, so it reaches
        // zero in about one second; overshooting past zero ends the ramp.
        if (slowDownEscalatorSpeed) {
            var isPositive = tmpEscalatorSpeed > 0;
            var delta = tmpEscalatorSpeed * Time.deltaTime;
            var newSpeed = escalatorSpeed -= delta;
            if ((newSpeed < 0 && isPositive) || (newSpeed > 0 && !isPositive)) {
                escalatorSpeed = 0;
                slowDownEscalatorSpeed = false;
            } else {
                escalatorSpeed = newSpeed;
            }
        }
    }
    
    private void FixedUpdate () {
        // Refreshes direction from fw and positiveDirection, which Update may have changed.
        SetDirection ();

        float fwAxis = BoolToDirection (fw);
        float dirAxis = BoolToDirection (positiveDirection);

        float jumpPw    = 0f;
        
        VCButtonBase btn = VCButtonBase.GetInstance ("A");
        VCAnalogJoystickBase stick = VCAnalogJoystickBase.GetInstance ("stick");
        
        h = Input.GetAxis ("Horizontal");
        v = Input.GetAxis ("Vertical");
        
        // The joystick is read only when the keyboard axes are idle.
        if (h == 0 && v == 0 && stick) {
            h = stick.AxisX;
            v = stick.AxisY;
        }


        // Direct axis input cancels any leftover eased value.
        if (h != 0f) {
            h_buffer = 0f;
        }

        bool go_left = false;
        if (LeftInputActivated ()) {
            // Hold time ramps h in: held 0.25 s gives -0.5, held 0.5 s or longer gives -1.
            h = -(Mathf.Clamp (Mathf.Max (leftBtnHoldTime, leftSideHoldTime) * 2f, 0f, 1f));
            h_buffer = h;
            checkBuffer = false;
            go_left = true;
        } else {
            checkBuffer = true;
        }

        if (RightInputActivated ()) {
            h = Mathf.Clamp (Mathf.Max (rightBtnHoldTime, rightSideHoldTime) * 2f, 0f, 1f);
            h_buffer = h;
            checkBuffer = false;
        } else {
            // Releasing right only allows the buffer to decay if left was not pressed this step.
            checkBuffer = true && !go_left;
        }

        go_left = false;
        // Gesture input works the same way, with h ramped by how long the gesture has been
        // running.
        if (goLeft > 0f) {
            if (goLeftTime > 0f) {
                h = -(Mathf.Clamp (goLeftTime * 2f, 0f, 1f));
                h_buffer = h;
                checkBuffer = false;
                go_left = true;
            } else {
                checkBuffer = true;
            }
        }

        if (goRight > 0f) {
            if (goRightTime > 0f) {
                h = Mathf.Clamp (goRightTime * 2f, 0f, 1f);
                h_buffer = h;
                checkBuffer = false;
            } else {
                checkBuffer = true && !go_left;
            }
        }

        // With input released, the buffered value shrinks by three fixed steps' worth per step;
        // with a 0.02 s step, h falls from 1 to 0 in about 17 steps.
        if (checkBuffer && h_buffer != 0f) {
            if (Mathf.Abs (h_buffer) < Time.fixedDeltaTime * 3f) {
                h_buffer = 0f;
            } else {
                h_buffer -= h_buffer > 0f ? Time.fixedDeltaTime * 3f : -Time.fixedDeltaTime * 3f;
            }
            h = h_buffer;
        }


        if (disabledControls) {
            h = v = 0f;
        }
        
        // Flipped travel along the axis turns the model by 180 degrees.
        directionAngle = positiveDirection ? 0f : 180f;

        // v becomes the unsigned horizontal input used for animation speed and footstep volume.
        v = Mathf.Abs (h);
        
        if (jumpFrames > 0) {
            jumpFrames -= 1;
        }
        
        if (jumpFrames == 0) {
            animator.SetBool ("Jump", false);
        }
        
        // Normal steering applies only without forced thrust and while not hanging; velocity is
        // set only along moveAxis, with the other horizontal component zeroed.
        if (thrustTime <= 0 && !isHanging) {
            if (moveAxis == "X") {
                rigidbody.velocity = new Vector3 ((h + escalatorSpeed) * speed * dirAxis, rigidbody.velocity.y, 0);
            } else {
                rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, (h + escalatorSpeed) * speed * dirAxis);
            }
        } else if (isHanging && hangObj) {
            if (thrustTime > 0) {
                thrustTime = 0;
            }
            
            if (h != 0) {
                // While hanging, input swings the rope instead of moving the body.
                hangObj.transform.GetComponent<Rope> ().movingDirection = h > 0 ? 1 : -1;
            } else {
                hangObj.transform.GetComponent<Rope> ().movingDirection = 0;
            }
            
            hangObj.transform.GetComponent<Rope> ().userInput = h == 0 ? false : true;
        }
        
        // Jumping off a rope releases it with a normal jump impulse; count = 2 keeps the count ==
        // 1 branch below from choosing another impulse this step.
        if (Input.GetButtonDown ("Jump") || InputData.jumpGesture || (btn && btn.PressBeganThisFrame)) {
            if (isHanging) {
                ReleaseHangObj ();
                jumpPw = 9.8f;
                count = 2;
            }
        }

        animator.SetBool ("ClimbUp", false);
        if (isOnEdge) {
            // On an edge, pushing firmly away from the edge lets go.
            if (h < -0.5 && edgeFacing == edgeEnum.Right || h > 0.5 && edgeFacing == edgeEnum.Left) {
                if (isHanging) {
                    ReleaseHangObj ();
                }
            }

            // Pushing toward the edge climbs up with a smaller impulse and the ClimbUp animation.
            if (h > 0.1 && edgeFacing == edgeEnum.Right || h < -0.1 && edgeFacing == edgeEnum.Left) {
                if (isHanging) {
                    ReleaseHangObj ();
                    animator.SetBool ("ClimbUp", true);
                    jumpPw = 7.35f;
                    count = 2;
                }
            }
        }
        
        // On the ground, the press only marks the jump start; the impulse comes on the next step
        // when count reaches 1.
        if (Input.GetButtonDown ("Jump") || InputData.jumpGesture || (btn && btn.PressBeganThisFrame)) {
            if (!inAir) {
                if (Registry._debug) Debug.Log ("Jump! > " + count);
                inAir = true;
                enableTimer = true;
            }
            else {
                // In the air against a wall with a wall jump available, the player turns away from
                // the wall and is thrust for 0.9 s.
                if (isNearWall && secondJump) {
                    count = 1;
                    flip_fw = true;
                    thrustTime = 0.9f;
                }
            }
        }

        // Tunnels block jumping; a pending wall jump uses a stronger 14.7 impulse instead of 9.8.
        if (count == 1 && !isInTunnel) {
            if (secondJump) {
                animator.SetBool ("SecondJump", true);
                jumpPw = 14.7f;
                secondJump = false;
            } else {
                jumpPw = 9.8f;
            }

            animator.SetBool ("Jump", true);
        } else {
            animator.SetBool ("SecondJump", false);
        }

        // With the default JumpHeight of 70 a normal jump adds a force of 686 upward; hits,
        // dizziness and locked controls suppress it.
        if (jumpPw > 0 && !isHit && !isDizzy && !disabledControls) {
            rigidbody.AddForce (Vector3.up * (JumpHeight * jumpPw));
            animator.SetBool ("Jump", true);
            
            PlayJumpAudio ();
        }

        if (inAir) {
            count += 1;
            // Falling against a wall while airborne gives high drag, a slow wall slide, and
            // decides whether to keep pulling toward the wall gap.
            if (rigidbody.velocity.y < 0 && isNearWall && !isOnGround && !isOnEdge) {
                rigidbody.drag = 10;
                animator.SetBool ("OnWall", true);
                
                pushToMinDist = distanceFw <= (minDistOnWall + 0.02f) ? false : true;
                if (!pushToMinDist) {
                    isFullOnWall = true;
                }
            } else {
                rigidbody.drag = 0;
                animator.SetBool ("OnWall", false);
                pushToMinDist = false;
                isFullOnWall = false;
            }
        } else {
            count = 0;
            rigidbody.drag = 0;
            animator.SetBool ("OnWall", false);
            pushToMinDist = false;
            isFullOnWall = false;
        }
        
        bool wasOnGround = isOnGround;
        // Raycast to the ground
        origin = transform.position + Vector3.up * 0.5f;
        if (Physics.Raycast (origin, -Vector3.up, out hit, 10f, finalMask)) {
            // Landing needs 0.2 s of airtime so the ray does not end the jump in the same moments
            // it starts.
            if (hit.distance < 0.7f && tim > 0.2f) {
                inAir = false;
                enableTimer = false;
            }
            
            Debug.DrawLine (origin, hit.point, Color.red);

            if (hit.distance < 0.7f && !isOnGround) {
                isOnGround = true;
            } else if (hit.distance >= 0.7f && isOnGround) {
                isOnGround = false;
            }
            
            distanceFromGround = hit.distance;
            if (inAir) {
                groundAngle = 0;
            } else {
                // On the ground, slope steepness is stored as the normal's along-axis component
                // times 100.
                groundAngle = GetHitAngle (hit.normal) * 100f;
            }
        } else {
            // No ground within 10 units counts as a vertical drop.
            isOnGround = false;
            groundAngle = 90;
        }

        animator.SetBool ("OnGround", isOnGround);
        
        // The landing sound plays only on the step isOnGround turns true and after the cooldown
        // has reached zero.
        if (isOnGround && !wasOnGround && groundAudioDelay == 0) {
            PlayGroundAudio ();
            groundAudioDelay = GROUND_AUDIO_DELAY;
        }
        
        if (groundAudioDelay > 0f) {
            groundAudioDelay -= Time.fixedDeltaTime;
        } else {
            groundAudioDelay = 0f;
        }

        if (enableTimer) {
            tim += Time.deltaTime;
        } else {
            tim = 0f;
        }

        // Pins the off-axis coordinate so the body stays on its rail.
        CorrectPosInHAxis ();

        // Set object rotation
        if (!isRotating) {
            if (fw) {
                yRot = 0 + deltaAngle + directionAngle;
            } else {
                yRot = 180 + deltaAngle + directionAngle;
            }
            
            // Offsets can add up past 360; for example 180 + 90 + 180 = 450 becomes 90.
            if (yRot >= 360) {
                yRot -= 360;
            }
            
            transform.eulerAngles = new Vector3 (0, yRot, 0);

            // The camera is told only after the facing is settled, not during a tweened flip.
            if (preparedToChangeCameraRotation) {
                Camera.main.GetComponent<CameraController> ().changeRotation = true;
                preparedToChangeCameraRotation = false;
            }
        }

        //Animator
        if (animator) {
            if (isInWater) {
                // In water the run animation is capped at 0.4.
                animator.SetFloat ("Speed", Mathf.Clamp (v, 0, 0.4f));
            } else {
                animator.SetFloat ("Speed", v);
            }

            baseCurrentState = animator.GetCurrentAnimatorStateInfo (0);
            baseNextState = animator.GetNextAnimatorStateInfo (0);

            if (animator.layerCount > 1) {
                otherMovesCurrentState = animator.GetCurrentAnimatorStateInfo (1);
            }

            animator.SetBool ("OnEdge", isOnEdge);
            
            if (btn && btn.PressBeganThisFrame && !inAir && !isInTunnel) {
                animator.SetBool ("Jump", true);
            }
            
            if (Input.GetButtonDown ("Jump") && !inAir && !isInTunnel) {
                animator.SetBool ("Jump", true);
            }
            
            // The edge-balance animation is only requested from idle or locomotion, and not again
            // until the front ray sees near ground after it has played.
            if (baseCurrentState.IsName ("Base.Idle") || baseCurrentState.IsName ("Base.Locomotion")) {
                if (isNearEdge && !isAfterEdgeAnimation) {
                    animator.SetBool ("NearEdge", true);
                } else {
                    animator.SetBool ("NearEdge", false);
                }
            } else {
                animator.SetBool ("NearEdge", false);
            }

            if (baseCurrentState.IsName ("Base.prie_krasto")) {
                isAfterEdgeAnimation = true;
            }

            if (isOnGround) {
                animator.SetBool ("OnWall", false);
            }
            
            animator.SetBool ("Forward", fw);
            animator.SetBool ("NearBox", isNearBox);
            animator.SetBool ("InAir", inAir);
            // Holds the Jump bool for two more steps so the Animator can pick it up.
            if (animator.GetBool ("Jump") == true && jumpFrames == 0) {
                jumpFrames = 2;
            }
        }

        // Order matters: thrust sets velocity first, the wall ray can then zero it, and the back,
        // edge and wall-push checks use the fresh distances.
        ForceInJump ();
        StopNearWall ();
        CheckBackDistance ();
        CheckFrontEdge ();
        PushFromWall ();

        isOnEdge = isHanging && hangObj.tag == "edge";

        if (!isInTunnel) {
            // A narrow capsule in the air lets the player get close to walls; ground and tunnels
            // use the wide one.
            col.radius = isOnGround ? 0.31f : 0.15f;
        } else {
            col.radius = 0.31f;
        }

        setAnimatorValues ();
        updateRegistry ();


        // Caps fall speed at minVelocityY.
        if (rigidbody.velocity.y < minVelocityY) {
            rigidbody.velocity = new Vector3 (rigidbody.velocity.x, minVelocityY, rigidbody.velocity.z);
        }
        
        velocityY = rigidbody.velocity.y;
        
        GoWithGestures ();
        
        if(audio) {
            // Footsteps play only on dry ground, louder with more input.
            audio.volume = isOnGround && !isInWater ? v * Settings.FOOTSTEPS_MAX_VOLUME : 0f;
        }
    }

    /// <summary>
    /// iTween callbacks: isRotating blocks FixedUpdate from overwriting yaw mid-flip.
    /// </summary>
    void startToValue () {
        isRotating = true;
    }

    void completeToValue () {
        isRotating = false;
    }

    void updateToValue (float newValue) {
        yRot = newValue;
        transform.eulerAngles = new Vector3 (0, yRot, 0);
    }
    
    /// <summary>
    /// Switches to whichever axis is not current; coords holds the x pin at index 0 and the z pin
    /// at index 1.
    /// </summary>
    void ChangeAxis (float[] coords) {
        if (moveAxis == "X") {
            ChangeAxisToZ (coords [0]);
        } else {
            ChangeAxisToX (coords [1]);
        }
    }

    /// <summary>
    /// When backed against something closer than 0.5, facing is flipped first so the turn picks the
    /// opposite side.
    /// </summary>
    void ChangeAxisToRight0 (float[] coords) {
        if (distanceBk < 0.5) {
            fw = !fw;
        }

        if (fw) {
            ChangeAxisToRight (coords);
        } else {
            ChangeAxisToLeft (coords);
        }
    }

    void ChangeAxisToRight (float[] coords) {
        if (moveAxis == "X") {
            // Turning right from X reverses the travel sign; from Z it keeps it, which is the
            // mirror of ChangeAxisToLeft.
            positiveDirection = !positiveDirection;
            ChangeAxisToZ (coords [0]);
        } else {
            ChangeAxisToX (coords [1]);
        }
    }

    void ChangeAxisToLeft0 (float[] coords) {
        if (distanceBk < 0.5) {
            fw = !fw;
        }

        if (fw) {
            ChangeAxisToLeft (coords);
        } else {
            ChangeAxisToRight (coords);
        }
    }

    void ChangeAxisToLeft (float[] coords) {
        if (moveAxis == "X") {
            ChangeAxisToZ (coords [0]);
        } else {
            positiveDirection = !positiveDirection;
            ChangeAxisToX (coords [1]);
        }
    }

    /// <summary>
    /// Switching to Z pins x to the given value and nudges 0.5 along Z in the current travel
    /// direction to clear the switch point.
    /// </summary>
    void ChangeAxisToZ (float xPos) {
        moveAxis = "Z";
        deltaAngle = 0;
        deltaX = xPos;
        rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z + 0.5f * BoolToDirection (fw) * BoolToDirection (positiveDirection));
        preparedToChangeCameraRotation = true;
        // A player being knocked back is turned around and the thrust cancelled so it does not
        // continue along the new axis.
        if (pushBackwards) {
            flip_fw = true;
            thrustTime = 0f;
        }
    }

    void ChangeAxisToX (float zPos) {
        moveAxis = "X";
        deltaAngle = 90;
        deltaZ = zPos;
        rigidbody.position = new Vector3 (rigidbody.position.x + 0.5f * BoolToDirection (fw) * BoolToDirection (positiveDirection), rigidbody.position.y, deltaZ);
        preparedToChangeCameraRotation = true;
        if (pushBackwards) {
            flip_fw = true;
            thrustTime = 0f;
        }
    }

    /// <summary>
    /// The coordinate not on moveAxis is forced back to its stored pin every step.
    /// </summary>
    void CorrectPosInHAxis () {
        if (moveAxis == "X") {
            rigidbody.position = new Vector3 (rigidbody.position.x, rigidbody.position.y, deltaZ);
        } else {
            rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z);
        }
    }

    /// <summary>
    /// Casts forward along the travel direction to measure distanceFw, stop movement into walls,
    /// detect wall contact for sliding, and slow down near boxes.
    /// </summary>
    void StopNearWall () {
        origin = transform.position + Vector3.up * 0.5f;
        
        if (moveAxis == "X") {
            if (Physics.Raycast (origin, Vector3.right * direction, out hit_fw, 10f, finalMask)) {
                fwRayObjTag = hit_fw.collider.gameObject.tag;
                fwRayObjLayer = hit_fw.collider.gameObject.layer;

                // Closer than 0.35 to a solid surface stops horizontal movement; the AxisTrig
                // object, transparent, box and Enemy tags and layer 10 are passed through.
                if (hit_fw.distance < minDistFromWall - 0.05f &&
                        hit_fw.collider.gameObject.name != "AxisTrig" && hit_fw.collider.gameObject.tag != "transparent" &&
                        hit_fw.collider.gameObject.tag != "box" && hit_fw.collider.gameObject.layer != 10 && hit_fw.collider.gameObject.tag != "Enemy") {
                    StopHorizontalMovement ();
                }

                Debug.DrawLine (origin, hit_fw.point, Color.yellow);
                distanceFw = hit_fw.distance;
                
                hitAngle = GetHitAngle (hit_fw.normal);
                // A wall counts only if its normal mostly faces the travel axis (above 0.55) and
                // it is within 0.45.
                if (hitAngle > 0.55f && distanceFw < (minDistFromWall + 0.05f) &&
                        hit_fw.collider.gameObject.name != "AxisTrig" && hit_fw.collider.gameObject.tag != "transparent" &&
                        hit_fw.collider.gameObject.tag != "box" && hit_fw.collider.gameObject.layer != 10 && hit_fw.collider.gameObject.tag != "Enemy") {

                    rigidbody.velocity = new Vector3 (0f, rigidbody.velocity.y, 0f);

                    isNearWall = true;
                } else {
                    isNearWall = false;
                }
            } else {
                // Nothing ahead within 10 units is treated as a distance of 1, beyond every
                // threshold.
                fwRayObjTag = string.Empty;
                fwRayObjLayer = -1;
                distanceFw = 1;
                isNearWall = false;
            }
        } else {
            if (Physics.Raycast (origin, Vector3.forward * direction, out hit_fw, 10f, finalMask)) {
                fwRayObjTag = hit_fw.collider.gameObject.tag;
                fwRayObjLayer = hit_fw.collider.gameObject.layer;

                if (hit_fw.distance < minDistFromWall - 0.05f &&
                        hit_fw.collider.gameObject.name != "AxisTrig" && hit_fw.collider.gameObject.tag != "transparent" &&
                        hit_fw.collider.gameObject.tag != "box" && hit_fw.collider.gameObject.layer != 10 && hit_fw.collider.gameObject.tag != "Enemy") {
                    StopHorizontalMovement ();
                }

                Debug.DrawLine (origin, hit_fw.point, Color.yellow);
                distanceFw = hit_fw.distance;

                hitAngle = GetHitAngle (hit_fw.normal);
                if (hitAngle > 0.55f && distanceFw < (minDistFromWall + 0.05f) &&
                        hit_fw.collider.gameObject.name != "AxisTrig" && hit_fw.collider.gameObject.tag != "transparent" &&
                        hit_fw.collider.gameObject.tag != "box" && hit_fw.collider.gameObject.layer != 10 && hit_fw.collider.gameObject.tag != "Enemy") {

                    rigidbody.velocity = new Vector3 (0f, rigidbody.velocity.y, 0f);

                    isNearWall = true;
                } else {
                    isNearWall = false;
                }
            } else {
                fwRayObjTag = string.Empty;
                fwRayObjLayer = -1;
                distanceFw = 1;
                isNearWall = false;
            }
        }

        isNearBox = fwRayObjTag == "box" && distanceFw < 0.45f;
        // Near a box speed drops to 0.375 of default, in water to 0.5; a box on layer 16 doubles
        // the box speed to 0.75 of default.
        speed = isNearBox ? defaultSpeed * SPEED_NEAR_BOX : isInWater ? defaultSpeed * SPEED_IN_WATER : defaultSpeed;
        if(isNearBox && fwRayObjLayer == 16) {
            speed *= 2;
        }
    }

    /// <summary>
    /// Measures distanceBk behind the player; the axis-turn methods use it to decide whether to
    /// flip first.
    /// </summary>
    void CheckBackDistance () {
        origin = transform.position + Vector3.up * 0.5f;
        
        if (moveAxis == "X") {
            if (Physics.Raycast (origin, -Vector3.right * direction, out hit_fw, 10f, finalMask)) {
                backRayObjTag = hit_fw.collider.gameObject.tag;
                backRayObjLayer = hit_fw.collider.gameObject.layer;
                Debug.DrawLine (origin, hit_fw.point, Color.magenta);
                distanceBk = hit_fw.distance;
            } else {
                backRayObjTag = string.Empty;
                backRayObjLayer = -1;
                distanceBk = 1;
            }
        } else {
            if (Physics.Raycast (origin, -Vector3.forward * direction, out hit_fw, 10f, finalMask)) {
                backRayObjTag = hit_fw.collider.gameObject.tag;
                backRayObjLayer = hit_fw.collider.gameObject.layer;
                Debug.DrawLine (origin, hit_fw.point, Color.magenta);
                distanceBk = hit_fw.distance;
            } else {
                backRayObjTag = string.Empty;
                backRayObjLayer = -1;
                distanceBk = 1;
            }
        }
    }

    /// <summary>
    /// Casts down from a point ahead of the player, 0.7 of the capsule radius forward; a drop over
    /// 1.5 while grounded marks an edge ahead.
    /// </summary>
    void CheckFrontEdge () {
        if (moveAxis == "X") {
            origin = transform.position + Vector3.right * direction * (col.radius * 0.7f) + Vector3.up * 0.5f;
        } else {
            origin = transform.position + Vector3.forward * direction * (col.radius * 0.7f) + Vector3.up * 0.5f;
        }

        // With no hit within 10 units the edge flags and distanceFromGroundFw keep their previous
        // values.
        if (Physics.Raycast (origin, -Vector3.up, out hit, 10f, finalMask)) {
            if (hit.distance > 1.5 && isOnGround) {
                isNearEdge = true;
            } else {
                isNearEdge = false;
            }

            if (hit.distance <= 1.5 && isAfterEdgeAnimation) {
                isAfterEdgeAnimation = false;
            }
            
            Debug.DrawLine (origin, hit.point, Color.blue);
            
            distanceFromGroundFw = hit.distance;
            
        }
    }

    /// <summary>
    /// Three nudges per step along the travel direction: back 0.01 when closer than 0.4 and not
    /// sliding, toward the wall 0.02 while sliding and farther than 0.23, and back 0.01 when closer
    /// than 0.22.
    /// </summary>
    void PushFromWall () {
        if (!pushToMinDist && !isFullOnWall && fwRayObjLayer != 10 && distanceFw < minDistFromWall) {
            if (moveAxis == "X") {
                rigidbody.position = new Vector3 (rigidbody.position.x - 0.01f * direction, rigidbody.position.y, deltaZ);
            } else {
                rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z - 0.01f * direction);
            }
        }

        if (pushToMinDist && distanceFw > minDistOnWall + 0.02f) {
            if (moveAxis == "X") {
                rigidbody.position = new Vector3 (rigidbody.position.x + 0.02f * direction, rigidbody.position.y, deltaZ);
            } else {
                rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z + 0.02f * direction);
            }
        }

        if (distanceFw < minDistOnWall + 0.01f) {
            if (moveAxis == "X") {
                rigidbody.position = new Vector3 (rigidbody.position.x - 0.01f * direction, rigidbody.position.y, deltaZ);
            } else {
                rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z - 0.01f * direction);
            }
        }
    }

    /// <summary>
    /// Thrust velocity decays linearly with thrustTime: a wall jump with speed 3 starts at 2 * 0.9
    /// * 3 = 5.4 and reaches zero after 0.9 s.
    /// </summary>
    void ForceInJump () {
        if (thrustTime > 0) {
            if (moveAxis == "X") {
                rigidbody.velocity = new Vector3 (2f * thrustTime * speed * direction * BoolToDirection (!pushBackwards), rigidbody.velocity.y, 0);
            } else {
                rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 2f * thrustTime * speed * direction * BoolToDirection (!pushBackwards));
            }
            
            thrustTime -= Time.fixedDeltaTime;
        } else {
            // When thrust ends, the knockback and hit state are cleared.
            pushBackwards = false;
            isHit = false;
        }
    }

    enum wallEnum {
        Right,
        Left,
        None
    };
    
    /// <summary>
    /// Entering a wall slide while falling more than 1 above the ground arms one wall jump; leaving
    /// the slide or nearing the ground disarms it.
    /// </summary>
    void checkWallSlide () {
        if (distanceFromGround > 1f) {
            if (rigidbody.velocity.y < 0 && isNearWall) {
                if (wallSlide == wallEnum.None) {
                    secondJump = true;
                }

                wallSlide = fw ? wallEnum.Right : wallEnum.Left;
            } else {
                secondJump = false;
                wallSlide = wallEnum.None;
            }
        } else {
            secondJump = false;
            wallSlide = wallEnum.None;
        }
    }

    /// <summary>
    /// Detaches from the hang object, restores gravity and resets the rope's grab state, including
    /// a one-second timeToGrab.
    /// </summary>
    public void ReleaseHangObj () {
        transform.parent = null;
        rigidbody.useGravity = true;
        isHanging = false;

        if (hangObj) {
            hangObj.transform.GetComponent<Rope> ().player = null;
            hangObj.transform.GetComponent<Rope> ().timeToGrab = 1f;
            hangObj.transform.GetComponent<Rope> ().inPosition = false;
            hangObj.transform.GetComponent<Rope> ().userInput = false;
            hangObj.transform.GetComponent<Rope> ().activated = false;
            hangObj.transform.GetComponent<Rope> ().movingDirection = 0;
            hangObj = null;
        }

        edgeFacing = edgeEnum.None;
    }

    /// <summary>
    /// Возвращает угол наклона поверхности относительно игрока (0 - параллельно, 1 - перпендикулярно напрваленияю взгляда)
    /// </summary>
    /// <returns>The hit angle.</returns>
    /// <param name="normal">Normal.</param>
    float GetHitAngle (Vector3 normal) {
        float ret = 0f;
        
        if (moveAxis == "X") {
            ret = Mathf.Abs (normal.x);
        } else {
            ret = Mathf.Abs (normal.z);
        }

        return ret;
    }

    /// <summary>
    /// Converts bool param to directional int
    /// </summary>
    /// <returns>The to direction.</returns>
    /// <param name="param">If set to <c>true</c> param.</param>
    int BoolToDirection (bool param) {
        // true gives 1, false gives -1.
        return param ? 1 : -1;
    }

    string BoolToString (bool param) {
        return param ? "true": "false";
    }

    string Vec3ToString (Vector3 param) {
        // Formats a vector as C# source text for GetPlayerData.
        return "new Vector3 (" + param.x + "f, " + param.y + "f, " + param.z + "f)";
    }

    /// <summary>
    /// Sets horizontal velocity to zero.
    /// </summary>
    void StopHorizontalMovement () {
        rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
    }

    /// <summary>
    /// The default of 1000 seconds is above the countdown limit in Update, so it locks until
    /// controls are re-enabled elsewhere.
    /// </summary>
    public void DisableControls (float sec = 1000f) {
        disabledControls = true;
        timeToEnableControls = sec;
    }

    /// <summary>
    /// Faces backward; while thrust is active it also overrides velocity, using the direction from
    /// the start of this physics step.
    /// </summary>
    public void moveLeft () {
        fw = false;
        if (thrustTime > 0) {
            if (moveAxis == "X") {
                rigidbody.velocity = new Vector3 (h * speed * direction, rigidbody.velocity.y, 0);
            } else {
                rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, h * speed * direction);
            }
        }
    }

    /// <summary>
    /// Rope position is the rope's angle divided by its limit on that side, signed by facing, so a
    /// swing at the max angle while facing backward gives -1.
    /// </summary>
    private void setAnimatorValues () {
        animator.SetBool ("OnRope", isHanging && hangObj && !isOnEdge);
        if (hangObj && !isOnEdge) {
            float currentCycle = hangObj.transform.GetComponent<Rope> ().currentAngle;
            float maxCycle = currentCycle > 0 ? hangObj.transform.GetComponent<Rope> ().maxAngle : -hangObj.transform.GetComponent<Rope> ().minAngle;
            animator.SetFloat ("RopePosition", currentCycle / maxCycle * BoolToDirection (fw));
        } else {
            animator.SetFloat ("RopePosition", 0);
        }

        animator.SetBool ("InTunnel", isInTunnel);
    }


    public void SetEdgeFacing (bool param) {
        edgeFacing = param ? edgeEnum.Right : edgeEnum.Left;
    }

    /// <summary>
    /// Travel sign: both true or both false give 1, otherwise -1.
    /// </summary>
    void SetDirection () {
        direction = BoolToDirection (fw) * BoolToDirection (positiveDirection);
    }

    /// <summary>
    /// Raycasts skip the Ignore Raycast layer (2), the coin layer (14) and the enemy layer.
    /// </summary>
    void SetFinalMask () {
        int IGNORE         = 2;
        int COIN_LAYER     = 14; // Пропускаем монеты
        int BORDER_TRIGGER = 1 << COIN_LAYER;
        int ENEMY_RAY_MASK = 1 << LayerMask.NameToLayer ("enemy");

        finalMask = ~(1 << IGNORE | BORDER_TRIGGER | ENEMY_RAY_MASK);
    }

    /// <summary>
    /// True when the player is behind the target along the travel direction; positiveDirection
    /// false reverses the coordinate comparison.
    /// </summary>
    bool IsLeftFromTarget (GameObject target) {
        bool ret;

        if (moveAxis == "X") {
            ret = transform.position.x < target.transform.position.x;
        } else {
            ret = transform.position.z < target.transform.position.z;
        }
        return positiveDirection ? ret : !ret;
    }

    /// <summary>
    /// Slot 0 is written only if empty, so a reload keeps the first recorded spawn.
    /// </summary>
    void savePlayerData () {
        int index = 0;
        if (Registry.playerData [index].Count == 0) {
            Registry.playerData [index].Clear ();
            Registry.playerData [index].Add ("position", transform.position);
            Registry.playerData [index].Add ("rotation", transform.eulerAngles);
            Registry.playerData [index].Add ("fw", fw);
            Registry.playerData [index].Add ("positiveDirection", positiveDirection);
            Registry.playerData [index].Add ("deltaX", deltaX);
            Registry.playerData [index].Add ("deltaZ", deltaZ);
            Registry.playerData [index].Add ("yRot", yRot);
            Registry.playerData [index].Add ("deltaAngle", deltaAngle);
            Registry.playerData [index].Add ("moveAxis", moveAxis);
        }
    }
    
    /// <summary>
    /// Restores the pose from slot 0, releasing any rope first so the player is not left parented
    /// to it.
    /// </summary>
    public void resetPlayerData () {
        int index = 0;
        if (hangObj) {
            ReleaseHangObj ();
        }
        transform.position = (Vector3)Registry.playerData [index]["position"];
        transform.eulerAngles = (Vector3)Registry.playerData [index]["rotation"];
        fw = (bool)Registry.playerData [index]["fw"];
        positiveDirection = (bool)Registry.playerData [index]["positiveDirection"];
        deltaX = (float)Registry.playerData [index]["deltaX"];
        deltaZ = (float)Registry.playerData [index]["deltaZ"];
        yRot = (float)Registry.playerData [index]["yRot"];
        deltaAngle = (float)Registry.playerData [index]["deltaAngle"];
        moveAxis = (string)Registry.playerData [index]["moveAxis"];
        preparedToChangeCameraRotation = true;
    }
    
    /// <summary>
    /// Restores a chosen slot and makes it the active one; an index past the list end only logs a
    /// warning.
    /// </summary>
    public void SetPlayerData (int index) {
        if (index < Registry.playerData.Count) {
            Registry.activeSavePos = index;
            if (hangObj) {
                ReleaseHangObj ();
            }
            transform.position = (Vector3)Registry.playerData [index]["position"];
            transform.eulerAngles = (Vector3)Registry.playerData [index]["rotation"];
            fw = (bool)Registry.playerData [index]["fw"];
            positiveDirection = (bool)Registry.playerData [index]["positiveDirection"];
            deltaX = (float)Registry.playerData [index]["deltaX"];
            deltaZ = (float)Registry.playerData [index]["deltaZ"];
            yRot = (float)Registry.playerData [index]["yRot"];
            deltaAngle = (float)Registry.playerData [index]["deltaAngle"];
            moveAxis = (string)Registry.playerData [index]["moveAxis"];
            preparedToChangeCameraRotation = true;
        } else {
            Debug.LogWarning ("No save data for \"" + index + "\" key.");
        }
    }

    /// <summary>
    /// Logs C# statements that rebuild a save slot from the current pose.
    /// </summary>
    public void GetPlayerData () {
        Debug.Log (
            "playerData[index].Clear ();\n" +
            "\t\tplayerData[index].Add (\"position\", " + Vec3ToString (transform.position) + ");\n" +
            "\t\tplayerData[index].Add (\"rotation\", " + Vec3ToString (transform.eulerAngles) + ");\n" +
            "\t\tplayerData[index].Add (\"fw\", " + BoolToString (fw) + ");\n" +
            "\t\tplayerData[index].Add (\"positiveDirection\", " + BoolToString (positiveDirection) + ");\n" +
            "\t\tplayerData[index].Add (\"deltaX\", " + deltaX + "f);\n" +
            "\t\tplayerData[index].Add (\"deltaZ\", " + deltaZ + "f);\n" +
            "\t\tplayerData[index].Add (\"yRot\", " + yRot + "f);\n" +
            "\t\tplayerData[index].Add (\"deltaAngle\", " + deltaAngle + "f);\n" +
            "\t\tplayerData[index].Add (\"moveAxis\", \"" + moveAxis + "\");\n\n"
        );
    }
    
    /// <summary>
    /// Publishes axis and direction, and consumes the one-shot jump gesture flag so it fires for
    /// only one step.
    /// </summary>
    void updateRegistry () {
        Registry.playerMovementAxis = moveAxis;
        Registry.playerDirection = direction;

        InputData.jumpGesture = false;
    }

    public void show (bool param) {
        Component[] renderers = GetComponentsInChildren (typeof (Renderer));
        foreach (Renderer ren in renderers) {
            ren.enabled = param;
        }
    }

    /// <summary>
    /// Starts the gradual slowdown in Update instead of stopping the escalator push at once.
    /// </summary>
    public void ResetEscalatorSpeed () {
        if (escalatorSpeed != 0f) {
            tmpEscalatorSpeed = escalatorSpeed;
            slowDownEscalatorSpeed = true;
        }
    }

    public void PlayCoinAudio () {
        if (coinAudio) {
            PlayClipAtPnt (coinAudio, transform.position, Registry.COLLECT_COIN_AUDIO_VOLUME, CollectibleAudio.GI ().GetPitch ());
        }
    }
    
    public void PlayCoinAudioInMinigame () {
        AudioSource.PlayClipAtPoint (coinAudio, transform.position, Registry.COLLECT_COIN_AUDIO_VOLUME);
    }
    
    /// <summary>
    /// Plays the coin sound three times, 0.1 s apart.
    /// </summary>
    public void PlayCoinAudioInMinigame2 () {
        Invoke ("PlayClipAtPntWidhtDelay", 0f);
        Invoke ("PlayClipAtPntWidhtDelay", 0.1f);
        Invoke ("PlayClipAtPntWidhtDelay", 0.2f);
    }
    
    private void PlayClipAtPntWidhtDelay () {
        PlayClipAtPnt (coinAudio, transform.position, Registry.COLLECT_COIN_AUDIO_VOLUME, CollectibleAudio.GI ().GetPitch ());
    }
    
    public void PlayCardAudio () {
        if (cardAudio) {
            AudioSource.PlayClipAtPoint (cardAudio, transform.position);
        }
    }
    
    public void PlayKeyAudio () {
        if (keyAudio) {
            AudioSource.PlayClipAtPoint (keyAudio, transform.position);
        }
    }
    
    public void PlayOuchAudio () {
        if (ouchAudio) {
            AudioSource.PlayClipAtPoint (ouchAudio, transform.position);
        }
    }
    
    public void PlayBreakAudio () {
        if (breakAudio) {
            AudioSource.PlayClipAtPoint (breakAudio, transform.position, 0.5f);
        }
    }
    
    public void PlayPickAudio () {
        if (pickAudio) {
            AudioSource.PlayClipAtPoint (pickAudio, transform.position);
        }
    }
    
    public void PlayJumpAudio () {
        if (jumpAudio) {
            AudioSource.PlayClipAtPoint (jumpAudio, transform.position);
        }
    }
    
    public void PlayGroundAudio () {
        if (groundAudio) {
            AudioSource.PlayClipAtPoint (groundAudio, transform.position);
        }
    }
    
    /// <summary>
    /// Spawns a temporary audio object so pitch can be set per sound; it is destroyed after
    /// clip.length / pitch, so pitch 2 halves the lifetime.
    /// </summary>
    GameObject PlayClipAtPnt (AudioClip clip, Vector3 position, float volume, float pitch) {            
        GameObject audioObj = new GameObject ();
        audioObj.transform.position = position;
        audioObj.AddComponent<AudioSource> ();
        audioObj.audio.pitch = pitch;
        audioObj.audio.PlayOneShot (clip, volume);
        
        Destroy (audioObj, clip.length / pitch);
        return audioObj;
    }

    /// <summary>
    /// Knocks the player back once per hit: a 9.8 impulse on the ground (4.9 if the source is
    /// tagged Bee), pushed away from the source for one second of thrust, with sound and a dropped
    /// coin.
    /// </summary>
    public void Hit () {
        if (!isHit) {
            ReleaseHangObj ();
            rigidbody.velocity = Vector3.zero;
            
            float jumpPw = isOnGround ? 9.8f : 0f;
            if (dependTarget.tag == "Bee") {
                jumpPw /= 2f;
            }
            
            bool deltaPositive = IsLeftFromTarget (dependTarget);
            // Facing the source pushes backward, otherwise forward, so the thrust always points
            // away from it.
            if ((deltaPositive && fw) || (!deltaPositive && !fw)) {
                pushBackwards = true;
            }
            
            rigidbody.AddForce (Vector3.up * (JumpHeight * jumpPw));
			animator.SetBool ("IsHit", true);
			
			isHit = true;
            is_hit_current_frame = IS_HIT_FRAMES_COUNT;
            thrustTime = 1f;
            
            PlayOuchAudio ();

            if (Registry.dropCoin.GetComponent<Coin> ()) {
                Registry.dropCoin.GetComponent<Coin> ().Drop (deltaPositive);
            }
        }
        
        // The source is cleared even when an active hit ignored this one.
        dependTarget = null;
    }

    /// <summary>
    /// Dizziness locks controls until DizzyOff, even after a timed lock runs out.
    /// </summary>
    public void DizzyOn () {
		isDizzy = true;
		animator.SetBool ("IsDizzy", true);
        disabledControls = true;
    }

    public void DizzyOff () {
		isDizzy = false;
		animator.SetBool ("IsDizzy", false);
        disabledControls = false;
    }
    
    /// <summary>
    /// Also records the on-screen button's hold time for ramping h; screen-half holds count too.
    /// </summary>
    bool LeftInputActivated () {
        bool ret = false;
        
        leftBtnHoldTime = 0f;
        VCButtonBase leftButton = VCButtonBase.GetInstance ("Left");
        if (leftButton && leftButton.HoldTime > 0f) {
            leftBtnHoldTime = leftButton.HoldTime;
            ret = true;
        }
        
        if (leftSideHoldTime > 0f) {
            ret = true;
        }
        
        return ret;
    }
    
    bool RightInputActivated () {
        bool ret = false;

        rightBtnHoldTime = 0f;
        VCButtonBase rightButton = VCButtonBase.GetInstance ("Right");
        if (rightButton && rightButton.HoldTime > 0f) {
            rightBtnHoldTime = rightButton.HoldTime;
            ret = true;
        }
        
        if (rightSideHoldTime > 0f) {
            ret = true;
        }
        
        return ret;
    }

    public void SetThrow (bool throwState) {
        animator.SetBool ("Throw", throwState);
    }


    // Vars for KINECT controls

    public void GoLeft (float goTime) {
        goLeft = goTime;
        goLeftTime = 0f;
        goRightTime = 0f;
    }

    public void GoRight (float goTime) {
        goRight = goTime;
        goRightTime = 0f;
        goLeftTime = 0f;
    }

    /// <summary>
    /// Gesture pushes only count down in the air; on the ground both are cancelled.
    /// </summary>
    void GoWithGestures () {
        if (!inAir) {
            goLeft = 0f;
            goRight = 0f;
            return;
        }

        if (goLeft > 0f) {
            goLeft -= Time.fixedDeltaTime;
            goLeftTime += Time.fixedDeltaTime;
        } else {
            if (goLeft < 0f) {
                goLeft = 0f;
            }
        }
        
        if (goRight > 0f) {
            goRight -= Time.fixedDeltaTime;
            goRightTime += Time.fixedDeltaTime;
        } else {
            if (goRight < 0f) {
                goRight = 0f;
            }
        }
    }
}
