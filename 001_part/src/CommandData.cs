/*
 * Inspector-set data only: position, rotation, zoom, relative flags and a tween duration.
 */
using UnityEngine;

public class CommandData : MonoBehaviour {
		
	public Vector3 position;
	
	public Vector3 rotation;
	
	public float zoom;
	
	public bool relativePosition = true;
	
	public bool relativeRotation = true;
	
	public float tweenTime = 1f;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
