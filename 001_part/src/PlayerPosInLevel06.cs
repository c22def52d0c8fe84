/*
 * Sets up two player placements in the inherited playerData list during Awake, at indexes 1 and 2
 * after an empty table at index 0. Both face rotation 0 and use moveAxis "Z" with deltaAngle 0.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInLevel06 : PlayerPositions
{	
	void Awake()
	{
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		int num = 1;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(-2.694695f, 10.28301f, -3.856933f));
		playerData[num].Add("rotation", new Vector3(0, 0, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", -2.694695f);
		// deltaX matches the position X of -2.694695 in both entries, while deltaZ of -14.46118
		// differs from either Z.
		playerData[num].Add("deltaZ", -14.46118f);
		playerData[num].Add("yRot", 0f);
		playerData[num].Add("deltaAngle", 0f);
		playerData[num].Add("moveAxis", "Z");
		
		playerData.Add(new Hashtable());
		
		num = 2;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(-2.694695f, 10.75008f, 12.45646f));
		playerData[num].Add("rotation", new Vector3(0, 0, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", -2.694695f);
		playerData[num].Add("deltaZ", -14.46118f);
		playerData[num].Add("yRot", 0f);
		playerData[num].Add("deltaAngle", 0f);
		playerData[num].Add("moveAxis", "Z");
	}
}
