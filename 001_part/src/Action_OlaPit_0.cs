/*
 * Swaps a box for a replacement. Start hides the replacement and a wall and records the
 * replacement's position. Execute lifts the replacement to the box's height, hides the box, and
 * shows the replacement and the wall.
 */
using UnityEngine;

public class Action_OlaPit_0 : BaseAction 
{
	public GameObject box;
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
			// Example: the box is at y 2 and the replacement was recorded at y 0. The replacement
			// appears at y 2, and LeanTween moves it to y 0 in 0.25 s.
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, box.transform.position.y, boxToSwap.transform.position.z);
		}
		
		if(box)
		{
			box.SetActive(false);
		}
		
		if(boxToSwap)
		{
			boxToSwap.SetActive(true);
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.25f);
		}
		
		if(wall)
		{
			wall.SetActive(true);
		}
		
		// Самоудаляется .
		Disable();
	}
}
