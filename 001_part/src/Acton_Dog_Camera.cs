/*
 * Execute calls DisableControls with 300 on the player's BotCtrl. When the main camera has a
 * CameraController and a dog is set, it makes the dog the camera's target.
 */
using UnityEngine;

public class Acton_Dog_Camera : BaseAction 
{
	public GameObject dog;
	protected Animator	wallAnimator;
	
	void Start() 
	{
	}
	
	public override void Execute()
	{
		if(Registry.player)
        {
			Registry.player.GetComponent<BotCtrl>().DisableControls(300.0f);
		}
		
		if((Camera.main.GetComponent<CameraController>()) && (dog))
		{
			Camera.main.GetComponent<CameraController>().target = dog;
		}
		
		// Самоудаляется .
		Disable();
	}
}
