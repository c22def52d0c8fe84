/*
 * Execute writes the inverse of enableBtn to UIControls.disableFireButton, so enableBtn true
 * clears the flag and false sets it.
 */
using UnityEngine;

public class Acton_Enable_Fire_Button : BaseAction 
{
	public GameObject	controls;
	public	bool 		enableBtn = true;
	
    void Start()
	{
        // Start replaces any value set in the inspector, and leaves controls null if no object is
        // named Controls.
        controls = GameObject.Find("Controls");		
    }
	
	public override void Execute()
	{
		if(controls)
        {
			UIControls controlsData = controls.GetComponent<UIControls>();
			if(controlsData)
			{
				controlsData.disableFireButton = !enableBtn;	
			}
			
        }
	
		// Самоудаляется .
		Disable();
	}
}
