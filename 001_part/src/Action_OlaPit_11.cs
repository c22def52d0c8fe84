/*
 * Start hides the box and the wall and records the box position. Execute shows the box 3 units
 * above that point, LeanTween slides it back in 0.4 s, and the wall is shown.
 */
using UnityEngine;

public class Action_OlaPit_11 : BaseAction 
{
	public GameObject boxToSwap;
	public GameObject wall;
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
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, boxToSwap.transform.position.y + 3, boxToSwap.transform.position.z);
			boxToSwap.SetActive(true);
			// With no collider or rigidbody left, the box gets no collisions or physics, so only
			// the tween moves it.
			Destroy(boxToSwap.collider);
			Destroy(boxToSwap.rigidbody);
			
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.4f);
		}
		
		if(wall)
		{
			wall.SetActive(true);
		}
		
		// Самоудаляется .
		Disable();
	}
}
