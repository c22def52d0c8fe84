/*
 * Drags this object with the mouse. The click saves its screen-space position, and each drag frame
 * converts the mouse back to world space at that same depth.
 */
using UnityEngine;

public class SimpleDrag : MonoBehaviour {
	private Vector3 screenPoint;

	// Use this for initialization
	void Start () {
		Debug.LogWarning(">>> SimpleDrag : Start > " + gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown () {
		Debug.LogWarning(">>> SimpleDrag : OnMouseDown > " + gameObject.name);
		
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
	}
	
	void OnMouseDrag () {
		// Reusing the saved z keeps the object at its original distance from the camera.
		Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint);
		
		transform.position = curPosition;
	}
}
