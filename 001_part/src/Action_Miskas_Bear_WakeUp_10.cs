/*
 * Looks up the Meska component on the target once in Start, and calls its WakeUp when Execute
 * runs.
 */
using UnityEngine;

public class Action_Miskas_Bear_WakeUp_10 : BaseAction 
{
	public GameObject target;
	Meska	meskaData;
	
	void Start() 
	{
		if(target)
		{
			meskaData = target.GetComponent<Meska>();
		}
	}
	
	public override void Execute()
	{
		if(meskaData)
		{
			meskaData.WakeUp();
		}
	}
}
