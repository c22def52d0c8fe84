/*
 * Execute deactivates the entry of players chosen by Registry.active_player_id and logs that id.
 * The id must be 0 to 3 with the default four slots.
 */
using UnityEngine;

public class Acton_Disable_Clone : BaseAction 
{
	public GameObject[] players = new GameObject[4];
	
	void Start() 
	{
	}
	
	public override void Execute()
	{
		int id = Registry.active_player_id;
		Debug.LogWarning("id="+id);
		
		if(players[id])
		{
			players[id].SetActive(false);
		}
		
		
		// Самоудаляется .
		Disable();
	}
}
