/*
 * Execute makes the dog's Dog component target Registry.player, holding the player object set at
 * that moment.
 */
using UnityEngine;

public class Acton_Dog_Bind : BaseAction 
{
	public GameObject dog;
	
	void Start() 
	{
	}
	
	public override void Execute()
	{
		if(dog)
        {
            dog.GetComponent<Dog>().target = Registry.player;
        }
	
		// Самоудаляется .
		Disable();
	}
}
