/*
 * Lays clones of the given models in a row along the local x axis of a container tilted by
 * filmstripAngle, and slides the row so that items leaving one end reappear at the other. A scroll
 * offset curTime, in world units, drives every position. With autoPan on, it advances
 * filmstripSpeed units per second; otherwise it moves one spacing per key press or MoveForward and
 * MoveBackward call, with an eased step. Update repeats the Awake checks and recomputes every
 * position each frame.
 */
using UnityEngine;
using System;

[Serializable]
public class Filmstrip : MonoBehaviour {
	
	public Transform[] objectCount;
	
	public Vector3 startPos = new Vector3(0,0,0);
	public float objectSpacing = 5;
	public bool autoPan = false;
	public float filmstripSpeed = 5;
	public float objectRotationSpeed = 0;
	public float filmstripAngle = 0;
	
	/// <summary>
	/// Kept as a float so that objCountLength / 2 below divides without truncation.
	/// </summary>
	private float objCountLength;
	private Transform[] curObjects;
	private float curPos;
	private float curTime;
	private float objTime;
	private GameObject container;
	private float curStop;
	private float nextStop;
	private float filmStripTime;
	private float easeTime;
	private float curObjRot = 0;
	private float objSpacingAbs;
	private int i;
	
	public virtual void Awake(){
		
		if(objectCount.Length < 1){Debug.LogError("Object count is below one.  Please set the Object Count to at least 1."); return;}

		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){
				Debug.LogError("Transform not found, please make sure each tranform input field has a tranform applied.");
				return;
			}
		}
		
		// Only the absolute value is used, so a negative objectSpacing gives the same layout as a
		// positive one.
		objSpacingAbs = Mathf.Abs(objectSpacing);
		objCountLength = objectCount.Length;
		
		container = new GameObject("filmstrip");
		curObjects = new Transform[(int)objCountLength];

		for(i = 0; i < objCountLength; i++){
			curObjects[i] = (Transform)Instantiate(objectCount[i], new Vector3(0,0,0), Quaternion.identity);
			curObjects[i].parent = container.transform;
		}
		
		container.transform.eulerAngles = new Vector3(0, 0, filmstripAngle);
		container.transform.position = startPos;
			
		for(i = 0; i < objCountLength; i++){

			// With 4 objects and spacing 5, this places them at -10, -5, 0 and 5.
			curPos = i * objSpacingAbs - Mathf.Round(objCountLength/2) * objSpacingAbs;
			
			Vector3 objLocalPos = curObjects[i].transform.localPosition;
			objLocalPos.x = curPos;
			curObjects[i].transform.localPosition = objLocalPos;
			
			curObjects[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -filmstripAngle));
		}
		
		curTime = objCountLength * objSpacingAbs / 2;
		nextStop = curTime;
		curStop = curTime;
		filmStripTime = objSpacingAbs;
		// At rest, easeTime holds 1, the value MoveForward and MoveBackward test before
		// starting, and curStop equals nextStop, so the strip rests on nextStop whatever
		// filmStripTime holds.
		easeTime = 1;
	}
	
	public virtual void Update(){
		if(objectCount.Length < 1){return;}
		
		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){return;}
		}
		
		container.transform.eulerAngles = new Vector3(0, 0, filmstripAngle);
		container.transform.position = startPos;
					
		if(autoPan == true){
			
			curTime = (curTime + Time.deltaTime * filmstripSpeed) % (objCountLength * objSpacingAbs);
			
			// Adding one full strip length keeps the dividend positive, since curTime can be
			// negative after a backward step and the C# remainder keeps the sign.
			objTime = curTime + (objCountLength * objSpacingAbs);
			curObjRot += Time.deltaTime * objectRotationSpeed;
			curObjRot %= 360;

			for(i = 0; i < objCountLength; i++){
		
				// Positions run from minus half the strip length up to, but not including, plus
				// half. With 4 objects, spacing 5 and curTime 10, objTime is 30 and objects 0 to 3
				// land at 0, 5, -10 and -5.
				curPos = (i * objSpacingAbs + objTime) % (objCountLength * objSpacingAbs) - objCountLength / 2 * objSpacingAbs;
				
				Vector3 objLocalPos = curObjects[i].transform.localPosition;
				objLocalPos.x = curPos;
				curObjects[i].transform.localPosition = objLocalPos;
				
				curObjects[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -filmstripAngle));
				
				Vector3 objEuler = curObjects[i].transform.eulerAngles;
				objEuler.y = curObjects[i].transform.eulerAngles.y + curObjRot;
				curObjects[i].transform.eulerAngles = objEuler;
			}
		}else{
			if(Input.GetKeyDown ("right")){MoveForward();}
			if(Input.GetKeyDown ("left")){MoveBackward();}
			if(Input.GetKeyDown ("up")){MoveForward();}
			if(Input.GetKeyDown ("down")){MoveBackward();}
			
			curTime = Mathf.Lerp(curStop, nextStop, filmStripTime);
			
			objTime = curTime + (objCountLength * objSpacingAbs);
			curObjRot += Time.deltaTime * objectRotationSpeed;
			curObjRot %= 360;

			for(i = 0; i < objCountLength; i++){
				
				curPos = (i * objSpacingAbs + objTime) % (objCountLength * objSpacingAbs) - objCountLength / 2 * objSpacingAbs;
				
				Vector3 objLocalPos = curObjects[i].transform.localPosition;
				objLocalPos.x = curPos;
				curObjects[i].transform.localPosition = objLocalPos;
				
				curObjects[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -filmstripAngle));
				
				Vector3 objEuler = curObjects[i].transform.eulerAngles;
				objEuler.y = curObjects[i].transform.eulerAngles.y + curObjRot;
				curObjects[i].transform.eulerAngles = objEuler;
			}

			// The ease ends once easeTime reaches 1, whatever the spacing, and easeTime then
			// returns to 1 to mark rest; with filmstripSpeed 5, each frame adds 0.025.
			if(easeTime >= 1){
				curStop = nextStop;
				filmStripTime = objSpacingAbs;
				easeTime = 1;
			}else{
				easeTime = easeTime + Mathf.Abs(filmstripSpeed * 0.1f) * 0.05f;
				filmStripTime = Easing(easeTime, 0, 1, 1);
			}
		}
	}
	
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
			
			// curStop is rebuilt one spacing behind the wrapped target. With a strip length of 20
			// and curTime 15, nextStop is 0 and curStop is -5, so the lerp still covers one
			// spacing.
			nextStop = (curTime + objSpacingAbs) % (objCountLength * objSpacingAbs);
			curStop = nextStop - objSpacingAbs;
			filmStripTime = 0;
			easeTime = 0;
		}
	}
	
	public virtual void MoveBackward(){
		if(easeTime == 1){

			nextStop = (curTime - objSpacingAbs) % (objCountLength * objSpacingAbs);
			curStop = nextStop + objSpacingAbs;
			filmStripTime = 0;
			easeTime = 0;
		
		}
	}
}
