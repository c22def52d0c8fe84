/*
 * Execute clears disableUseButton on the UIControls of the object named Controls.
 */
using UnityEngine;

public class Acton_Enable_Use_Button : BaseAction 
{
	public GameObject controls;
	
    void Start()
	{
        // This overwrites the inspector field. If no object is named Controls, Execute changes
        // nothing.
        controls = GameObject.Find("Controls");		
    }
	
	public override void Execute()
	{
		if(controls)
        {
			UIControls controlsData = controls.GetComponent<UIControls>();
			if(controlsData)
			{
				controlsData.disableUseButton = false;
			}
			
        }
	
		// Самоудаляется .
		Disable();
	}
}
