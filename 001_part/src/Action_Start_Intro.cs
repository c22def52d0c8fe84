/*
 * Execute sets Registry.introIsPlaying, and if a player exists, calls DisableControls with 1.0 on
 * the player's BotCtrl.
 */
using UnityEngine;

public class Action_Start_Intro : BaseAction 
{
    void Start() 
	{
    }
	
	public override void Execute()
	{
		Registry.introIsPlaying = true;
		
		if(Registry.player)
		{
			Registry.player.GetComponent<BotCtrl>().DisableControls(1.0f);
		}
		
		// Самоудаляется .
		Disable();
	}
}
