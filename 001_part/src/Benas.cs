/*
 * Drives an enemy that rests until woken, then chases its target along one world axis. It steers
 * by tweening a signed speed factor, hSpeed, toward ±1 with iTween, and turns by tweening yRot.
 * Update picks a direction from the target's position on that axis, writes the rigidbody
 * velocity, and then runs the animator routine chosen by ChangeState. Touching the player raises
 * scene flags and switches it to the return state, which shows the key and backs off slowly. A trap pushes it up
 * and stuns it for dizzyTime. Start records the home position before Reset puts everything back at
 * rest.
 */
using UnityEngine;
using System.Collections;

public class Benas : CallaNixObject
{
	public enum Moving {None,Forward,Backwards}
	public enum State   {Idle,Walk,Attack,Dizzy,Rest,Return}

	public enum axisEnum {
		X, // Use axis X
		Z  // Use axis Z
	}
	/// <summary>
	/// Serialized movement axis; setting it through activeAxis also refreshes the rigidbody
	/// position freezes.
	/// </summary>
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
	public float AnimSpeed = 1.2f;
	
	public bool forward = true;
	/// <summary>
	/// Signed speed factor, normally in [-1, 1], written only by the iTween callback updateToValue;
	/// its sign is the travel direction along the active axis and 0 means stopped.
	/// </summary>
	private float hSpeed;
	public float speed = 2.5f;
	public float startSpeed = 2.0f;
	public float flipSpeed = 1.0f;
	public float stopSpeed = 0.3f;
	public float slowSpeed = 0.2f;
	public float dizzyTime = 3.0f;
	public bool debugLog;

	public State currentState = State.Rest;
	public Moving movementDirection = Moving.None;
	private float directionAngle;
	public bool positiveDirection = true;
	public Transform target;

	/// <summary>
	/// Turn duration in seconds passed to iTween; Reset sets it to half the normal duration and case 6
	/// of ChangeState doubles it.
	/// </summary>
	private float rotateSpeed = 0.90000004f;
	private float normalRotateSpeed;
	private float doubleRotateSpeed;
	/// <summary>
	/// Current facing in degrees, written by Reset and by the rotation tween, and used as the start
	/// angle of the next turn.
	/// </summary>
	public float yRot;
	public float deltaAngle;
	
	/// <summary>
	/// Turn request set by the movement methods and consumed by FixedUpdate.
	/// </summary>
	private bool startRotate;
	private bool isRotating;
	private float fromAngle;
	private float toAngle;
	private Vector3 initPosition;
	
	/// <summary>
	/// Beyond this one-axis distance velocity is multiplied by fasterMultiplier, except while
	/// returning; e.g. speed 2.5 and hSpeed 1 give 2.5 near and 5.0 far.
	/// </summary>
	public float minDistToMoveFaster = 9.0f;
	public float fasterMultiplier = 2.0f;

	public GameObject key;
	public GameObject swapSound;
	
	protected Animator animator;

	/// <summary>
	/// Per-frame animator routine picked by ChangeState; Update calls it every frame, so Reset's
	/// ChangeState(0) must run before the first Update.
	/// </summary>
	private delegate void CurrentStateDelegate();
	private CurrentStateDelegate CurrentStateFunction;

	/*************** BUILT INS ***************/
	void Awake(){
		commandsArray = new string[] { "Move" };
		optional = new Hashtable();
		// Easing handed to LeanTween by the Move command.
		optional.Add("ease", LeanTweenType.easeOutQuad);
		normalRotateSpeed = rotateSpeed;
		doubleRotateSpeed = rotateSpeed * 2.0f;
	}
	
	void Start()
	{
		if(Registry.player) target = Registry.player.transform;
		animator = GetComponent<Animator>();
		
		UpdateConstraints();
		// Home must be captured before Reset, which moves the body back to it.
		initPosition = transform.position;
		Reset();
		
		commData = gameObject.GetComponent<CommandData>();
		if(commData){
			tweenTime = commData.tweenTime;
		}else{
			Debug.LogWarning("CommandData component not found on '"+gameObject.name+"'");
		}
	}
	
	void Update()
	{
		// While walking and more than 0.5 units away, steer toward the target's side;
		// movementDirection keeps the speed tween from restarting every frame.
		if(OneAxisDistance(transform, target) > 0.5f && currentState == State.Walk){
			if(AxisPosition(target) > AxisPosition(transform)){
				if(movementDirection != Moving.Forward){ MoveForward(); }
			}else{
				if(movementDirection != Moving.Backwards){ MoveBackwards(); }
			}
		}

		// Catches the case where hSpeed is zero or still points away after a tween, as long as no
		// turn is running.
		if(!isRotating && currentState == State.Walk){
			if(AxisPosition(target) > AxisPosition(transform) && hSpeed <= 0){
				MoveForward();
			}else if(AxisPosition(target) < AxisPosition(transform) && hSpeed >= 0){
				MoveBackwards();
			}
		}
		// Dizzy lasts one frame here: speed eases to slowSpeed over stopSpeed seconds, the state
		// becomes Idle so traps are skipped, and walking resumes after dizzyTime.
		if(currentState == State.Dizzy){
			SlowMoving(stopSpeed, slowSpeed);
			currentState = State.Idle;
			Invoke("ChangeStateToWalk", dizzyTime);
		}

		float multiplier = 1.0f;
		if(currentState != State.Return && OneAxisDistance(transform, target) > minDistToMoveFaster){
			multiplier = fasterMultiplier;
		}
		// Only the active axis moves; e.g. hSpeed -0.2 while returning gives -0.5 units per second
		// at any distance.
		float axisSpeed = speed * hSpeed * multiplier;
		rigidbody.velocity = (activeAxis == axisEnum.X) ? new Vector3(axisSpeed, rigidbody.velocity.y, 0) : new Vector3(0, rigidbody.velocity.y, axisSpeed);
		CurrentStateFunction();
	}
	void FixedUpdate(){
		if(positiveDirection){
			directionAngle = 0.0f;
		}else{
			directionAngle = 180.0f;
		}

		if(startRotate){
			// A turn starts when none is running, or at any time while walking or returning, so a
			// reversal can interrupt a turn in progress.
			if(!isRotating || currentState == State.Walk || currentState == State.Return){
				fromAngle = yRot;
				// E.g. forward on axis X with positiveDirection true gives 0 + 90 + 0 = 90;
				// backwards gives 270.
				toAngle = (forward ? 0 : 180)+deltaAngle+directionAngle;
				if(toAngle >= 360.0f) toAngle -= 360.0f;
				iTween.ValueTo(gameObject,iTween.Hash("from",fromAngle,"to",toAngle,"time",rotateSpeed,"onstart","startToValueRot","oncomplete","completeToValueRot","onupdate","updateToValueRot"));
			}
			// Cleared even when no turn began.
			startRotate = false;
		}
				
		if(animator) animator.SetFloat("Speed", Mathf.Abs(hSpeed));
	}
	
	void OnCollisionEnter(Collision collision) {
		// A catch counts only when this enemy is not stunned (Dizzy or Idle) and the player's BotCtrl
		// is not already dizzy.
		if(collision.gameObject.tag == "Player" && currentState != State.Dizzy && currentState != State.Idle){
			Debug.Log("Bum to Player > "+Time.time);
			if(!collision.gameObject.GetComponent<BotCtrl>().isDizzy){
				currentState = State.Walk;
				collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOn",null);
				collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);
				ChangeStateToReturn();
				Registry.scene.GetComponent<NamasScene>().playerWasCaught = true;
				Registry.scene.GetComponent<NamasScene>().FadeIn();
				Registry.scene.GetComponent<NamasScene>().HideKey();
				// Collisions with this player stay off until Reset restores them.
				Physics.IgnoreCollision(collision.collider, collider);
				if(swapSound){
					swapSound.GetComponent<BaseAction>().Execute();
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collider){
		// Traps act only in moving states; Idle covers the recovery window after a stun.
		if(collider.gameObject.tag == "Trap" && currentState != State.Dizzy && currentState != State.Idle){
			rigidbody.AddForce(Vector3.up * 500);
			if(currentState != State.Return){
				ChangeStateToDizzy();
			}else{
				// While returning, a trap pushes it back along the active axis instead of stunning it.
				rigidbody.AddForce(((activeAxis == axisEnum.X) ? -Vector3.right : -Vector3.forward) * 600);
			}
		}
	}
	
	/*************** MY CUSTOM FUNCTIONS ***************/
	public void WakeUp(){
		// Case 1 schedules Idle after 2.5 s, which starts the walk.
		ChangeState(1);
		Move();

		forward = true; // benas looks to the right
		startRotate = true;
	}
	
	/// <summary>
	/// Scheduled by ChangeState cases 1 and 5; it does nothing once returning.
	/// </summary>
	public void Idle(){
		if(currentState != State.Return){
			currentState = State.Walk;
			ChangeState(2); // start moving
		}
	}
	
	/// <summary>
	/// True picks the crawl animation; false switches to running unless still resting.
	/// </summary>
	public void Crawl(bool val){
		if(val){
			ChangeState(4);
		}else{
			if(currentState != State.Rest){
				ChangeState(3);
			}
		}
	}
	
	public void Return(){
		currentState = State.Return;
		ChangeState(6);
	}

	/// <summary>
	/// Maps a code to an animator routine: 0 rest, 1 wake, 2 idle, 3 run, 4 crawl, 5 trap, 6
	/// return. Only case 0 sets currentState; most callers set it before calling.
	/// </summary>
	public void ChangeState(int state){
		switch(state){
			case 0:
				if(debugLog) Debug.Log("SLEEP > "+Time.time);
				currentState = State.Rest;
				CurrentStateFunction = SleepStateFunction;
				break;
			case 1:
				if(debugLog) Debug.Log("WAKE_UP > "+Time.time);
				CurrentStateFunction = WakeUpStateFunction;
				Invoke("Idle", 2.5f);
				break;
			case 2:
				if(debugLog) Debug.Log("IDLE > "+Time.time);
				CurrentStateFunction = IdleStateFunction;
				break;
			case 3:
				if(debugLog) Debug.Log("RUN > "+Time.time);
				CurrentStateFunction = RunStateFunction;
				break;
			case 4:
				if(debugLog) Debug.Log("CRAWL > "+Time.time);
				CurrentStateFunction = CrawlStateFunction;
				break;
			case 5:
				if(debugLog) Debug.Log("TRAP > "+Time.time);
				CurrentStateFunction = TrapStateFunction;
				Invoke("Idle", dizzyTime);
				break;
			case 6:
				if(debugLog) Debug.Log("RETURN > "+Time.time);
				rotateSpeed *= 2.0f;
				ShowKey();
				GoHome();
				// Animation plays at half speed while returning; Reset restores AnimSpeed.
				animator.speed = AnimSpeed/2;
				CurrentStateFunction = ReturnStateFunction;
				break;
			default:
				if(debugLog) Debug.Log("Default case > "+Time.time);
				break;
		}
	}
	private void SleepStateFunction(){
		if(debugLog) Debug.Log("Meska in SLEEP > "+Time.time);
		if(animator) animator.SetBool("IsSleeping", true);
	}
	private void WakeUpStateFunction(){
		if(debugLog) Debug.Log("Meska in WAKE_UP > "+Time.time);
		if(animator){
			animator.SetBool("IsSleeping", false);
			animator.SetBool("WakeUp", true);
		}
	}
	
	private void IdleStateFunction(){
		if(debugLog) Debug.Log("Meska in IDLE > "+Time.time);
		if(animator){
			animator.SetBool("WakeUp", false);
			animator.SetBool("Trap", false);
		}
	}
	private void RunStateFunction(){
		if(debugLog) Debug.Log("Meska in RUN > "+Time.time);
		if(animator){
			animator.SetBool("WakeUp", false);
			animator.SetBool("Crawl", false);
			animator.SetBool("Trap", false);
		}
	}
	private void CrawlStateFunction(){
		if(debugLog) Debug.Log("Meska in CRAWL > "+Time.time);
		if(animator){
			animator.SetBool("Crawl", true);
			animator.SetBool("Trap", false);
		}
	}
	private void TrapStateFunction(){
		if(debugLog) Debug.Log("Meska in TRAP > "+Time.time);
		if(animator){
			animator.SetBool("Trap", true);
		}
	}
	private void ReturnStateFunction(){
		if(debugLog) Debug.Log("Meska in RETURN > "+Time.time);
		if(animator){
			animator.SetBool("Trap", false);
		}
	}
	public void ChangeStateToWalk(){
		if(currentState != State.Return){
			currentState = State.Walk;
			ChangeState(3);
			// After a stun hSpeed is ±slowSpeed, so the lines below ramp it back to full magnitude
			// with the same sign; Update then reverses it if needed.
			forward = (AxisPosition(target) > AxisPosition(transform)) ? true : false;
			
			if(hSpeed < 0) StartMoving(-1.0f, flipSpeed);
			if(hSpeed > 0) StartMoving(1.0f, flipSpeed);
		}
	}
	public void ChangeStateToDizzy(){
		currentState = State.Dizzy;
		ChangeState(5);
	}
	public void ChangeStateToReturn(){
		currentState = State.Return;
		ChangeState(6);
	}
	
	public void MoveForward(){
		movementDirection = Moving.Forward;
		
		forward = true;
		
		startRotate = true;
		StartMoving(1.0f, flipSpeed);
	}
	
	public void MoveBackwards(){
		movementDirection = Moving.Backwards;
		
		forward = false;
		
		startRotate = true;
		StartMoving(-1.0f, flipSpeed);
	}

	public void GoHome(){
		movementDirection = Moving.Backwards;
		
		bool tempForward = forward;
		forward = false;
		
		// Turns only if it was facing forward, because facing backwards already points home.
		startRotate = tempForward;
		// -0.2 gives a slow retreat backwards along the active axis.
		StartMoving(-0.2f, flipSpeed);
	}
	
	public void StartMoving(float val, float tim){
		// Eases hSpeed from its current value to val over tim seconds; iTween calls the named
		// methods below by message.
		iTween.ValueTo(gameObject,iTween.Hash("from",hSpeed,"to",val,"time",tim,"onstart","startToValue","oncomplete","completeToValue","onupdate","updateToValue"));
	}
	public void StopMoving(float tim){
		iTween.ValueTo(gameObject,iTween.Hash("from", hSpeed, "to", 0, "time", tim, "onstart", "startToValue","oncomplete","completeToValue","onupdate","updateToValue"));
	}
	public void SlowMoving(float tim, float _to){
		if(hSpeed < 0){
			// Keeps the sign; e.g. hSpeed -1 with slowSpeed 0.2 eases to -0.2.
			_to = -_to;
		}
		iTween.ValueTo(gameObject,iTween.Hash(
			"from", hSpeed, 
			"to", _to, 
			"time", tim, 
			"onstart", "startToValue",
			"oncomplete","completeToValue",
			"onupdate","updateToValue"
		));
	}
	
	public void Reset(){
		Debug.Log("Benas > Reset()");
		HideKey();
		
		forward = false; // benas looks back.
		CancelInvoke();
		iTween.Stop(gameObject);
		isRotating = false;
		rotateSpeed = normalRotateSpeed * 0.5f;
		directionAngle = positiveDirection ? 0.0f : 180.0f;
		// Axis X adds 90 degrees to every facing.
		deltaAngle = (activeAxis == axisEnum.X) ? 90 : 0;
		
		if(forward){
			yRot = 0.0f+deltaAngle+directionAngle;
		}else{
			yRot = 180.0f+deltaAngle+directionAngle;
		}
		// Wraps into [0, 360); e.g. 180 + 90 + 180 = 450 becomes 90.
		if(yRot >= 360.0f) yRot -= 360.0f;
		
		transform.eulerAngles = new Vector3(0,yRot,0);
		transform.position = initPosition;
		
		ChangeState(0); // RESTING
		
		if(Registry.player){
			Physics.IgnoreCollision(Registry.player.collider, this.collider, false);
		}
		
		// Zeroed hSpeed gives zero horizontal velocity on the next Update.
		hSpeed = 0; // stops the movement
		if(animator){
			animator.speed = AnimSpeed;
			animator.SetBool("WakeUp", false);
			animator.SetBool("Crawl", false);
			animator.SetBool("Trap", false);
		}
	}
	
	private void startToValue(){}
	private void completeToValue(){
		// Only a tween that ends near zero clears movementDirection; ending at -0.2 keeps
		// Backwards.
		if(Mathf.Abs(hSpeed) < 0.05f){
			movementDirection = Moving.None;
		}
	}
	private void updateToValue(float newValue){
		hSpeed = newValue;
	}
	
	private void startToValueRot(){
		isRotating = true;
	}
	private void completeToValueRot(){
		isRotating = false;
	}
	private void updateToValueRot(float newValue){
		yRot = newValue;
		transform.eulerAngles = new Vector3(0, yRot, 0);
	}
	
	/*************** CUSTOM METHODS ***************/
	private void HideKey(){
		if(key) key.SetActive(false);
	}
	private void ShowKey(){
		// The key appears only if the player's inventory holds the scene's keyPart.
		if(key && Registry.player.GetComponent<Inventory>().ItemExists(Registry.scene.GetComponent<NamasScene>().keyPart)) key.SetActive(true);
	}

	/// <summary>
	/// Frees the active axis and freezes the other, keeping every other constraint bit.
	/// </summary>
	private void UpdateConstraints() {
		if (activeAxis == axisEnum.X) {
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
			rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
		} else {
			rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
		}
	}
	/// <summary>
	/// Position along the active axis.
	/// </summary>
	private float AxisPosition(Transform obj) {
		return (activeAxis == axisEnum.X) ? obj.position.x : obj.position.z;
	}
	/// <summary>
	/// Absolute difference along the active axis; e.g. x 3 and 7.5 give 4.5.
	/// </summary>
	private float OneAxisDistance(Transform obj1, Transform obj2) {
		if (activeAxis == axisEnum.X) {
			return Vector2.Distance(new Vector2(obj1.position.x, 0), new Vector2(obj2.position.x, 0));
		} else {
			return Vector2.Distance(new Vector2(obj1.position.z, 0), new Vector2(obj2.position.z, 0));
		}
	}
	/*************** COMMANDS ***************/
	private CommandData commData;
	private float tweenTime;
	private Hashtable optional;
	
	/// <summary>
	/// Cancels this object's LeanTween tweens, then moves and rotates by CommandData offsets
	/// relative to the current transform; zero offsets are skipped, and nothing happens without
	/// CommandData.
	/// </summary>
	public void Move () { // Move
		if(commData){
			LeanTween.cancel(gameObject);
			if(commData.position != Vector3.zero){
				Vector3 gotoPosition = transform.position + commData.position;
				LeanTween.move(gameObject, gotoPosition, tweenTime, optional);
			}
			if(commData.rotation != Vector3.zero){
				Vector3 gotoRotation = transform.eulerAngles + commData.rotation;
				LeanTween.rotate(gameObject, gotoRotation, tweenTime, optional);
			}
		}
	}
}
