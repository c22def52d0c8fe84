/*
 * Orbits the camera around a focus point by parenting it to a generated pivot object, which is
 * moved and rotated every frame. Left-drag turns the pivot, and right-drag slides the camera along
 * the pivot's local z axis. Start reads the start position from whichever gallery script lockTo
 * names on the same object, and adds it to lookPosition to form the focus. Drag angles are
 * measured from the press point and added to the angle saved on release, so each drag continues
 * where the last one ended.
 */
using UnityEngine;
using System;

public enum LockTo
{
    none,
    carousel,
    filmstrip,
    swap
}

[Serializable]
public class CameraController2 : MonoBehaviour {
	
	public LockTo lockTo = LockTo.none;
	public Vector3 lookPosition = new Vector3(0f,0f,0f);
	
	public float startAngleX = 0;
	public float startAngleY = 20;
	public float startZoom = 5;
	public float minAngleX = -360;
	public float maxAngleX = 360;
	public float minAngleY = 0;
	public float maxAngleY = 80;
	public float minZoom = 3.5f;
	public float maxZoom = 6;
	public float rotateSpeed = 2.5f;
	public float zoomSpeed = 1;
	
	private GameObject container;
	private float pixelX, pixelY, pixelZ;
	private float prevX, prevY, prevZoom;
	private float negStartZoom;
	private Vector3 galleryPosition = new Vector3(0f,0f,0f);
	
	public virtual void Start(){
		if(lockTo == LockTo.carousel){
			if(GetComponent(typeof(Carousel)) != null){
				galleryPosition = ((Carousel)GetComponent(typeof(Carousel))).startPos;
			}else{
				galleryPosition = lookPosition;
				Debug.LogError("Carousel gallery script could not be found!");
			}
		}else if(lockTo == LockTo.filmstrip){
			if(GetComponent(typeof(Filmstrip)) != null){
				galleryPosition = ((Filmstrip)GetComponent(typeof(Filmstrip))).startPos;
			}else{
				galleryPosition = lookPosition;
				Debug.LogError("Filmstrp gallery script could not be found!");				
			}
		}else if(lockTo == LockTo.swap){
			if(GetComponent(typeof(Swap)) != null){
				galleryPosition = ((Swap)GetComponent(typeof(Swap))).startPos;
			}else{
				galleryPosition = lookPosition;
				Debug.LogError("Swap gallery script could not be found!");			
			}
		}else{
			galleryPosition = lookPosition;		
		}	
		container = new GameObject("cam");
		// The camera sits at negative local z so it faces the pivot, and the zoom is kept as this
		// negative distance.
		negStartZoom = -startZoom;
		transform.parent = container.transform;
		transform.position = new Vector3(0,0,negStartZoom);
		container.transform.position = lookPosition;
		prevX = startAngleX;
		prevY = startAngleY;
		prevZoom = negStartZoom;
	}
	
	public virtual void Update(){
		startZoom = -negStartZoom;
		transform.LookAt(lookPosition + galleryPosition);
		
		container.transform.position = lookPosition + galleryPosition;
		container.transform.eulerAngles = new Vector3(startAngleY, startAngleX, 0);
			
		Vector3 camLocalPos = transform.localPosition;
		camLocalPos.z = negStartZoom;
		transform.localPosition = camLocalPos;
		
		if(Input.GetMouseButtonDown(0)){
			pixelX = Input.mousePosition.x;
			pixelY = Input.mousePosition.y;
		}

		if(Input.GetMouseButton(0)){
			// Each pixel of drag turns the view by rotateSpeed times 0.1 degrees: with 2.5, a 100
			// pixel drag adds 25 degrees to the angle saved at the last release.
			startAngleX = Mathf.Clamp((((Input.mousePosition.x - pixelX) * (rotateSpeed * 0.1f)) + prevX) % 360, minAngleX, maxAngleX);
			startAngleY = Mathf.Clamp((((Input.mousePosition.y - pixelY) * (-rotateSpeed * 0.1f)) + prevY) % 360, minAngleY, maxAngleY);
		}
		
		if(Input.GetMouseButtonUp(0)){
			prevX = startAngleX;
			prevY = startAngleY;
		}
		
		if(Input.GetMouseButtonDown(1)){
			pixelZ = Input.mousePosition.y;
		}
		
		if(Input.GetMouseButton(1)){
			// The clamp range is negated, so the distance stays between minZoom and maxZoom; with
			// zoomSpeed 1, dragging up 100 pixels moves the camera 1 unit closer.
			negStartZoom = Mathf.Clamp((Input.mousePosition.y - pixelZ) * (zoomSpeed * .01f) + prevZoom, -maxZoom, -minZoom);
		}
		
		if(Input.GetMouseButtonUp(1)){
			prevZoom = negStartZoom;
		}
	}
	
}
