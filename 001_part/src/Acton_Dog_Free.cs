/*
 * Execute releases the dog. Its speed becomes 2.5, its target is cleared, and its block object is
 * deactivated.
 */
using UnityEngine;

public class Acton_Dog_Free : BaseAction 
{
	public GameObject dog;
	
	void Start() 
	{
	}
	
	public override void Execute()
	{
		if(dog)
        {
            Dog dogComp = dog.GetComponent<Dog>();
			
			if(dogComp)
			{
				dogComp.speed = 2.5f;
				dogComp.target = null;
				// Deactivation must come before the field is cleared, because afterwards nothing
				// holds the block.
				dogComp.block.SetActive(false);
				dogComp.block = null;
			}
        }
	
		// Самоудаляется .
		Disable();
	}
}
