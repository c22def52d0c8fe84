/*
 * Pans the map by touch, or by mouse in the editor. While a drag is active, each frame's pointer
 * movement is scaled and passed to GameMap.GoToPosition. Input is skipped while a popup, the
 * parents screen or the map-drag wait flag is set. Drag start and stop record the MapBG position,
 * the distance and the duration in MapSettings. A drag released in under 0.45 s is continued by a
 * slow move. AddLinePoint and Fire pair up points and classify a stroke by its angle.
 */
using UnityEngine;


public class MapDrag : MonoBehaviour {
	public GameObject map;
	public GameMap gameMap;
	public GameObject mapBG;
	
	private Vector2 fingerStartPos = Vector2.zero;
	private float minSwipeDist = 50.0f;
	private float maxSwipeTime = 0.5f;
	private float fingerStartTime;
	private bool isSwipe;
	private Vector2 swipeType;
	
	private float gesTime;
	
	private bool drawContinuousLine = false;

	private bool countTouchTime = false;
	
	/// <summary>
	/// Last touch position; it is updated after the phase switch, so it holds the previous frame's
	/// position when read there.
	/// </summary>
	private Vector2 firstFingerPos;
	
	private Vector2 secondFingerPos;
	
	private bool firstPoint = true;
	private Vector2[] linePoints = new Vector2[2];

	public bool dragging = false;
	
	public float dragTime = 0;
	
	private Vector2 prevMousePos;
	
	private Vector2 dragStartPos;
	private Vector2 dragStopPos;
	
	private Vector2 newPosition;
	private float scaleFactor;
	private bool topDirection;


	void Start () {
		map = GameObject.Find ("Map");
		if (map) {
			gameMap = map.GetComponent<GameMap> ();
		}
		mapBG = GameObject.Find ("MapBG");
	}
	
	// Update is called once per frame
	void Update () {
		// While any of these flags is set, input is ignored and dragTime is not advanced.
		if (Settings.popupActive || Settings.forParentsActive || Settings.waitForDragMap) return;
		
		
		//If there is a touch to the device
		if(Input.touchCount>0){
			Touch t0 = Input.GetTouch(0);

			switch(t0.phase) {

			case TouchPhase.Began:
				dragStartPos = firstFingerPos;
				StartDrag ();
				break;

			case TouchPhase.Canceled:
				dragStopPos = firstFingerPos;
				StopDrag ();
				break;

			case TouchPhase.Ended:
				dragStopPos = firstFingerPos;
				StopDrag ();
				break;

			}
			
			firstFingerPos = t0.position;
			if (float.IsNaN (firstFingerPos.x)) {return;}
			
			if (dragging && !MapSettings.isTweening) {
				// Vector2.zero in prevMousePos means no earlier sample, so the first frame of a
				// drag only records the position.
				if (prevMousePos != Vector2.zero) {
					Vector2 tempPos = new Vector2(t0.position.x, t0.position.y) - prevMousePos;
					
					newPosition = tempPos;
					
					if (gameMap) {
						scaleFactor = gameMap.scaleFactor;
						// A 10 px move with scaleFactor 2 moves the map by 7.5 units.
						gameMap.GoToPosition( tempPos*1.5f / scaleFactor );
					}
				}
				
				prevMousePos = t0.position;
			}
				
		} else {
			countTouchTime = false;
		}
		
		
		if (Application.isEditor) {
			if (Input.GetMouseButtonDown(0)) {
				dragStartPos = (Vector2)Input.mousePosition;
				
				StartDrag ();
			}
			
			if (Input.GetMouseButtonUp(0)) {
				dragStopPos = (Vector2)Input.mousePosition;
				
				StopDrag ();
			}
			
			if (Input.GetMouseButtonDown(1)) {
				firstPoint = true;
			}
			
			string s = string.Empty;
			// The editor path also needs Settings.allowDragMap; the touch path does not check it.
			if (dragging && !MapSettings.isTweening && Settings.allowDragMap) {
				s = ", (" + Input.mousePosition.x + "," + Input.mousePosition.y + ")";
				
				if (prevMousePos != Vector2.zero) {
					Vector2 tempPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - prevMousePos;
					if (float.IsNaN (tempPos.x)) {return;}
					
					newPosition = tempPos;
					
					if (gameMap) {
						scaleFactor = gameMap.scaleFactor;
						gameMap.GoToPosition( tempPos*1.5f / scaleFactor );
					}
				}
				
				prevMousePos = (Vector2)Input.mousePosition;
			}
		}

		// Adds this frame's deltaTime while dragging; otherwise the value is kept as it is.
		MapSettings.dragTime = dragging ?  MapSettings.dragTime += Time.deltaTime : MapSettings.dragTime;
		dragTime = MapSettings.dragTime;
	}
	
	/// <summary>
	/// Resets the timer and the last delta, and stores MapBG's local position as the start point.
	/// Running tweens are killed only when MapSettings.isTweening is false.
	/// </summary>
	private void StartDrag () {
		dragging = true;
		newPosition = Vector2.zero;
		MapSettings.dragTime = 0;
		
		if (mapBG) {
			MapSettings.dragStartPos = new Vector2(mapBG.transform.localPosition.x, mapBG.transform.localPosition.y);	
		}
		
		if (gameMap && !MapSettings.isTweening) {
			gameMap.KillMapTweens ();
		}
	}
	
	private void StopDrag () {
		dragging = false;
		// Clears the sample, so the next drag starts with a fresh delta.
		prevMousePos = Vector2.zero;
		
		if (mapBG) {
			MapSettings.dragStopPos = new Vector2(mapBG.transform.localPosition.x, mapBG.transform.localPosition.y);
		}
		
		if (gameMap) {
			// Start and stop are MapBG local positions, scaled up by scaleFactor.
			MapSettings.dragDistance = Vector2.Distance(MapSettings.dragStopPos , MapSettings.dragStartPos) * gameMap.scaleFactor;
		}
		// Stopping at y -100 from 0 with scaleFactor 2 gives dragDistance 200 and topDirection
		// false.
		topDirection = MapSettings.dragStopPos.y - MapSettings.dragStartPos.y > 0 ? true : false;
		Debug.LogWarning ("dragDistance="+MapSettings.dragDistance+", topDirection="+topDirection);
		
		// A quick flick continues the motion: it takes the last frame's delta, adds the vertical
		// drag distance in the drag's direction, and moves slowly there.
		if (gameMap && MapSettings.dragTime < 0.45f && !MapSettings.isTweening && Settings.allowDragMap) {
			gameMap.GoToPositionSlow ( newPosition*1.5f / scaleFactor + new Vector2(0 , MapSettings.dragDistance * (topDirection?1:-1) ) );
		}
	}
	
	void LateUpdate () {
		
	}
	
	/// <summary>
	/// Keeps the newest two points; each second point calls Fire and, unless drawContinuousLine is
	/// set, starts a new pair.
	/// </summary>
	void AddLinePoint(Vector3 pnt) {
		if(firstPoint) {
			linePoints[1] = pnt;
			firstPoint = false;
		} else {
			linePoints[0] = linePoints[1];
			linePoints[1] = pnt;
			
			Fire(linePoints[0], linePoints[1]);
			
			if(!drawContinuousLine) firstPoint = true;
		}
	}

	void Fire (Vector2 fingerStartPos , Vector2 touchPos) {
		float dragDist = Vector2.Distance (fingerStartPos, touchPos);
		// Strokes shorter than 70 px are ignored.
		if (dragDist < 70) return;
		
		Vector2 newMoveDir = touchPos - fingerStartPos;
		// Atan2(x, y) measures from the +y axis, so a stroke of (100, 0) gives 90°, which falls in
		// the 50–120 band.
		float fireAngle = Mathf.Atan2 (newMoveDir.x, newMoveDir.y) * Mathf.Rad2Deg;
		
		if (Mathf.Abs (fireAngle) >= 50 && Mathf.Abs (fireAngle) <= 120) {
			InputData.fireGesture = true;
			float newFireForce = Mathf.Abs (fireAngle) * 0.025f;
			
			if (Application.isEditor) {
				Vectrosity.VectorLine.SetLine (Color.green, 1.0f, new Vector2[] { fingerStartPos , touchPos });
			}
		} else {
			Vectrosity.VectorLine.SetLine (Color.red, 1.0f, new Vector2[] { fingerStartPos , touchPos });
		}
		
		
		Vector2 tempPos = touchPos - fingerStartPos;
		
		// Needs a GameMap on this same object, not the one found in Start.
		float scaleFactor = this.gameObject.GetComponent<GameMap> ().scaleFactor;
		this.gameObject.GetComponent<GameMap> ().GoToPosition (tempPos / scaleFactor);
	}
}
