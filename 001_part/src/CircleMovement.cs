/*
 * Moves the object around a vertical circle about its start position, stretched by hMultiplier and
 * vMultiplier. Any Player-tagged collider entering its trigger is parented to it, so the player
 * rides along until it leaves.
 */
using UnityEngine;

public class CircleMovement : MonoBehaviour {
	
	const float TO_RAD = Mathf.PI / 180;
	
	public enum axisEnum {X, Z};
	public axisEnum axis;
	public float radius = 1;
	public float degree = 0;
	public float hMultiplier = 1;
	public float vMultiplier = 1;
	public float speed = 1;
	
	private float radian = 0;
	
	private float x = 0;
	private float y = 0;
	private float z = 0;
	
	private float x0 = 0;
	private float y0 = 0;
	private float z0 = 0;
	
	/***** DEBUG *****/
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;  
		
		// Marks a point radius*vMultiplier below the current position, where the path's lowest
		// point lies relative to its centre.
		Vector3 center = new Vector3(transform.position.x, transform.position.y-radius*vMultiplier, transform.position.z);
		
		Transform cube = transform.Find("Cube Rot");
		if(cube!=null)
		{
			Gizmos.DrawWireCube(center, cube.collider.bounds.size);
		}
		
		Gizmos.DrawLine(transform.position, center);
	}
	
	/***** BUILT-IN METHODS *****/
	private void Awake()
	{
        Debug.LogWarning(name + ": 'CircleMovement' is obsolete. Use 'CircularMovement'.");
	}
	
	// Use this for initialization
	private void Start () 
	{
		x0 = transform.position.x;
		y0 = transform.position.y;
		z0 = transform.position.z;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Advances by speed degrees each frame, wrapped below 360; 350 plus 15 gives 5.
		degree += speed;
		degree %= 360;
		radian = degree*TO_RAD;
		
		if(axis==axisEnum.X)
		{
			// At 0 degrees the object sits radius*hMultiplier along x from its start; at 90 it is
			// radius*vMultiplier below it.
			x = x0 + Mathf.Cos(radian)*radius*hMultiplier;
			y = y0 - Mathf.Sin(radian)*radius*vMultiplier;
			
			z = z0;
		}
		else 
		{
			x = x0;
			y = y0 - Mathf.Sin(radian)*radius*vMultiplier;
			
			// The Z choice traces the same circle in the y-z plane instead.
			z = z0 + Mathf.Cos(radian)*radius*hMultiplier;
		}
		
		transform.position = new Vector3(x, y, z);
		
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			other.transform.parent = transform;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			other.transform.parent = null;
		}
	}
}
