/*
 * Drives a patroller that moves along one world axis between leftDistance behind and rightDistance
 * ahead of its start position. It stays inactive ("dizzy") until its target comes within
 * activateDistance on the XZ plane. Update either drives velocity through Move or counts down
 * waitToStart, keeps the collider and animator in step with isDizzy, and drags an optional block
 * along. Facing changes go through the forward property, which tweens yaw with LeanTween via
 * FlipTo. Start records the start position and facing and begins dizzy.
 */
using System.Collections;
using UnityEngine;

public class Dog : CallaNixObject
{
	public enum axisEnum {
		X, // Use axis X
		Z  // Use axis Z
	}
	public axisEnum _activeAxis;
	private axisEnum activeAxis {
		get {
			return _activeAxis;
		}
		set {
			_activeAxis = value;
			UpdateConstraints();
		}
	}
	
	/// <summary>
	/// Yaw before FlipTo adds HORIZONTAL_ROTATION_OFFSET; e.g. forward on X becomes 90 + 90 = 180
	/// degrees.
	/// </summary>
	private const float X_AXIS_FORWARD_ROTATION_DEGREE = 90f;
	private const float X_AXIS_BACKWARDS_ROTATION_DEGREE = 270f;
	private const float Z_AXIS_FORWARD_ROTATION_DEGREE = 0f;
	private const float Z_AXIS_BACKWARDS_ROTATION_DEGREE = 180f;
	private const float X_AXIS_DIZZY_ROTATION_DEGREE = 180f;
	private const float Z_AXIS_DIZZY_ROTATION_DEGREE = 90f;
	private const float HORIZONTAL_ROTATION_OFFSET = 90f;
	private const float DIZZY_TIME = 0.0f;
	private const float DISTANCE_DELTA = 0.52f;
	protected Animator animator;
	private CapsuleCollider col;
	
	/// <summary>
	/// +1 or -1, the product of the forward and positiveDirection signs, refreshed by both setters.
	/// </summary>
	private int direction;
	
	private bool useFPS;
	private float hSpeed;
	
	private Vector3 initHPosition;

	public bool play = true;

	public bool _forward = true;
	private bool forward {
		get { return _forward; }
		set {
			// Rotates only on a real change, using the new value's angle.
			if (_forward != value) {
				RotateTo(ChangeRotationDegree(value));
			}
			_forward = value;
			direction = GetDirection();
		}
	}
	public bool _positiveDirection = true;
	private bool positiveDirection {
		get { return _positiveDirection; }
		set {
			_positiveDirection = value;
			direction = GetDirection();
		}
	}

	public float speed = 2.5f;
	
	public float leftDistance = 2;
	public float rightDistance = 2;
	public float rotationSpeed = 0.5f;
  
	public bool _isStanding = true;
	private bool isStanding {
		get { return _isStanding; }
		set {
			_isStanding = value;
		}
	}

	public float _waitToStart = 0.5f;
	private float waitToStart {
		get { return _waitToStart; }
		set {
			// Calls WaitTimeIsZero only on the step where the wait first reaches zero.
			if (value == 0 && _waitToStart != 0) {
				WaitTimeIsZero();
			}
			_waitToStart = value;
		}
	}

	private int rotation_tween_id;
	
	public bool _isDizzy;
	private bool isDizzy { 
		get { return _isDizzy; }
		set {
			// Leaving dizzy arms activeTime with minActiveTime, and dizzy only sticks once
			// activeTime has run out; e.g. after Play, Dizzy and Update leave it active for at
			// least 0.5 s.
			if (!value && _isDizzy) {
				activeTime = minActiveTime;
			}
			_isDizzy = value && activeTime <= 0;
		}
	}
	public float dizzyDistance = 1;
	private Vector3 dizzyStartPos;
	private int dizzy_tween_id;

	public float rayYPos = 0.25f;
	public float gizmosOffsetY = -0.2f;
	
	/// <summary>
	/// True until Start, so gizmos follow the object in edit mode and keep the fixed start point in
	/// play.
	/// </summary>
	private bool inEditor = true;

	public GameObject target;
	private float dizzyPosY;

	public float activateDistance = 3;
	public float minActiveTime = 0.5f;

	private float activeTime = 0;

	public GameObject block;
	private Vector3 blockPosDelta;
	
	void Awake(){
		commandsArray = new string[] { "Play", "Stop", "Dizzy", "Switch" };
	}
	
	void Start()
	{
		direction = GetDirection();
		UpdateConstraints();
		
		initHPosition = GetInitHPosition();
		
		inEditor = false;
		
		FlipTo(ChangeRotationDegree(forward));
		
		// hSpeed is set only here, to ±1 from the initial facing.
		hSpeed = forward ? 1 : -1;

		animator = GetComponent<Animator>();
		col = GetComponent<CapsuleCollider>();
		col.height = 0.5f;

		if (block) {
			blockPosDelta = transform.localPosition - block.transform.localPosition;
		}

		// Starts inactive until the target comes near.
		Dizzy();
	}

	void Update() {
    // Moves only when playing, done waiting and active.
    if (play && waitToStart <= 0 && !isDizzy) {
      Move();
    } else {
			if (waitToStart > 0) {
				waitToStart -= Time.deltaTime;
				// Clamped so the waitToStart setter sees an exact zero.
				waitToStart = waitToStart < 0 ? 0 : waitToStart;
			}
      isStanding = true;
    }
		if(animator) animator.SetBool("away", !isDizzy);

		col.center = new Vector3(0, isDizzy ? 0.225f : 0.25f, 0f);

		if (target) {
			// XZ distance between local positions; e.g. (0,0) and (3,4) give 5, beyond the default
			// activateDistance of 3.
			float dist = Vector2.Distance(new Vector2(transform.localPosition.x, transform.localPosition.z), new Vector2(target.transform.localPosition.x, target.transform.localPosition.z));
			
			isDizzy = dist > activateDistance && activeTime <= 0;
			// While inactive, gravity is off and velocity is zeroed, so it hangs in place.
			rigidbody.useGravity = !isDizzy;

			if (isDizzy) {
				rigidbody.velocity = Vector3.zero;
			}
		}

		if (block) {
			block.transform.localPosition = transform.localPosition - blockPosDelta;
		}

		if (activeTime > 0) {
			// activeTime counts down to the moment dizzy may return.
			activeTime -= Time.deltaTime;
		}
	}

	void LateUpdate() {
		if(isDizzy){
		}
	}
  
  private void Move() {
    float trPos = (activeAxis == axisEnum.X) ? transform.position.x : transform.position.z;
    float initPos = (activeAxis == axisEnum.X) ? initHPosition.x : initHPosition.z;
		bool needStop, needFlip;
		// At an end, while moving toward it, Dizzy is called and the velocity along the axis is
		// zeroed; e.g. start x 0, rightDistance 2, forward, x 2.1.
		needFlip = (trPos >= initPos + rightDistance) && forward;
		if (needFlip) {
			Dizzy();
		}
    needStop = (trPos <= initPos - leftDistance) && !forward;
		if (needStop) {
			Dizzy();
		}
    if (!needStop && !needFlip) {
			if (activeAxis == axisEnum.X) {
				// Sets only the active axis and keeps vertical velocity.
				rigidbody.velocity = new Vector3(speed * hSpeed, rigidbody.velocity.y, 0);
			} else {
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, speed * hSpeed);
			}
      
      if (isStanding) {
				isStanding = false;
			}
		} else {
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			isStanding = true;
		}
	}
	

	private void RotateTo(float degree) {
		Hashtable hash = new Hashtable();
		
		hash.Add("ease", LeanTweenType.easeOutQuad);

		if(!isDizzy){
			hash.Add("onComplete", "RotationComplete");
		}
		
		// Cancels the previous rotation tween unless its id matches the dizzy tween.
		if (rotation_tween_id != dizzy_tween_id) {
			LeanTween.cancel(gameObject, rotation_tween_id);
		}

		// Subtracts the offset FlipTo adds back; e.g. yaw 180 gives a start of 90.
		float from = transform.eulerAngles.y - HORIZONTAL_ROTATION_OFFSET;
		
		// LeanTween calls FlipTo with each intermediate angle.
		rotation_tween_id = LeanTween.value(gameObject, "FlipTo", from, degree, rotationSpeed, hash);
		if (isDizzy) {
			Debug.Log(from + " > " + degree + " : " + Time.time);
		}
	}
	
	private void RotationComplete() {
	}
	
	private void FlipTo(float degree) {
		transform.eulerAngles = new Vector3(0f, degree + HORIZONTAL_ROTATION_OFFSET, 0f);
	}
	
	private float ChangeRotationDegree(bool fw) {
		if (activeAxis == axisEnum.X) {
			return fw ? X_AXIS_FORWARD_ROTATION_DEGREE : X_AXIS_BACKWARDS_ROTATION_DEGREE;
		} else {
			return fw ? Z_AXIS_FORWARD_ROTATION_DEGREE : Z_AXIS_BACKWARDS_ROTATION_DEGREE;
		}
	}
	
	private void MoveToDizzyPos(bool to) {
		Vector3 dst = transform.position;
		if (activeAxis == axisEnum.X) {
			dst.z = initHPosition.z;
		} else {
			dst.x = initHPosition.x;
		}
		// True records the on-line point and moves sideways off it; false returns to that point at
		// the current height.
		if (to) {
			dizzyStartPos = dst;
		} else {
			dst = new Vector3(dizzyStartPos.x, transform.position.y, dizzyStartPos.z);
		}
		if (activeAxis == axisEnum.X) {
			if (to) {
				// E.g. initHPosition.z 0, dizzyDistance 1, positiveDirection true gives z 1.
				dst = new Vector3(transform.position.x, transform.position.y, initHPosition.z + dizzyDistance * BoolToDirection(positiveDirection));
			}
		} else {
			if (to) {
				dst = new Vector3(initHPosition.x - dizzyDistance * BoolToDirection(positiveDirection), transform.position.y, transform.position.z);
			}
		}
		
		Hashtable hash = new Hashtable();
		if (to) {
			hash.Add("ease", LeanTweenType.easeOutQuad);
		}

		if (!to) {
			// On the way back, dizzy is cleared and the collider centre restored before the tween
			// starts.
			isDizzy = false;
			GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.25f, 0f);
		}
		
		if (rotation_tween_id != dizzy_tween_id) {
			LeanTween.cancel(gameObject, dizzy_tween_id);
		}
		// The move takes rotationSpeed seconds.
		dizzy_tween_id = LeanTween.move(gameObject, dst, rotationSpeed, hash);
	}

	private void OnCompleteDizzyFrom() {
		isDizzy = false;
	}

	private void WaitTimeIsZero() {
		if (isDizzy) {
		}
	}

	public void Play() {
		play = true;
		isDizzy = false;
	}
	
	public void Stop() {
		play = false;

		// Only takes effect once activeTime has expired, per the isDizzy setter.
		isDizzy = true;
		dizzyPosY = transform.localPosition.y;
	}
	
	public void Switch(){
		isDizzy = !isDizzy;
		if(isDizzy) dizzyPosY = transform.localPosition.y;
	}

	public void Dizzy() {
		// On entry, waitToStart is zeroed so reactivation skips the start delay; dizzyPosY is
		// recorded on every call.
		if (!isDizzy) {
			isDizzy = true;
			waitToStart = 0;
			GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.225f, 0f);
		}
		dizzyPosY = transform.localPosition.y;
	}

	private void UpdateConstraints() {
  	if (activeAxis == axisEnum.X) {
  		rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
  		rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
  	} else {
  		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
  		rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
  	}
  }
	private void UpdateYConstraints(){
		if(isDizzy){
    	rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
    }else{
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
    }
	}

	private Vector3 GetInitHPosition() {
		return transform.position;
	}
	
	private int GetDirection() {
		// E.g. forward false with positiveDirection true gives -1.
		return BoolToDirection(forward) * BoolToDirection(positiveDirection);
	}
	
	private int BoolToDirection(bool param) {
		return param ? 1 : -1;
	}

	private float GetDizzyRotationDegree() {
		float base_rotation = activeAxis == axisEnum.X ? X_AXIS_DIZZY_ROTATION_DEGREE : Z_AXIS_DIZZY_ROTATION_DEGREE;
		
		// E.g. axis X gives 180, or 360 when positiveDirection is false.
		return positiveDirection ? base_rotation : base_rotation + 180;
	}
	
	/// <summary>
	/// Draws the patrol range as a red line, with ticks y units tall at both ends.
	/// </summary>
	void OnDrawGizmos(){
		float offset_y = gizmosOffsetY;
		float y = 0.5f;
		if (inEditor) {
			initHPosition = GetInitHPosition();
		}
		//Creates a line in the editor view.
		//The line is drawn between point A and B
		Gizmos.color = Color.red;
		
		Vector3 pointA;
		Vector3 pointB;

		if (activeAxis == axisEnum.X) {
			pointA = new Vector3(initHPosition.x - leftDistance, transform.position.y + offset_y, transform.position.z);
			pointB = new Vector3(initHPosition.x + rightDistance, transform.position.y + offset_y, transform.position.z);
		} else {
			pointA = new Vector3(transform.position.x, transform.position.y + offset_y, initHPosition.z - leftDistance);
			pointB = new Vector3(transform.position.x, transform.position.y + offset_y, initHPosition.z + rightDistance);
		}
		
		Gizmos.DrawLine(pointA, pointB);
    Gizmos.DrawLine(pointA + new Vector3(0, y * 0.5f, 0), pointA - new Vector3(0, y * 0.5f, 0));
    Gizmos.DrawLine(pointB + new Vector3(0, y * 0.5f, 0), pointB - new Vector3(0, y * 0.5f, 0));
	}
}
