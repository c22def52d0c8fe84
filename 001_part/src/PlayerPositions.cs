/*
 * Base of the per-level checkpoint tables (PlayerPosIn*). Each subclass fills playerData in its
 * Awake, index 0 being an empty placeholder; Registry copies entries 1.. at level start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPositions : MonoBehaviour
{
	protected List<Hashtable> playerData = new List<Hashtable>();


	public List<Hashtable> GetData()
	{
		return playerData;
	}
}
