/*
 * Static values shared across scripts: MapDrag writes the drag timing, positions and distance, and
 * reads isTweening.
 */
using UnityEngine;


public class MapSettings : MonoBehaviour {

	public static float minDragTime = 1.0f;
	
	public static float dragTime = 0;
	
	public static Vector2 dragStartPos = Vector2.zero;
	public static Vector2 dragStopPos = Vector2.zero;
	public static float dragDistance = 0;
	public static float minDragDistance = 20;
	
	public static int activeGate = 1;
	
	public static bool isTweening = false;
	
	public static bool testMode = false;

}
