/*
 * Execute points the main camera's CameraController at the target. It first locks the camera
 * position when lockCameraPosition is set.
 */
using UnityEngine;

public class Acton_Rotate_To_Target : BaseAction 
{
	public GameObject	target;
	public bool			lockCameraPosition = true;
	
	void Start() 
	{
	}
	
	public override void Execute()
	{
		CameraController controller = Camera.main.GetComponent<CameraController>();
		
		if((controller) && (target))
		{
			if(lockCameraPosition)
			{
				controller.LockCameraPosition();
			}
			
			controller.lookTarget = target.transform;
			controller.t = 0.0f;
		}
		
		// Disable is called whether or not the camera was changed.
		Disable();
	}
}
