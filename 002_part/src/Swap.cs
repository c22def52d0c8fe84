/*
 * Shows one clone of the chosen model at startPos at a time, spinning it about the y axis. It
 * steps through the list by replacing the clone, and forward and backward steps wrap around the
 * ends. Steps come from arrow keys, from other scripts calling MoveForward or MoveBackward, or
 * from a timer when autoSwap is on.
 */
using UnityEngine;
using System;

[Serializable]
public class Swap : MonoBehaviour {
	
	public Transform[] objectCount;
	
	public Vector3 startPos = new Vector3(0,0,0);
	public bool autoSwap = false;
	public float swapDelay = 5;
	public float objectRotationSpeed = 0;
	
	/// <summary>
	/// Index of the shown model; Awake instantiates objectCount at this index, so it must start
	/// within the list.
	/// </summary>
	public int curObjNum;
	
	private Transform curObj;
	private float curObjRot = 0;
	private float swapTimer;
	private int i;

	public virtual void Awake(){
		
		if(objectCount.Length < 1){Debug.LogError("Object count is below one.  Please set the Object Count to at least 1."); return;}

		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){
				Debug.LogError("Transform not found, please make sure each tranform input field has a tranform applied.");
				return;
			}
		}
		
		curObj = (Transform)Instantiate(objectCount[curObjNum], startPos, Quaternion.identity);
	}
	
	public virtual void Update(){
		
		if(objectCount.Length < 1){return;}
		
		for(i = 0; i < objectCount.Length; i++){
			if(objectCount[i] == null){return;}
		}
		
		if(autoSwap == true){
			
			swapTimer += Time.deltaTime;
			
			if(swapDelay > 0){
				if(swapTimer > swapDelay){
					swapTimer = 0;
					MoveForward();
				}
			}else{
				// A negative swapDelay steps backward instead: with -5 the test passes once the
				// timer exceeds 5 seconds, and with 0 it passes on every frame that adds time.
				if(-swapTimer < swapDelay){
					swapTimer = 0;
					MoveBackward();
				}
			}
			
		}else{
			if(Input.GetKeyDown ("right")){MoveForward();}
			if(Input.GetKeyDown ("left")){MoveBackward();}
			if(Input.GetKeyDown ("up")){MoveForward();}
			if(Input.GetKeyDown ("down")){MoveBackward();}
		}
		
		curObjRot += Time.deltaTime * (objectRotationSpeed * 10);
		curObjRot %= 360;
		
		Vector3 objEuler = curObj.transform.eulerAngles;
		// y is set outright from the accumulated angle; objectRotationSpeed 1 gives 10 degrees per
		// second.
		objEuler.y = curObjRot;
		curObj.transform.eulerAngles = objEuler;
	}
	
	public virtual void MoveForward(){
		// Removes the first scene object named like the current clone, then wraps the index with
		// modulo.
		Destroy(GameObject.Find(curObj.name));
		curObjNum = (curObjNum + 1) % objectCount.Length;
		curObj = (Transform)Instantiate(objectCount[curObjNum], startPos, Quaternion.identity);
	}
	
	public virtual void MoveBackward(){
		Destroy(GameObject.Find(curObj.name));
		curObjNum--;
		
		if(curObjNum < 0){curObjNum = objectCount.Length - 1;}
			
		curObj = (Transform)Instantiate(objectCount[curObjNum], startPos, Quaternion.identity);
	}

	public virtual void ChangePlayer(int id){
		Destroy(GameObject.Find(curObj.name));
		curObjNum = id;
		
		curObj = (Transform)Instantiate(objectCount[curObjNum], startPos, Quaternion.identity);
	}	
	
}
