/*
 * Drives a bear enemy that sleeps until WakeUp is called, then chases the player along one axis,
 * is stunned by traps and, after knocking the player, walks back while showing the key. Two state
 * tracks run side by side: currentState gates movement, traps and collisions, while ChangeState's
 * integer codes pick CurrentStateFunction, which Update calls every frame to set animator flags.
 * Speed lives in hSpeed, tweened by iTween through updateToValue and turned into rigidbody
 * velocity in Update; facing lives in yRot, tweened from FixedUpdate when startRotate is raised.
 * Start fills target, animator, the spawn point and CurrentStateFunction through Reset, and Update
 * relies on all of them.
 */
using UnityEngine;

public class Meska : MonoBehaviour
{
    /// <summary>
    /// Picks the world axis the bear moves along; UpdateConstraints frees it and freezes the other
    /// position axis.
    /// </summary>
    public enum axisEnum
    {
        X,
        Z,
    };

    private delegate void CurrentStateDelegate ();

    /// <summary>
    /// Animator playback speed set by Reset; the Return state plays at half of it.
    /// </summary>
    public float AnimSpeed = 1.2f;

    /// <summary>
    /// Facing flag: true aims at a base angle of 0 degrees, false at 180, before deltaAngle and
    /// directionAngle are added.
    /// </summary>
    public bool forward = true;
    /// <summary>
    /// Scales hSpeed into velocity: hSpeed 1 with speed 2.5 gives 2.5, or 5 when fasterMultiplier 2
    /// applies.
    /// </summary>
    public float speed = 2.5f;
    public float startSpeed = 2f;
    /// <summary>
    /// Seconds the hSpeed tween takes when starting, reversing or resuming movement.
    /// </summary>
    public float flipSpeed = 1f;
    /// <summary>
    /// stopSpeed is the tween time and slowSpeed the target magnitude when the stun slows the bear
    /// down.
    /// </summary>
    public float stopSpeed = 0.3f;
    public float slowSpeed = 0.2f;
    /// <summary>
    /// Seconds until ChangeStateToWalk and the trap animation's Idle call fire after a stun.
    /// </summary>
    public float dizzyTime = 3f;

    public Transform target;

    public enum State
    {
        Idle,
        Walk,
        Attack,
        Dizzy,
        Rest,
        Return
    };

    public State currentState = State.Rest;
    /// <summary>
    /// Hidden by Reset and shown in the Return state, only if the player's inventory holds the
    /// scene's keyPart.
    /// </summary>
    public GameObject key;

    /// <summary>
    /// Supplies directionAngle, adding 0 or 180 degrees to every facing angle so the bear can be
    /// mirrored.
    /// </summary>
    public bool positiveDirection = true;

    protected Animator animator;

    /// <summary>
    /// Duration in seconds of each facing tween: 0.9 at first, set to half of that, 0.45, by every
    /// Reset, and doubled back to 0.9 by a return.
    /// </summary>
    private float rotateSpeed = 0.90000004f;
    /// <summary>
    /// Farther than this along the active axis, and not returning, the bear moves fasterMultiplier
    /// times faster.
    /// </summary>
    public float minDistToMoveFaster = 9f;
    public float fasterMultiplier = 2f;

    // activeAxis is hack to switch between forward and backwards movement types
    public axisEnum _activeAxis;

    /// <summary>
    /// The setter reapplies the rigidbody constraints so only the chosen axis stays free.
    /// </summary>
    private axisEnum activeAxis 
    { 
        get 
        { 
            return _activeAxis; 
        } 
        set 
        { 
            _activeAxis = value;
            UpdateConstraints();
        } 
    }

    /// <summary>
    /// Signed normalised speed, tweened between -1 and 1 by updateToValue and zeroed by Reset; its
    /// sign is the travel direction.
    /// </summary>
    private float hSpeed;

    public bool debugLog;

    public GameObject swapSound;

    public enum Moving
    {
        None,
        Forward,
        Backwards
    }
    /// <summary>
    /// Last direction ordered, so Update's first check issues a move only on a change;
    /// completeToValue sets None when a tween ends near zero.
    /// </summary>
    public Moving movementDirection = Moving.Forward;

    /// <summary>
    /// Recomputed each FixedUpdate; Reset in Start reads its default 0 because no FixedUpdate has
    /// run yet.
    /// </summary>
    private float directionAngle;

    /// <summary>
    /// Static, so it is raised when any bear catches the player, and handlers stay attached until
    /// removed.
    /// </summary>
    private static event System.Action _OnHitFromBear;

    public static event System.Action OnHitFromBear
    {
        add
        {
            _OnHitFromBear += value;
        }
        remove
        {
            _OnHitFromBear -= value;
        }
    }

    /// <summary>
    /// Keeps copies of rotateSpeed before the Reset in Start halves it.
    /// </summary>
    private void Awake ()
    {
        normalRotateSpeed = rotateSpeed;
        doubleRotateSpeed = rotateSpeed * 2;
    }

    // Use this for initialization
    private void Start ()
    {
        // Update reads target every frame, so a player must be registered by the time this runs.
        if (Registry.player)
        {
            target = Registry.player.transform;
        }
        
        animator = GetComponent<Animator>();
        UpdateConstraints();

        // Stored before Reset, which moves the bear back to this point.
        initPosition = transform.position;

        Reset();
    }

    // Update is called once per frame
    private void Update ()
    {
        // Only reacts once the player is more than 0.5 units away along the active axis, so the
        // bear doesn't keep flipping while overlapping the player.
        if (OneAxisDistance(transform, target) > 0.5 && currentState == State.Walk)
        {
            if (AxisPosition(target) > AxisPosition(transform))
            {
                if (movementDirection != Moving.Forward)
                {
                    MoveForward();
                }
            }
            else
            {
                if (movementDirection != Moving.Backwards)
                {
                    MoveBackwards();
                }
            }
        }

        // Second check, skipped during a turn: if hSpeed is zero or points away from the player, a
        // move is reissued even when movementDirection already matches, e.g. player at x 5, bear
        // at x 3 with hSpeed -0.2 calls MoveForward.
        if (!isRotating && currentState == State.Walk)
        {
            if ((AxisPosition(target) > AxisPosition(transform)) && (hSpeed <= 0))
            {
                MoveForward();
            }
            else if ((AxisPosition(target) < AxisPosition(transform)) && (hSpeed >= 0))
            {
                MoveBackwards();
            }
        }

        // Dizzy lasts one frame: it starts the slow-down tween, parks currentState in Idle, which
        // OnTriggerEnter and OnCollisionEnter ignore, and schedules ChangeStateToWalk after dizzyTime.
        if (currentState == State.Dizzy)
        {
            SlowMoving(stopSpeed, slowSpeed);
            currentState = State.Idle;
            Invoke("ChangeStateToWalk", dizzyTime);
        }

        float multiplier = 1;

        // Example: 10 units from the player while chasing gives multiplier 2, so hSpeed 1 moves at
        // 5; returning home always uses 1.
        if (currentState != State.Return && OneAxisDistance(transform, target) > minDistToMoveFaster)
        {
            multiplier = fasterMultiplier;
        }

        // Keeps the physics y velocity so gravity and the trap's upward force still act; only the
        // active axis moves.
        float axisSpeed = speed * hSpeed * multiplier;
        rigidbody.velocity = (activeAxis == axisEnum.X) ? new Vector3(axisSpeed, rigidbody.velocity.y, 0) : new Vector3(0, rigidbody.velocity.y, axisSpeed);

        // Runs the animator routine picked by ChangeState; it is only assigned once Start's Reset
        // calls ChangeState(0).
        CurrentStateFunction();
    }

    private void FixedUpdate ()
    {
        if (positiveDirection)
        {
            directionAngle = 0;
        }
        else
        {
            directionAngle = 180;
        }

        // startRotate is a one-shot request from MoveForward, MoveBackwards or GoHome and is
        // cleared even when no turn starts.
        if (startRotate == true)
        {
            // A new turn can replace a running one while walking or returning; in other states a
            // running turn finishes first.
            if (!isRotating || currentState == State.Walk || currentState == State.Return)
            {
                fromAngle = yRot;
                // Example with the X axis (deltaAngle 90) and positiveDirection true: forward
                // gives 90, backwards 270; like Reset's yRot, 450 wraps to 90.
                toAngle = (forward == true ? 0 : 180) + deltaAngle + directionAngle;
                if (toAngle >= 360)
                {
                    toAngle -= 360;
                }

                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", fromAngle,
                    "to", toAngle,
                    "time", rotateSpeed,
                    "onstart", "startToValueRot",
                    "oncomplete", "completeToValueRot",
                    "onupdate", "updateToValueRot"
                ));
            }
            startRotate = false;
        }
        
        if (animator)
        {
            // Passes the magnitude, so the animator sees the same value in both directions.
            animator.SetFloat("Speed", Mathf.Abs(hSpeed));
        }
    }

    /// <summary>
    /// Current facing angle about y, kept in step with the transform by updateToValueRot and Reset;
    /// each turn tween starts from it.
    /// </summary>
    [HideInInspector]
    public float yRot = 0f;

    /// <summary>
    /// Axis offset set by Reset: 90 for the X axis, 0 for Z.
    /// </summary>
    public float deltaAngle = 0f;

    private bool startRotate = false;
    /// <summary>
    /// True between iTween's onstart and oncomplete callbacks of a facing tween.
    /// </summary>
    private bool isRotating = false;

    private float normalRotateSpeed;
    private float doubleRotateSpeed;

    float fromAngle;
    float toAngle;

    private Vector3 initPosition;

    private CurrentStateDelegate CurrentStateFunction;

    /// <summary>
    /// Catches the player only when the bear isn't stunned (Dizzy or Idle) and the player's BotCtrl
    /// isn't already dizzy, so a stunned player isn't hit again.
    /// </summary>
    void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.tag == "Player" && currentState != State.Dizzy && currentState != State.Idle)
        {
            if (Registry._debug)
            {
                Debug.Log("Bum to Player > " + Time.time);
            }

            if (!collision.gameObject.GetComponent<BotCtrl>().isDizzy)
            {
                currentState = State.Walk;

                // Tells the player to go dizzy and take a hit from this bear, then sends the bear
                // home.
                collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOn");
                collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);
                ChangeStateToReturn();

                Registry.scene.GetComponent<MiskasScene>().playerWasCaught = true;
                Registry.scene.GetComponent<MiskasScene>().FadeIn();
                Registry.scene.GetComponent<MiskasScene>().HideKey();

                // Stops further contacts with the player while returning; Reset turns collisions
                // back on.
                Physics.IgnoreCollision(collision.collider, this.collider);

                if (swapSound)
                {
                    swapSound.GetComponent<BaseAction>().Execute();
                }

                if (_OnHitFromBear != null)
                {
                    _OnHitFromBear();
                }
            }
        }
    }

    void OnTriggerEnter (Collider collider)
    {
        // Traps are ignored while stunned (Dizzy or Idle); otherwise a trap always kicks the bear
        // upward.
        if (collider.gameObject.tag == "Trap" && currentState != State.Dizzy && currentState != State.Idle)
        {
            rigidbody.AddForce(Vector3.up * 500);

            // if don't go home
            if (currentState != State.Return)
            {
                ChangeStateToDizzy();
            }
            else
            {
                // While returning home, a trap pushes the bear along the active axis instead of
                // stunning it.
                rigidbody.AddForce(((activeAxis == axisEnum.X) ? Vector3.right : Vector3.forward) * 600);
            }
        }
    }

    /// <summary>
    /// Starts the wake-up animation; ChangeState(1) calls Idle 2.5 seconds later, and until then
    /// currentState stays Rest, so no chasing happens.
    /// </summary>
    public void WakeUp ()
    {
        ChangeState(1);
    }

    /// <summary>
    /// Called by Invoke after waking or after the trap animation; switches the logic to Walk and
    /// the animation to idle unless the bear is heading home.
    /// </summary>
    public void Idle ()
    {
        if (currentState != State.Return)
        {
            currentState = State.Walk;
            ChangeState(2);
        }
    }

    /// <summary>
    /// true selects the crawl animation; false selects the run animation unless the bear is still
    /// asleep. Neither changes currentState.
    /// </summary>
    public void Crawl (bool val)
    {
        if (val)
        {
            ChangeState(4);
        }
        else
        {
            if (currentState != State.Rest)
            {
                ChangeState(3);
            }
        }
    }

    public void Return ()
    {
        currentState = State.Return;
        ChangeState(6);
    }

    /// <summary>
    /// Codes: 0 sleep, 1 wake up, 2 idle, 3 run, 4 crawl, 5 trap, 6 return; any other value only
    /// logs. Each sets CurrentStateFunction, but only 0 sets currentState, so callers set the State
    /// themselves first.
    /// </summary>
    public void ChangeState (int state)
    {
        switch (state)
        {
            case 0:
            {
                if (debugLog)
                {
                    Debug.Log("SLEEP > " + Time.time);
                }
                currentState = State.Rest;
                CurrentStateFunction = SleepStateFunction;
                break;
            }
            case 1:
            {
                if (debugLog)
                {
                    Debug.Log("WAKE_UP > " + Time.time);
                }
                CurrentStateFunction = WakeUpStateFunction;
                // Invoke finds the method by its name, so the Idle method must keep that name.
                Invoke("Idle", 2.5f);
                break;
            }
            case 2:
            {
                if (debugLog)
                {
                    Debug.Log("IDLE > " + Time.time);
                }
                CurrentStateFunction = IdleStateFunction;
                break;
            }
            case 3:
            {
                if (debugLog)
                {
                    Debug.Log("RUN > " + Time.time);
                }
                CurrentStateFunction = RunStateFunction;
                break;
            }
            case 4:
            {
                if (debugLog)
                {
                    Debug.Log("CRAWL > " + Time.time);
                }
                CurrentStateFunction = CrawlStateFunction;
                break;
            }
            case 5:
            {
                if (debugLog)
                {
                    Debug.Log("TRAP > " + Time.time);
                }
                CurrentStateFunction = TrapStateFunction;
                Invoke("Idle", dizzyTime);
                break;
            }
            case 6:
            {
                if (debugLog)
                {
                    Debug.Log("RETURN > " + Time.time);
                }
                // Each return doubles the turn time; only Reset halves it again.
                rotateSpeed *= 2;
                ShowKey();
                GoHome();
                // Half animation speed while walking home.
                animator.speed = AnimSpeed / 2;
                CurrentStateFunction = ReturnStateFunction;
                break;
            }
            default:
            {
                if (debugLog)
                {
                    Debug.Log("Default case > " + Time.time);
                }
                break;
            }
        }
    }

    /// <summary>
    /// These routines run every frame while selected, holding animator bools at their values; each
    /// also clears flags a previous state may have left set.
    /// </summary>
    private void SleepStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in SLEEP > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("IsSleeping", true);
        }
    }

    private void WakeUpStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in WAKE_UP > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("IsSleeping", false);
            animator.SetBool("WakeUp", true);
        }
    }

    private void IdleStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in IDLE > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("WakeUp", false);
            animator.SetBool("Trap", false);
        }
    }

    private void RunStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in RUN > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("WakeUp", false);
            animator.SetBool("Crawl", false);
            animator.SetBool("Trap", false);
        }
    }

    private void CrawlStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in CRAWL > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("Crawl", true);
            animator.SetBool("Trap", false);
        }
    }

    private void TrapStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in TRAP > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("Trap", true);
        }
    }

    private void ReturnStateFunction ()
    {
        if (debugLog)
        {
            Debug.Log("Meska in RETURN > " + Time.time);
        }
        if (animator)
        {
            animator.SetBool("Trap", false);
        }
    }

    /// <summary>
    /// Scheduled by Update after dizzyTime; resumes the chase unless returning. hSpeed still has
    /// its sign from the slow-down, so the tween restores full speed in the old direction, and
    /// Update turns toward the player if needed; at exactly 0 no tween starts.
    /// </summary>
    public void ChangeStateToWalk ()
    {
        if (currentState != State.Return)
        {
            currentState = State.Walk;
            ChangeState(3);

            // Sets forward without requesting a turn; the facing changes with the next MoveForward
            // or MoveBackwards.
            forward = (AxisPosition(target) > AxisPosition(transform)) ? true : false;

            if (hSpeed < 0)
            {
                StartMoving(-1, flipSpeed);
            }

            if (hSpeed > 0)
            {
                StartMoving(1, flipSpeed);
            }
        }
    }

    public void ChangeStateToDizzy ()
    {
        currentState = State.Dizzy;
        ChangeState(5);
    }

    public void ChangeStateToReturn ()
    {
        currentState = State.Return;
        ChangeState(6);
    }

    public void MoveForward ()
    {
        movementDirection = Moving.Forward;
        bool wasForward = forward;
        forward = true;
        startRotate = true;
        StartMoving(1, flipSpeed);
    }

    public void MoveBackwards ()
    {
        movementDirection = Moving.Backwards;
        bool wasForward = forward;
        forward = false;
        startRotate = true;
        StartMoving(-1, flipSpeed);
    }

    /// <summary>
    /// Walks forward along the active axis at 0.2 of full speed, 0.5 with speed 2.5 since Return
    /// never uses the multiplier, and requests a turn only when the bear faced backwards.
    /// </summary>
    public void GoHome ()
    {
        movementDirection = Moving.Forward;
        bool wasForward = forward;
        forward = true;
        startRotate = (!wasForward) ? true : false;
        StartMoving(0.2f, flipSpeed);
    }

    /// <summary>
    /// Tweens hSpeed from its current value to val over tim seconds; iTween reports each step to
    /// updateToValue and calls the named callbacks on this object by message.
    /// </summary>
    public void StartMoving (float val, float tim)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", hSpeed,
            "to", val,
            "time", tim,
            "onstart", "startToValue",
            "oncomplete", "completeToValue",
            "onupdate", "updateToValue"
        ));
    }

    /// <summary>
    /// Tweens hSpeed to 0, after which completeToValue sets movementDirection to None.
    /// </summary>
    public void StopMoving (float tim)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", hSpeed,
            "to", 0,
            "time", tim,
            "onstart", "startToValue",
            "oncomplete", "completeToValue",
            "onupdate", "updateToValue"
        ));
    }

    /// <summary>
    /// _to is a magnitude that takes hSpeed's sign, so the direction is kept: hSpeed -1 with _to
    /// 0.2 tweens to -0.2.
    /// </summary>
    public void SlowMoving (float tim, float _to)
    {
        if (hSpeed < 0)
        {
            _to = -_to;
        }
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", hSpeed,
            "to", _to,
            "time", tim,
            "onstart", "startToValue",
            "oncomplete", "completeToValue",
            "onupdate", "updateToValue"
        ));
    }

    /// <summary>
    /// Puts the bear back asleep at its spawn point facing backwards, lets it collide with the
    /// player again and restores animator speed and flags; initPosition must already be set.
    /// </summary>
    public void Reset ()
	{
		Debug.Log("Meska > Reset()");
		
		HideKey();

        forward = false;

        CancelInvoke();
        iTween.Stop(gameObject);
        isRotating = false;

        rotateSpeed = normalRotateSpeed * 0.5f;
        directionAngle = positiveDirection ? 0 : 180;

        // Example: axis X gives deltaAngle 90, so yRot = 180 + 90 + directionAngle, which is 270,
        // or 450 wrapped to 90 when directionAngle is 180.
        deltaAngle = (activeAxis == axisEnum.X) ? 90 : 0;

        if (forward == true)
        {
            yRot = 0 + deltaAngle + directionAngle;
        }
        else
        {
            yRot = 180 + deltaAngle + directionAngle;
        }
        if (yRot >= 360)
        {
            yRot -= 360;
        }

        transform.eulerAngles = new Vector3(0, yRot, 0);
        transform.position = initPosition;

        ChangeState(0);

        if (Registry.player)
        {
            Physics.IgnoreCollision(Registry.player.collider, this.collider, false);
        }

        hSpeed = 0;

        if (animator)
        {
            animator.speed = AnimSpeed;
            animator.SetBool("WakeUp", false);
            animator.SetBool("Crawl", false);
            animator.SetBool("Trap", false);
        }
    }

    void startToValue ()
    {}

    /// <summary>
    /// Only a tween ending below 0.05 in magnitude clears movementDirection, so Update's next
    /// checks reissue a move.
    /// </summary>
    void completeToValue ()
    {
        if (Mathf.Abs(hSpeed) < 0.05f)
        {
            movementDirection = Moving.None;
        }
    }

    void updateToValue (float newValue)
    {
        hSpeed = newValue;
    }

    void startToValueRot()
    {
        isRotating = true;
    }

    void completeToValueRot()
    {
        isRotating = false;
    }

    /// <summary>
    /// Applies the tweened angle about y; x and z rotation are always zeroed.
    /// </summary>
    void updateToValueRot(float newValue)
    {
        yRot = newValue;
        transform.eulerAngles = new Vector3(0, yRot, 0);
    }

    private void HideKey ()
    {
        if (key)
        {
            key.SetActive(false);
        }
    }

    private void ShowKey ()
    {
        // Needs a registered player and scene, and shows the key only when the player carries the
        // scene's keyPart.
        if (key && (Registry.player.GetComponent<Inventory>().ItemExists(Registry.scene.GetComponent<MiskasScene>().keyPart)))
        {
            key.SetActive(true);
        }
    }

    /// <summary>
    /// Frees the active axis and freezes the other, leaving the other constraint flags as they are.
    /// </summary>
    private void UpdateConstraints ()
    {
        if (activeAxis == axisEnum.X)
        {
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
        }
        else
        {
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
        }
    }

    /// <summary>
    /// Position along the active axis.
    /// </summary>
    private float AxisPosition (Transform obj)
    {
        return (activeAxis == axisEnum.X) ? obj.position.x : obj.position.z;
    }

    /// <summary>
    /// The zero y makes Distance the absolute difference along the active axis, e.g. x 3 and 7.5
    /// give 4.5.
    /// </summary>
    private float OneAxisDistance (Transform obj1, Transform obj2)
    {
        if (activeAxis == axisEnum.X)
        {
            return Vector2.Distance (new Vector2 (obj1.position.x, 0), new Vector2 (obj2.position.x, 0));
        }
        else
        {
            return Vector2.Distance (new Vector2 (obj1.position.z, 0), new Vector2 (obj2.position.z, 0));
        }
    }
}
