/*
 * Loads eleven preset player placements into the inherited playerData list from Unity's Awake, one
 * string-keyed Hashtable per placement. The list is padded with an empty table at index 0, so
 * placements are numbered 1 to 11, and each table is appended right before num is set to its index
 * and filled. Every entry uses moveAxis "X", deltaAngle 90 and deltaX 104.5386, with position Z
 * and deltaZ both -51.26943.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInFabrikas2 : PlayerPositions
{	
	void Awake()
	{
		// This padding table sits at index 0 and is never filled; it exists only so that the first
		// real placement is number 1.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		int num = 1;
		
		// Clearing the new, already empty table changes nothing; the keys that follow are each
		// added once, since a second Add of the same key would throw.
		playerData[num].Clear();
		// Placement 1 starts turned to 270 with fw false, as do placements 2 and 3;
		// positiveDirection stays true throughout this file.
		playerData[num].Add("position", new Vector3(135.9242f, 7.607261f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		// The shared deltaX and deltaZ are literals repeated per entry, so changing the common
		// value means editing each of the eleven tables.
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 2;
		
		playerData[num].Clear();
		// A negative Y such as -7.54615 is stored unchanged; nothing here checks or clamps
		// position values.
		playerData[num].Add("position", new Vector3(102.7979f, -7.54615f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 3;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(86.96503f, -7.639071f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 4;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(149.4492f, -7.559738f, -51.26943f));
		// Placement 4 is the first to face 90.00001, with yRot rounded to 90 and fw true; from
		// here the heading alternates per entry rather than by order.
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 5;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(154.2681f, -3.526368f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 6;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(149.5962f, 17.84735f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 7;
		
		playerData[num].Clear();
		// Placement 7 goes back to 270 with fw false between two entries facing 90, which shows
		// that the direction is set per placement.
		playerData[num].Add("position", new Vector3(190.8085f, 7.536979f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 8;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(198.2627f, 17.86459f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 9;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(221.6904f, 17.82384f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 10;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(250.9784f, 19.71502f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 11;
		
		playerData[num].Clear();
		// Placement 11 closes the list, so playerData ends with twelve tables and valid placement
		// numbers run from 1 to 11.
		playerData[num].Add("position", new Vector3(257.1383f, 27.94746f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 104.5386f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
	}
}
