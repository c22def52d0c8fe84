/*
 * Fills the inherited playerData collection with ten Hashtables: index 0 is left empty, and
 * indexes 1 to 9 each hold position, rotation, fw, positiveDirection, deltaX, deltaZ, yRot,
 * deltaAngle and moveAxis. Unlike PlayerPosInMiestas, no level check is made, so the same data is
 * set up whichever level is loaded. Every entry faces yRot 90, moves along X with deltaAngle 90
 * and shares deltaX 3.196477 and deltaZ -51.31569. Only position changes, with x growing from
 * 39.37212 at index 1 to 353.0294 at index 9 while z stays -51.31569.
 */
using System.Collections;
using UnityEngine;

public class PlayerPosInMiskas : PlayerPositions {

	// Use this for initialization
	void Awake () {
		// Both tables are added first so that index 1 exists for the player entry; index 0
		// receives no data here.
		playerData.Add(new Hashtable ());
		playerData.Add(new Hashtable ());

		// ==========================================================================================
		// Player
		// ==========================================================================================
		int i = 1;
		// Hashtable.Add throws ArgumentException on a key already present, so the table is emptied
		// before its keys are added.
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(39.37212f,16.6035f,-51.31569f));
		// rotation uses 90.00001 on y while yRot stores 90.0; every entry here pairs them this
		// way.
		playerData [i].Add ("rotation", new Vector3(0, 90.00001f, 0));
		playerData [i].Add ("fw", true); 
		// fw and positiveDirection are both true in every entry in this file.
		playerData [i].Add ("positiveDirection", true);
		// deltaX is not the player's x (39.37212) but the same 3.196477 in all nine entries, while
		// deltaZ equals the constant z of every position, -51.31569.
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 1
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 2;
		playerData [i].Clear (); 
		// Cross Zone 1 lies 24.6972 units further along x than the player entry (64.06932 -
		// 39.37212), at the same z.
		playerData [i].Add ("position", new Vector3(64.06932f, 17.88076f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 2
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 3;
		playerData [i].Clear (); 
		// Height changes from zone to zone (19.03522 here) although heading and axis stay the
		// same.
		playerData [i].Add ("position", new Vector3(94.22318f, 19.03522f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0, 90.00001f, 0));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 3
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 4;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(132.8421f, 18.22785f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 4
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 5;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(182.3694f, 16.87962f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 5
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 6;
		playerData [i].Clear (); 
		// Consecutive zones are spaced unevenly along x: 235.287 - 182.3694 gives 52.9176 here,
		// against 30.15386 between Cross Zones 1 and 2.
		playerData [i].Add ("position", new Vector3(235.287f, 16.38704f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 6
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 7;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(277.5388f, 16.5317f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 7
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 8;
		playerData [i].Clear (); 
		// Cross Zone 7 has the highest y in this file, 21.02166.
		playerData [i].Add ("position", new Vector3(316.7818f, 21.02166f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross Zone 8
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 9;
		playerData [i].Clear (); 
		// Final entry at index 9; after Awake the collection holds ten tables, 0 to 9.
		playerData [i].Add ("position", new Vector3(353.0294f, 16.58802f, -51.31569f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 3.196477f);
		playerData [i].Add ("deltaZ", -51.31569f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");
	}
}
