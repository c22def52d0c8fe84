/*
 * Fills the inherited playerData collection with thirteen Hashtables: index 0 is left empty, index
 * 1 holds the player's start, and indexes 2 to 12 hold one entry per zone. Each entry has the keys
 * position, rotation, fw, positiveDirection, deltaX, deltaZ, yRot, deltaAngle and moveAxis. All
 * entries move along X with deltaAngle 90 and share deltaX 74.83298 and deltaZ -52.04575. Entries
 * differ in position and heading: those facing 270 carry fw false and those facing 90 carry fw
 * true, with positiveDirection true throughout. No level check is made, so the data does not
 * depend on Registry.currentLevel.
 */
using System.Collections;
using UnityEngine;

public class PlayerPosInNamas : PlayerPositions {
	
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
		// The player starts at y -10.47602, the lowest height in this file.
		playerData [i].Add ("position", new Vector3(95.09654f, -10.47602f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0, 270, 0));
		// fw false with rotation 270 is the pairing used at indexes 1, 3, 4 and 6, while the
		// entries facing 90 use fw true. positiveDirection stays true in both cases, so a change
		// of heading goes with a change of fw to keep this pattern.
		playerData [i].Add ("fw", false); 
		playerData [i].Add ("positiveDirection", true);
		// deltaX is the shared 74.83298, not this position's x of 95.09654.
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 1
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 2;
		playerData [i].Clear (); 
		// Zone 1 has the highest y in this file, 42.30403.
		playerData [i].Add ("position", new Vector3(128.2964f, 42.30403f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 2
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 3;
		playerData [i].Clear (); 
		// Zone 2's z is -52.04574, one hundred-thousandth off the -52.04575 used for deltaZ and
		// for every other position.
		playerData [i].Add ("position", new Vector3(96.29645f, 21.6842f, -52.04574f));
		playerData [i].Add ("rotation", new Vector3(0, 270, 0));
		playerData [i].Add ("fw", false); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 3
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 4;
		playerData [i].Clear (); 
		// The zones do not run in increasing x at first: Zone 2 at 96.29645 lies behind Zone 1 at
		// 128.2964, and Zone 5 behind Zone 4. From Zone 6 onward x rises steadily to 421.5952 at
		// Zone 11.
		playerData [i].Add ("position", new Vector3(121.3056f, 5.183728f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0, 270, 0));
		playerData [i].Add ("fw", false); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 4
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 5;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(141.6184f, 25.50529f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 5
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 6;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(122.8959f, 25.85516f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0, 270, 0));
		playerData [i].Add ("fw", false); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 6
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 7;
		playerData [i].Clear (); 
		// Zone 6 is the only zone with a negative y, -3.116036.
		playerData [i].Add ("position", new Vector3(139.4585f, -3.116036f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0, 90.00001f, 0));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 7
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 8;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(163.7125f, 21.64539f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 8
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 9;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(204.6266f, 22.55849f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 9
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 10;
		playerData [i].Clear (); 
		// Zone 9 lies 99.8629 units along x beyond Zone 8 (304.4895 - 204.6266), the largest gap
		// between consecutive zones.
		playerData [i].Add ("position", new Vector3(304.4895f, 21.14897f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 10
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 11;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(380.8047f, 21.3675f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Zone 11
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 12;
		playerData [i].Clear (); 
		// Last entry, index 12; after Awake the collection holds thirteen tables, 0 to 12.
		playerData [i].Add ("position", new Vector3(421.5952f, 20.8899f, -52.04575f));
		playerData [i].Add ("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 74.83298f);
		playerData [i].Add ("deltaZ", -52.04575f);
		playerData [i].Add ("yRot", 90.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");
	}
}
