/*
 * Patrols a monkey enemy between leftDistance and rightDistance around its spawn point along one
 * axis, turning through LeanTween rotations. With smart enabled it raycasts ahead, and behind
 * while alerted, for the target tag, shows an alert sign, doesn't turn away at a patrol edge while
 * the target is ahead, and turns round when the target appears behind. Awake lists Play, Stop and
 * Dizzy as its commands. Dizzy stuns it for DIZZY_TIME by reusing the waitToStart countdown, turns
 * it, slides it sideways, shrinks its collider and drops the coin once; when the countdown reaches
 * zero, the waitToStart setter undoes the pose.
 */
using System;
using System.Collections;

using UnityEngine;

public class Monkey : CallaNixObject
{
    /// <summary>
    /// Axis the monkey patrols; Start passes it on to the coin and its circular movement.
    /// </summary>
    public enum axisEnum
    {
        X,
        Z,
    };

    protected Animator animator;
    private CapsuleCollider col;
    /// <summary>
    /// Shown only while the monkey is dizzy; hidden in Start and on recovery.
    /// </summary>
    public GameObject apelsinas;
    /// <summary>
    /// Kept hidden until DropCoin detaches and shows it, then set to null so only one coin drops.
    /// </summary>
    public GameObject coin;

    // const var's
    const float X_AXIS_FORWARD_ROTATION_DEGREE = 90f;
    const float X_AXIS_BACKWARDS_ROTATION_DEGREE = 270f;

    /// <summary>
    /// Facing angles per axis and direction before FlipTo adds HORIZONTAL_ROTATION_OFFSET; e.g. X
    /// forward 90 gives a y rotation of 180, Z backwards 180 gives 270.
    /// </summary>
    const float Z_AXIS_FORWARD_ROTATION_DEGREE = 0f;
    const float Z_AXIS_BACKWARDS_ROTATION_DEGREE = 180f;

    const float X_AXIS_DIZZY_ROTATION_DEGREE = 180f;
    const float Z_AXIS_DIZZY_ROTATION_DEGREE = 90f;

    /// <summary>
    /// FlipTo adds this and RotateTo subtracts it from the current y angle, so tweens run in the
    /// same space as the angle constants.
    /// </summary>
    const float HORIZONTAL_ROTATION_OFFSET = 90f;

    /// <summary>
    /// Seconds of stun, counted down through waitToStart.
    /// </summary>
    const float DIZZY_TIME = 5f;

    /// <summary>
    /// Signed world direction, the product of the forward and positiveDirection signs; both setters
    /// keep it current.
    /// </summary>
    private int direction;

    /// <summary>
    /// Toggled by the Play and Stop commands; while false, Move is skipped.
    /// </summary>
    public bool play = true;

    public Smart smart;

    // activeAxis is hack to switch between forward and backwards movement types
    public axisEnum _activeAxis;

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

    public bool _forward = true;

    /// <summary>
    /// Setting a new value starts a turn to the matching facing angle; setting the same value only
    /// recomputes direction.
    /// </summary>
    private bool forward
    {
        get
        {
            return _forward;
        }
        set
        {
            if (_forward != value)
            {
                // rotate monkey direction
                RotateTo(ChangeRotationDegree(value));
            }
            _forward = value;
            direction = GetDirection();
        }
    }

    public bool _positiveDirection = true;

    /// <summary>
    /// Flips which world direction counts as forward, used for the dizzy slide, the dizzy angle and
    /// the coin; setting it recomputes direction.
    /// </summary>
    private bool positiveDirection
    {
        get
        {
            return _positiveDirection;
        }
        set
        {
            _positiveDirection = value;
            direction = GetDirection();
        }
    }

    public float speed = 2.5f;
    /// <summary>
    /// Patrol limits measured from the spawn point along the active axis: spawn x 10 with the
    /// defaults gives a range of 8 to 12.
    /// </summary>
    public float leftDistance = 2f;
    public float rightDistance = 2f;
    /// <summary>
    /// Duration in seconds of the turn and dizzy slide tweens.
    /// </summary>
    public float rotationSpeed = 0.5f;

    /// <summary>
    /// Travel sign, 1 or -1, multiplied by speed in Move.
    /// </summary>
    private float hSpeed;

    /// <summary>
    /// True while not moving; the next move after standing reissues the turn to the current facing.
    /// </summary>
    public bool _isStanding = true;

    private bool isStanding
    {
        get
        {
            return _isStanding;
        }
        set
        {
            _isStanding = value;
        }
    }

    public float _waitToStart = 0.5f;

    /// <summary>
    /// Delay before moving, also used as the stun timer; the setter calls WaitTimeIsZero only on
    /// the change from nonzero to exactly zero, which Update's clamp at 0 produces.
    /// </summary>
    private float waitToStart
    {
        get
        {
            return _waitToStart;
        }
        set
        {
            if (value == 0f && _waitToStart != 0f)
            {
                WaitTimeIsZero ();
            }
            _waitToStart = value;
        }
    }

    /// <summary>
    /// Distance off the patrol line that the monkey slides to when dizzy.
    /// </summary>
    public float dizzyDistance = 1f;
    private Vector3 initHPosition;
    /// <summary>
    /// LeanTween ids kept so a running turn or dizzy slide can be cancelled before a new one
    /// starts.
    /// </summary>
    private int rotation_tween_id;

    [Serializable]
    public class Smart
    {
        public bool enabled;

        /// <summary>
        /// Tag that the rays and collisions look for.
        /// </summary>
        public string target = "Player";

        public float _rayLength = 5f;

        /// <summary>
        /// Clamped to at least 1 on set; Awake applies the same floor to the serialized field,
        /// which the inspector writes directly.
        /// </summary>
        public float rayLength
        {
            get
            {
                return _rayLength;
            }
            set
            {
                _rayLength = value < 1f ? 1f : value;
            }
        }

        public float alertTime = 3f;

        public bool _alert;

        /// <summary>
        /// Setting it restarts the timer: true loads alertTime, false clears it.
        /// </summary>
        public bool alert
        {
            get
            {
                return _alert;
            }
            set
            {
                _alert = value;
                timeLeftForAlert = _alert ? alertTime : 0f;
            }
        }

        public float timeLeftForAlert;
    }

    private GameObject alert_sign;
    /// <summary>
    /// Results of the last ray checks; they keep their value while smart is off or the back ray
    /// isn't cast.
    /// </summary>
    private bool targetInFwRay = false;
    private bool targetInBackRay = false;

    public bool isDizzy = false;
    private Vector3 dizzyStartPos;
    private int dizzy_tween_id;

    public float rayYPos = 0.25f;
    public float gizmosOffsetY = -0.2f;
    /// <summary>
    /// True until Start, so gizmos follow the object while it is moved in the editor and stay at
    /// the spawn point during play.
    /// </summary>
    private bool inEditor = true;

    /// <summary>
    /// Found by name in Start and used to play the dizzy sound.
    /// </summary>
    private GameObject sounds;

    private void Awake ()
    {
        commandsArray = new string[]
        {
            "Play",
            "Stop",
            "Dizzy"
        };

        // Uses the first direct child named alert_sign and hides it.
        foreach (Transform t in transform)
        {
            if (t.gameObject.name == "alert_sign")
            {
                alert_sign = t.gameObject;
                alert_sign.SetActive (false);
                break;
            }
        }

        if (smart.rayLength < 1f)
        {
            smart.rayLength = 1f;
        }
    }

    private void Start ()
    {
        // The spawn point that bounds the patrol is taken here; FlipTo then snaps the facing
        // without a tween and hSpeed takes forward's sign.
        direction = GetDirection ();
        UpdateConstraints ();
        initHPosition = GetInitHPosition ();

        inEditor = false;
        FlipTo (ChangeRotationDegree (forward));
        hSpeed = forward ? 1 : -1;

        animator = GetComponent<Animator> ();

        // Passes the axis and direction to the coin, anchors its circular movement 1.5 units above
        // the monkey and hides it until dropped.
        if (coin)
        {
            coin.GetComponent<Coin> ().activeAxis = activeAxis == axisEnum.X ? Coin.axisEnum.X : Coin.axisEnum.Z;
            coin.GetComponent<Coin> ().positiveDirection = positiveDirection;

            CircularMovement circularMovement = coin.GetComponent<CircularMovement> ();

            if (circularMovement)
            {
                circularMovement.activeAxis = activeAxis == axisEnum.X ? CircularMovement.axisEnum.X : CircularMovement.axisEnum.Z;
                circularMovement.UpdateInitPosition (transform.position + new Vector3 (0f, 1.5f, 0f));
            }

            coin.SetActive (false);
        }

        col = GetComponent<CapsuleCollider> ();

        if (apelsinas)
        {
            apelsinas.SetActive (false);
        }

        sounds = GameObject.Find ("Sounds");
    }

    private void Update ()
    {
        // Moves only when playing, not waiting and not dizzy; otherwise waitToStart counts down to
        // 0, which ends a stun through the setter.
        if (play && waitToStart <= 0f && !isDizzy)
        {
            if (smart.enabled)
            {
                FindTargetFw ();
                // The back ray is cast only while alerted.
                if (smart.alert)
                {
                    FindTargetBack ();
                }
                // The alert runs out alertTime seconds after it was last set; every forward ray
                // hit on the target sets it again.
                if (smart.timeLeftForAlert > 0f)
                {
                    smart.timeLeftForAlert -= Time.deltaTime;
                }
                else if (smart.alert)
                {
                    SetAlert (false);
                }
            }
            Move ();
        }
        else
        {
            if (waitToStart > 0f)
            {
                waitToStart -= Time.deltaTime;
                waitToStart = waitToStart < 0f ? 0f : waitToStart;
            }
            isStanding = true;
        }

        // Keeps the hidden coin's anchor above the monkey; once DropCoin nulls coin this stops.
        if (coin)
        {
            CircularMovement circularMovement = coin.GetComponent<CircularMovement> ();
            if (circularMovement)
            {
                circularMovement.UpdateInitPosition (transform.position + new Vector3 (0f, 1.5f, 0f));
            }
        }

        if (animator)
        {
            animator.SetBool ("Dizzy", isDizzy);
        }
    }

    /// <summary>
    /// Reverses at the patrol limits unless the target is in the forward ray; then the edge flag
    /// stays set, so no velocity is written and the monkey counts as standing.
    /// </summary>
    private void Move ()
    {
        bool wasChangedStateFw;
        bool wasChangedStateBack;
        float thisPosition = activeAxis == axisEnum.X ? transform.position.x : transform.position.z;
        float initHPositionRef = activeAxis == axisEnum.X ? initHPosition.x : initHPosition.z;

        // check right
        wasChangedStateFw = thisPosition >= initHPositionRef + rightDistance && forward;
        if (wasChangedStateFw && !targetInFwRay)
        {
            wasChangedStateFw = false;

            // switch forward/backwards
            forward = false;
            hSpeed = -1f;
        }

        // check left
        wasChangedStateBack = thisPosition <= initHPositionRef - leftDistance && !forward;
        if (wasChangedStateBack && !targetInFwRay)
        {
            wasChangedStateBack = false;

            // switch forward/backwards
            forward = true;
            hSpeed = 1f;
        }

        // A target seen behind turns the monkey toward it.
        if (targetInBackRay)
        {
            forward = !forward;
            hSpeed = BoolToDirection (forward);
        }

        // horizontal movement
        if (!wasChangedStateBack && !wasChangedStateFw)
        {
            if (activeAxis == axisEnum.X)
            {
                rigidbody.velocity = new Vector3(speed * hSpeed, rigidbody.velocity.y, 0);
            }
            else 
            {
                rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, speed * hSpeed);
            }
            // Moving again after standing reissues the turn to the current facing, e.g. after a
            // stun or a pause at an edge.
            if (isStanding)
            {
                RotateTo (ChangeRotationDegree (forward));
            }
            isStanding = false;
        }
        else
        { // monkey is standing and don't move
            isStanding = true;
        }
    }

    /// <summary>
    /// Tweens the y angle through FlipTo from the current angle to degree; outside a stun the
    /// collider center x is set to 0 for the turn and RotationComplete runs at the end.
    /// </summary>
    private void RotateTo (float degree)
    {
        Hashtable ht = new Hashtable ();
        ht.Add ("ease", LeanTweenType.easeOutQuad);

        if (!isDizzy)
        {
            ht.Add ("onComplete", "RotationComplete");
            col.center = new Vector3 (0f, col.center.y, col.center.z);
        }

        if (rotation_tween_id != dizzy_tween_id)
        {
            LeanTween.cancel (gameObject, rotation_tween_id);
        }

        // Removes FlipTo's offset so the tween starts in the same space as degree, e.g. a y angle
        // of 180 starts at 90.
        float val_from = transform.eulerAngles.y - HORIZONTAL_ROTATION_OFFSET;
        rotation_tween_id = LeanTween.value (gameObject, "FlipTo", val_from, degree, rotationSpeed, ht);

        if (isDizzy)
        {
            Debug.Log (val_from + " > " + degree + " : " + Time.time);
        }
    }

    private void RotationComplete ()
    {
        // Moves the collider center to -0.15 on local x after a finished turn; RotateTo centers it
        // during the turn.
        col.center = new Vector3 (-0.15f, col.center.y, col.center.z);
    }

    private void FlipTo (float degree)
    {
        transform.eulerAngles = new Vector3 (0f, degree + HORIZONTAL_ROTATION_OFFSET, 0f);
    }

    private float ChangeRotationDegree (bool fw)
    {
        if (activeAxis == axisEnum.X)
        {
            return fw ? X_AXIS_FORWARD_ROTATION_DEGREE : X_AXIS_BACKWARDS_ROTATION_DEGREE;
        }
        else
        {
            return fw ? Z_AXIS_FORWARD_ROTATION_DEGREE : Z_AXIS_BACKWARDS_ROTATION_DEGREE;
        }
    }

    /// <summary>
    /// With to true, records the position snapped onto the patrol line and slides dizzyDistance off
    /// it, along z for the X axis or along x with the opposite sign for Z, signed by
    /// positiveDirection: X axis, spawn z 0, distance 1, positive gives z 1. With to false, slides
    /// back to the recorded point at the current height and restores the normal collider.
    /// </summary>
    private void MoveToDizzyPos (bool to)
    {
        Vector3 curr_pos = transform.position;

        if (activeAxis == axisEnum.X)
        {
            curr_pos.z = initHPosition.z;
        }
        else
        {
            curr_pos.x = initHPosition.x;
        }

        if (to)
        {
            dizzyStartPos = curr_pos;
        }
        else
        {
            curr_pos = new Vector3 (dizzyStartPos.x, transform.position.y, dizzyStartPos.z);
        }

        if (activeAxis == axisEnum.X)
        {
            if (to)
            {
                curr_pos = new Vector3 (transform.position.x, transform.position.y, initHPosition.z + dizzyDistance * BoolToDirection (positiveDirection));
            }
        }
        else
        {
            if (to)
            {
                curr_pos = new Vector3 (initHPosition.x - dizzyDistance * BoolToDirection (positiveDirection), transform.position.y, transform.position.z);
            }
        }

        Hashtable ht = new Hashtable ();
        if (to)
        {
            ht.Add ("ease", LeanTweenType.easeOutQuad);
        }

        if (!to)
        {
            // Recovery clears isDizzy here, before the slide back ends.
            isDizzy = false;
            GetComponent<CapsuleCollider> ().radius = 0.3f;
            GetComponent<CapsuleCollider> ().height = 0.8f;

            if (apelsinas)
            {
                apelsinas.SetActive (false);
            }
        }

        if (rotation_tween_id != dizzy_tween_id)
        {
            LeanTween.cancel (gameObject, dizzy_tween_id);
        }

        dizzy_tween_id = LeanTween.move (gameObject, curr_pos, rotationSpeed, ht);
    }

    private void OnCompleteDizzyFrom ()
    {
        isDizzy = false;
    }

    /// <summary>
    /// Called from the waitToStart setter when the countdown ends; a stun ends by sliding back, and
    /// since MoveToDizzyPos has cleared isDizzy, the turn gets the RotationComplete callback.
    /// </summary>
    private void WaitTimeIsZero ()
    {
        if (isDizzy)
        {
            MoveToDizzyPos (false);
            RotateTo (ChangeRotationDegree (forward));
        }
    }

    /// <summary>
    /// Casts rayLength from rayYPos above the pivot along the facing; only the first collider hit
    /// counts, so anything in between hides the target. Only the X axis is checked; on Z the flag
    /// keeps its last value.
    /// </summary>
    private void FindTargetFw ()
    {
        var surr_pos = transform.position + Vector3.up * rayYPos;

        if (activeAxis == axisEnum.X)
        {
            RaycastHit hit;
            if (Physics.Raycast (surr_pos, Vector3.right * BoolToDirection (forward), out hit, smart.rayLength))
            {
                string target = hit.collider.gameObject.tag;
                if (target == smart.target)
                {
                    SetAlert (true);
                    targetInFwRay = true;
                }
                else
                {
                    targetInFwRay = false;
                }
                Debug.DrawLine (surr_pos, hit.point, Color.green);
            }
            else
            {
                targetInFwRay = false;
            }
        }
    }

    /// <summary>
    /// Same cast in the opposite direction, run only while alerted.
    /// </summary>
    private void FindTargetBack ()
    {
        var surr_pos = transform.position + Vector3.up * rayYPos;

        if (activeAxis == axisEnum.X)
        {
            RaycastHit hit;
            if (Physics.Raycast (surr_pos, -Vector3.right * BoolToDirection (forward), out hit, smart.rayLength))
            {
                string target = hit.collider.gameObject.tag;
                if (target == smart.target)
                {
                    SetAlert (true);
                    targetInBackRay = true;
                }
                else
                {
                    targetInBackRay = false;
                }
                Debug.DrawLine (surr_pos, hit.point, Color.yellow);
            }
            else
            {
                targetInBackRay = false;
            }
        }
    }

    /// <summary>
    /// Toggles the sign only on a change, but always writes alert, which restarts its timer.
    /// </summary>
    private void SetAlert (bool val)
    {
        if (smart.enabled)
        {
            if (smart.alert != val)
            {
                if (alert_sign)
                {
                    alert_sign.SetActive (val);
                }
            }
            smart.alert = val;
        }
    }

    /// <summary>
    /// Hits the target on contact unless dizzy, and raises the alert.
    /// </summary>
    private void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.tag == smart.target && !isDizzy)
        {
            collision.gameObject.GetComponent<CallaNixObject> ().ExecuteCommand ("Hit", gameObject);
            SetAlert (true);
        }
    }

    public void Play ()
    {
        play = true;
    }

    public void Stop ()
    {
        play = false;
    }

    /// <summary>
    /// Ignored while already dizzy; setting waitToStart to DIZZY_TIME halts movement in Update and
    /// times the stun.
    /// </summary>
    public void Dizzy ()
    {
        if (!isDizzy)
        {
            isDizzy = true;
            waitToStart = DIZZY_TIME;

            SetAlert (false);

            // The turn and the slide run together; isDizzy is already true, so this turn gets no
            // RotationComplete callback.
            RotateTo (GetDizzyRotationDegree ());
            MoveToDizzyPos (true);

            // Shrinks the collider while stunned; MoveToDizzyPos(false) sets radius 0.3 and height
            // 0.8 back.
            GetComponent<CapsuleCollider> ().radius = 0.05f;
            GetComponent<CapsuleCollider> ().height = 0.6f;

            if (apelsinas)
            {
                apelsinas.SetActive (true);
            }

            if (coin)
            {
                DropCoin ();
            }

            if (sounds)
            {
                sounds.GetComponent<Sounds> ().PlayMonkeyDizzyAudio (gameObject);
            }
        }
    }

    /// <summary>
    /// Reparents the coin to the monkey's parent so it no longer follows the monkey, starts its
    /// circular motion above the drop point and clears coin so it can't drop twice.
    /// </summary>
    private void DropCoin ()
    {
        CircularMovement circularMovement = coin.GetComponent<CircularMovement> ();

        if (circularMovement)
        {
            circularMovement.UpdateInitPosition (transform.position + new Vector3 (0f, 1.5f, 0f));
            circularMovement.play = true;
        }

        coin.transform.parent = transform.parent;
        coin.SetActive (true);
        coin = null;
    }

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
    /// The spawn point is the position at Start; in the editor the gizmos read it on every draw.
    /// </summary>
    private Vector3 GetInitHPosition ()
    {
        return transform.position;
    }

    // +z = +1, -z = -1 (or +x = +1, -x = -1)
    private int GetDirection ()
    {
        // Example: forward false and positiveDirection true give -1.
        return BoolToDirection (forward) * BoolToDirection (positiveDirection);
    }

    private int BoolToDirection (bool param)
    {
        return param ? 1 : -1;
    }

    /// <summary>
    /// X axis gives 180 and Z 90; a negative direction adds 180, so X becomes 360.
    /// </summary>
    private float GetDizzyRotationDegree ()
    {
        float degree = activeAxis == axisEnum.X ? X_AXIS_DIZZY_ROTATION_DEGREE : Z_AXIS_DIZZY_ROTATION_DEGREE;
        return positiveDirection ? degree : degree + (HORIZONTAL_ROTATION_OFFSET * 2);
    }

    /// <summary>
    /// Draws the patrol range as a red line with 0.5 tall end ticks, offset by gizmosOffsetY from
    /// the pivot.
    /// </summary>
    private void OnDrawGizmos ()
    {
        float gizmosH = 0.5f;
        Vector3 first, second;

        float surr_pos = gizmosOffsetY;

        if (inEditor)
        {
            initHPosition = GetInitHPosition ();
        }

        Gizmos.color = Color.red;

        if (activeAxis == axisEnum.X)
        {
            first = new Vector3 (initHPosition.x - leftDistance, transform.position.y + surr_pos, transform.position.z);
            second = new Vector3 (initHPosition.x + rightDistance, transform.position.y + surr_pos, transform.position.z);
        }
        else
        {
            first = new Vector3 (transform.position.x, transform.position.y + surr_pos, initHPosition.z - leftDistance);
            second = new Vector3 (transform.position.x, transform.position.y + surr_pos, initHPosition.z + rightDistance);
        }

        Gizmos.DrawLine (first, second);

        // draw left perpendicular
        Gizmos.DrawLine (first + new Vector3 (0f, gizmosH * 0.5f, 0f), first - new Vector3 (0f, gizmosH * 0.5f, 0f));

        // draw right perpendicular
        Gizmos.DrawLine (second + new Vector3 (0f, gizmosH * 0.5f, 0f), second - new Vector3 (0f, gizmosH * 0.5f, 0f));
    }
}
