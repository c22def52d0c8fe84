/*
 * Caches the wall's Animator in Start. Execute sets its destruct bool, and leaves the wall
 * unchanged if it has no Animator.
 */
using UnityEngine;

public class Acton_Break_Wall : BaseAction 
{
	public GameObject wall;
	protected Animator	wallAnimator;
	
	void Start() 
	{
		if(wall)
		{
			wallAnimator = wall.GetComponent<Animator>();
		}
	}
	
	public override void Execute()
	{
		if(wallAnimator)
        {
            wallAnimator.SetBool("destruct", true);
        }
	
		// Самоудаляется .
		Disable();
	}
}
