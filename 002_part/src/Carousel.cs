/*
 * Arranges clones of the given models evenly on a tilted ring and turns the ring. It either turns
 * continuously or steps one slot at a time with an eased move, started by arrow keys or by
 * MoveForward and MoveBackward. The ring angle curTime, in radians, drives every position: object
 * i sits at curTime plus i shares of a full turn. Update repeats the Awake checks and re-applies
 * tilt and startPos each frame, so changes to them show up while running.
 */
using UnityEngine;
using System;

public enum TiltAxis
{
yx,
yz
}

[Serializable]
public class Carousel : MonoBehaviour {
	
	public Transform[] objectCount;
	
	public Vector3 startPos = new Vector3(0,0,0);
	public float radius = 10;
	public bool autoRotate = false;
	public float carouselSpeed = 5;
	public float objectRotationSpeed = 0;
	public TiltAxis tiltAxis = TiltAxis.yx;
	public float tiltAngle = 0;
		
	private int objCountLength;
	private Transform[] curObjects;
	private Vector3 curPos = new Vector3(0,0,0);
	private float curTime;
	private float objTime;
	private GameObject container;
	private Vector3 carouselRot = new Vector3(0,0,0);
	private float carouselTimeDelta;
	private float curStop;
	private float nextStop;
	private float carouselTime;
	private float easeTime;
	private float curObjRot = 0;
	private int i;
	
	public virtual void Awake(){
		if(objectCount.Length < 1){Debug.LogError("Object count is below one.  Please set the Object Count to at least 1."); return;}
		
		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){
				Debug.LogError("Transform not found, please make sure each tranform input field has a tranform applied.");
				return;
			}
		}
		
		objCountLength = objectCount.Length;
		
		container = new GameObject("carousel");
		curObjects = new Transform[objCountLength];

		for(i = 0; i < objCountLength; i++){
			curObjects[i] = (Transform)Instantiate(objectCount[i], new Vector3(0,0,0), Quaternion.identity);
			curObjects[i].parent = container.transform;
		}

		// Three quarters of a full turn gives cos 0 and sin -1, which with the +radius offset
		// below is local (0,0,0). Object 0 therefore sits exactly on startPos, with the ring
		// centre radius units further along z.
		curTime = (curTime + 4.712389f) % 6.2831855f;
		
		if(tiltAxis == TiltAxis.yx){
			carouselRot.x = tiltAngle;
			carouselRot.y = 0;
			carouselRot.z = 0;
		}else{
			carouselRot.x = 0;
			carouselRot.y = 0;
			carouselRot.z = tiltAngle;
		}
		container.transform.eulerAngles = carouselRot;
		container.transform.position = startPos;
		
		curTime %= 6.2831855f;
					
		for(i = 0; i < objCountLength; i++){
			objTime = curTime + 6.2831855f / objCountLength * i;
			
			curPos.x = Mathf.Cos(objTime) * radius;
			curPos.z = Mathf.Sin(objTime) * radius + radius;
	
			curObjects[i].transform.localPosition = curPos;
			// Counter-rotating each object by the container tilt keeps the models upright while
			// the ring is tilted.
			curObjects[i].transform.localRotation = Quaternion.Euler(-carouselRot);
		}
		
		// Angle between neighbouring slots, and the distance one MoveForward or MoveBackward step
		// turns the ring.
		carouselTimeDelta = 6.2831855f / objCountLength;
		nextStop = curTime;
		curStop = curTime;
		// easeTime equal to 1 marks the ring as at rest, which MoveForward and MoveBackward
		// require before they start a move.
		carouselTime = 1;
		easeTime = 1;
	}
	
	public virtual void Update(){
		if(objectCount.Length < 1){return;}
		
		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){return;}
		}
		
		if(tiltAxis == TiltAxis.yx){
			carouselRot.x = tiltAngle;
			carouselRot.y = 0;
			carouselRot.z = 0;
		}else{
			carouselRot.x = 0;
			carouselRot.y = 0;
			carouselRot.z = tiltAngle;
		}
		container.transform.eulerAngles = carouselRot;
		container.transform.position = startPos;
		
		if(autoRotate == true){
			curTime = (curTime + Time.deltaTime * (carouselSpeed * 0.1f * 0.25f)) % 6.2831855f;
			curObjRot += Time.deltaTime * objectRotationSpeed;
			curObjRot %= 360;

			for(i = 0; i < objCountLength; i++){
				objTime = curTime + 6.2831855f / objCountLength * i;
				
				curPos.x = Mathf.Cos(objTime) * radius;
				curPos.z = Mathf.Sin(objTime) * radius + radius;
	
				curObjects[i].transform.localPosition = curPos;
				curObjects[i].transform.localRotation = Quaternion.Euler(-carouselRot);

				Vector3 objEuler = curObjects[i].transform.eulerAngles;
				// localRotation was just reset, so adding the running curObjRot spins each model
				// about y from its upright pose.
				objEuler.y = curObjects[i].transform.eulerAngles.y + curObjRot;
				curObjects[i].transform.eulerAngles = objEuler;
			}

		}else{
			if(Input.GetKeyDown ("right")){MoveForward();}
			if(Input.GetKeyDown ("left")){MoveBackward();}
			if(Input.GetKeyDown ("up")){MoveForward();}
			if(Input.GetKeyDown ("down")){MoveBackward();}
			
			if(easeTime >= 1){
				curStop = nextStop;
				carouselTime = 1;
				easeTime = 1;
			}else{
				// The ease advances per frame, not per second: with carouselSpeed 5 the step is
				// 0.025, so a move lasts 40 frames.
				easeTime = easeTime + Mathf.Abs((carouselSpeed * 0.1f)) * 0.05f;
				carouselTime = Easing(easeTime, 0, 1, 1);
			}
			
			curTime = Mathf.Lerp(curStop, nextStop, carouselTime);
			curObjRot += Time.deltaTime * objectRotationSpeed;
			curObjRot %= 360;

			for(i = 0; i < objCountLength; i++){
				
				objTime = curTime + carouselTimeDelta * i;
				
				curPos.x = Mathf.Cos(objTime) * radius;
				curPos.z = Mathf.Sin(objTime) * radius + radius;

				curObjects[i].transform.localPosition = curPos;
				curObjects[i].transform.localRotation = Quaternion.Euler(-carouselRot);
				
				Vector3 objEuler = curObjects[i].transform.eulerAngles;
				objEuler.y = curObjects[i].transform.eulerAngles.y + curObjRot;
				curObjects[i].transform.eulerAngles = objEuler;
			}
		}
	}
	
	/// <summary>
	/// With easeDuration 1, the integer division 1/2 gives 0, so any non-negative easeTime takes
	/// the second branch, the ease-out curve -t(t-2): t 0.5 gives 0.75 and t 1 gives 1.
	/// </summary>
	public virtual float Easing(float easeTime, int easeStart, int easeDelta, int easeDuration){
		float easeLoc;
		if(easeTime < (easeDuration/2)){
			easeTime = easeTime / easeDuration;
			easeLoc = easeDelta * easeTime * easeTime + easeStart;
		}else{
			easeTime = easeTime / easeDuration;
			easeLoc = -easeDelta * (easeTime) * (easeTime - 2) + easeStart;		
		}
		return easeLoc;
	}
	
	public virtual void MoveForward(){
		if(easeTime == 1){
			// curStop is rebuilt from the wrapped target. With 4 objects and curTime at three
			// quarters of a turn, nextStop wraps to 0 and curStop becomes minus a quarter turn, so
			// the lerp is still one unbroken slot.
			nextStop = (curTime + carouselTimeDelta) % 6.2831855f;
			curStop = nextStop - carouselTimeDelta;
			carouselTime = 0;
			easeTime = 0;
		}
	}
	
	public virtual void MoveBackward(){
		if(easeTime == 1){
			// The C# remainder keeps the sign, so nextStop may be negative here; curStop stays one
			// slot above it, so the lerp still covers exactly one slot.
			nextStop = (curTime - carouselTimeDelta) % 6.2831855f;
			curStop = nextStop + carouselTimeDelta;
			carouselTime = 0;
			easeTime = 0;
		}
	}
	
}
