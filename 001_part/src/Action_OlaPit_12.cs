/*
 * Start hides the box and the wall and records the box position. Execute shows the box 1.5 units
 * higher and slides it back into place over 0.25 s, then shows the wall and hides a second wall.
 */
using UnityEngine;

public class Action_OlaPit_12 : BaseAction 
{
	public GameObject boxToSwap;
	public GameObject wall;
	public GameObject wallToDisable;
	private Vector3 initBoxToSwapPos;
	
	void Start() 
	{
		if(boxToSwap)
		{
			initBoxToSwapPos = boxToSwap.transform.position;
			boxToSwap.SetActive(false);
		}
		
		if(wall)
		{	
			wall.SetActive(false);
		}
	}
	
	public override void Execute()
	{
		if(boxToSwap)
		{
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, boxToSwap.transform.position.y + 1.5f, boxToSwap.transform.position.z);
			boxToSwap.SetActive(true);
			// Removing the collider and rigidbody leaves the tween as the only thing that moves
			// the box.
			Destroy(boxToSwap.collider);
			Destroy(boxToSwap.rigidbody);
			
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.25f);
		}
		
		if(wall)
		{
			wall.SetActive(true);
		}

		if(wallToDisable)
		{
			wallToDisable.SetActive(false);
		}
		
		// Самоудаляется .
		Disable();
	}
}
