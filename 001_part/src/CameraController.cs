/*
 * Orbits a camera around a target object in LateUpdate, so the pose is worked out after the target
 * has moved that frame. Mouse drags change the yaw and pitch. Movement input or the rotateBehind
 * flag instead swings the yaw toward a side-on angle read from the target's BotCtrl. Scroll input
 * changes the desired distance, and a linecast from the target's head height pulls the camera in
 * front of anything on collisionLayers. ZoomIn, ZoomOut and ZoomTo tween distance through
 * ChangeDistance, which overwrites all working distances at once.
 */
using UnityEngine;
using System.Collections;

public class CameraController : CallaNixObject {
	
	public GameObject target;
	public float targetHeight = 1.7f;
	public float distance = 12.0f;
	public float offsetFromWall = 0.1f;
	public float maxDistance = 20.0f;
	public float minDistance = .6f;
	public float xSpeed = 200.0f;
	public float ySpeed = 200.0f;
	public float yMinLimit = -80.0f;
	public float yMaxLimit = 80.0f;
	public float zoomRate = 40.0f;
	public float rotationDampening = 3.0f;
	public float zoomDampening = 5.0f;
	public LayerMask collisionLayers = -1;
	
	public bool allowMouseInputX = true;
	public bool allowMouseInputY = true;
	
	public Transform lookTarget;
	[HideInInspector]
	public float t = 0;
	
	public bool lockCameraPosition = false;
	private Vector3 cameraPosition;
	
	private float xDeg = 0.0f;
	private float yDeg = 0.0f;
	private float currentDistance;
	private float desiredDistance;
	private float correctedDistance;
	private bool rotateBehind = false;
	public bool lockToRearOfTarget = false;
	private float targetRotationAngle;
    [HideInInspector]
	public bool changeRotation = false;
	
	private bool mouseSideButton = false;

	private float pbuffer = 0;
	
	private float coolDown = 0.5f;
	
	private float distance0;
	private float lerpSpeed = 3;
	
	private int tween_id;
	
	[SerializeField]
	private float _deltaAngle;
	public float deltaAngle {
		get {
            return _deltaAngle;
		}
		set {
			changeRotation = true;
            _deltaAngle = value;
		}
	}
	
	public bool useOffset;
	public Vector3 posOffset;
	
	private void Awake()
	{
        commandsArray = new string[] {"ZoomIn", "ZoomOut","ZoomTo"};
	}
	// Use this for initialization
	private void Start()
	{
	 	Vector3 euler = transform.eulerAngles;
        xDeg = euler.y;
        yDeg = euler.x;
        
        // Seeds current, desired and corrected distance from the inspector value so the first
        // LateUpdate does not ease out from zero.
        ChangeDistance(distance); 
        if(rigidbody)
		{
			rigidbody.freezeRotation = true;
		} 
        
        if(lockToRearOfTarget)
        {
        	rotateBehind = true;
        }
        // Kept so ZoomOut can tween back to the starting distance.
        distance0 = distance;
        // Forces RotateBehindTarget to compute its goal angle on first use.
        changeRotation = true;
		if(target) RotateBehindTarget();
	}
	
	void Update()
	{
		// Until a target exists, searches each frame for an object tagged Player; LateUpdate does
		// nothing meanwhile.
		if(target==null)
		{
			target = GameObject.FindGameObjectWithTag("Player");
			Debug.Log("Looking for Player");
		}
	}
	
	private void LateUpdate()
	{
		if(target==null)
		{
			return; 
		}
		
		if(pbuffer>0) pbuffer-=Time.deltaTime;
		if(pbuffer<0) pbuffer = 0;
		
		// hotControl is zero when no IMGUI control holds the mouse, so dragging a GUI element does
		// not also turn the camera.
		if(GUIUtility.hotControl==0)
		{
			if(Input.GetMouseButton(0) || Input.GetMouseButton(1))
			{
				if(allowMouseInputX)
				{
		        	xDeg += Input.GetAxis("Mouse X") *xSpeed* 0.02f;
		        }
		        else
		        {
		        	RotateBehindTarget();
		        }
		        if(allowMouseInputY)
				{
		        	yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
		        }
		        
		        // A mouse drag cancels an automatic swing behind the target unless the camera is
		        // locked to the rear.
		        if(!lockToRearOfTarget)
		        {
					rotateBehind = false;
				}
			}
			else if(Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0 || rotateBehind ||
				mouseSideButton)
	        {
				RotateBehindTarget();
			}	
		}
        
	    yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
	    
		Quaternion targetRotation;
		targetRotation = Quaternion.Euler(yDeg, xDeg, 0);

        // The step scales with the current distance, so zooming feels even near and far; at 12
        // units, scroll 0.1, deltaTime 0.02 and zoomRate 40 the distance drops by 0.96 to 11.04.
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        correctedDistance = desiredDistance;

        Vector3 vTargetOffset = new Vector3(0, -targetHeight, 0);
        // Sets the camera back along the view direction from the target, and subtracting the
        // negative offset raises it by targetHeight.
        Vector3 position = target.transform.position 
        	- (targetRotation * Vector3.forward * desiredDistance + vTargetOffset);
        
        RaycastHit collisionHit;
        Vector3 trueTargetPosition = new Vector3(
		        		target.transform.position.x, 
		        		target.transform.position.y + targetHeight, 
		        		target.transform.position.z);

        bool isCorrected = false;
        if(Physics.Linecast (trueTargetPosition, position, out collisionHit, collisionLayers))
        {
            // Stops offsetFromWall short of the hit, so a hit 5 units away gives 4.9.
            correctedDistance = Vector3.Distance(trueTargetPosition, collisionHit.point) - offsetFromWall;
            isCorrected = true;
        }
        
		// Moving in toward an obstacle snaps at once so the camera does not pass through it.
		// Moving out, or easing with no hit, lerps at zoomDampening per second.
		currentDistance = !isCorrected || correctedDistance > currentDistance ? Mathf.Lerp(currentDistance, correctedDistance, Time.deltaTime * zoomDampening) : correctedDistance;
		currentDistance = Mathf.Clamp(currentDistance, minDistance, maxDistance);
	    
        position = target.transform.position - (targetRotation * Vector3.forward * currentDistance + vTargetOffset);

		transform.rotation = targetRotation;
        // The player is followed exactly; any other target is approached by a lerp whose speed
        // grows by 16 per second up to 40, so the camera glides to it.
        if(target.tag == "Player")
        {
        	transform.position = position;
        }
        else
        {
        	transform.position = Vector3.Lerp (transform.position, position, lerpSpeed*Time.deltaTime);
        	lerpSpeed += Time.deltaTime*16;
			if(lerpSpeed>40)lerpSpeed = 40;
		}
		
		if(useOffset)
		{
			transform.position += posOffset;
		}

        // Applied after the offset, so a locked position overrides everything computed above.
        if(lockCameraPosition)
        {
        	transform.position = cameraPosition;
        }
        
        if(lookTarget)
		{
			// Quaternion.Lerp clamps its factor at 1, so the view fully faces lookTarget after 4
			// seconds. Since t is public, other code can reset it to restart the turn.
			t+=0.25f*Time.deltaTime;
			if(t>5)t = 5;
			
			Quaternion from = transform.rotation;
			Quaternion to = Quaternion.LookRotation(lookTarget.transform.position - transform.position);
			
			transform.rotation = Quaternion.Lerp(from, to, t);
		    
		}
		
	}
	
	void RotateBehindTarget()
	{
		// The goal yaw is recomputed only when changeRotation is set, by Start or the deltaAngle
		// setter. It uses BotCtrl's toAngle during a turn and the target's yaw otherwise, then
		// adds -90 or 90 by fw, plus deltaAngle; a yaw of 0 with fw true and deltaAngle 10 gives
		// -80. Each call eases xDeg from the camera's yaw toward the goal, and rotateBehind stays
		// true until the two are equal.
		BotCtrl tBotCtrl = target.GetComponent<BotCtrl>();
		if(changeRotation && tBotCtrl)
		{
			if(tBotCtrl.isRotating)
			{
				targetRotationAngle = tBotCtrl.toAngle;
			}
			else
			{
				targetRotationAngle = target.transform.eulerAngles.y;
			}
			targetRotationAngle += (tBotCtrl.fw) ? -90 : 90;
			targetRotationAngle += deltaAngle;
			changeRotation = false;
		}
		
		float angle = transform.eulerAngles.y;
		xDeg = Mathf.LerpAngle(angle, targetRotationAngle, rotationDampening * Time.deltaTime);
		
		// Get Angle
		if(targetRotationAngle == angle)
		{
			if(!lockToRearOfTarget)
			{
				rotateBehind = false;
			}
		}
		else
		{
			rotateBehind = true;
		}
	}
	
	
	private float ClampAngle(float angle, float min, float max)
	{
		// Wraps one turn out of range before clamping into min..max.
		if(angle<-360)
		{
			angle+=360;
		}
		if(angle>360)
		{
			angle-=360;
		}
			
		return Mathf.Clamp(angle, min, max);
	}
	
	void ChangeDistance(float dist)
	{
		// Setting all distances together makes the change take effect at once instead of being
		// smoothed toward.
		distance = dist;
		currentDistance = distance;
		desiredDistance = distance;
		correctedDistance = distance;
	}
	
	public void ZoomIn()
	{
		Hashtable ht = new Hashtable();
		ht.Add("ease",LeanTweenType.easeOutQuad);
		LeanTween.cancel(gameObject, tween_id);
		// Cancelling the stored tween first keeps two zooms from driving the distance at once;
		// this one eases to 4 over 0.75 seconds.
		tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, 4, .75f, ht);
	}
	
	public void ZoomOut()
	{
		Hashtable ht = new Hashtable();
		ht.Add("ease",LeanTweenType.easeOutQuad);
		LeanTween.cancel(gameObject, tween_id);
		// Returns to the distance recorded in Start.
		tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, distance0, .75f, ht);
	}
	
	public void ZoomTo()
	{
		Hashtable ht = new Hashtable();
		ht.Add("ease",LeanTweenType.easeInOutSine);
		LeanTween.cancel(gameObject, tween_id);
		tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, 18, .75f, ht);
	}
	
	public void LockCameraPosition()
	{
		lockCameraPosition = true;
		// Stored for LateUpdate, which reapplies it each frame while lockCameraPosition is true.
		cameraPosition = transform.position;
	}
}
