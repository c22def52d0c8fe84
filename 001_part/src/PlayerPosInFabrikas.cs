/*
 * Fills the inherited playerData list with twelve preset player placements when Unity calls Awake,
 * so the data is in place before any Start method runs. Each placement is a Hashtable keyed by
 * strings, holding a position and a rotation vector, the flags fw and positiveDirection, the
 * floats deltaX, deltaZ, yRot and deltaAngle, and a moveAxis letter. Index 0 receives an empty
 * table that is never filled, so placements are read by the numbers 1 to 12. Each table is
 * appended just before num is set to its index and filled.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInFabrikas : PlayerPositions
{	
	void Awake()
	{
		// This first table takes index 0 and stays empty, and the next Add makes index 1 exist.
		// The numbering assumes playerData is empty when Awake runs; with entries already present,
		// num would land on an older table.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		// num only names a table after the Add above it has made that index exist, so each block
		// appends first and indexes second.
		int num = 1;
		
		// The table was just created, so Clear leaves it as it is; each key is then added once,
		// which matters because Hashtable.Add throws ArgumentException on a duplicate key.
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(140.8213f, 19.88276f, -51.26943f));
		// Rotation holds Euler angles, and its Y of 90.00001 is stored again, rounded, as yRot 90;
		// nothing ties the two together, so an edit to one must be copied to the other.
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		// Every placement in this file shares deltaX 103.5112, and deltaZ always equals the
		// position's Z of -51.26943, the coordinate off the X axis named by moveAxis.
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		// The floats go in boxed as object, so a reader must unbox them as float; casting a boxed
		// float straight to double or int throws InvalidCastException.
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 2;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(146.6604f, 24.32292f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 3;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(161.6867f, 22.11273f, -51.26943f));
		// Placement 3 faces the other way, with rotation Y and yRot both 270 and fw false, while
		// positiveDirection stays true. In this file fw is false exactly where yRot is 270, which
		// is placements 3, 7 and 9.
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 4;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(167.835f, 45.89791f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 5;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(192.2923f, 54.17039f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 6;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(158.5219f, 64.42053f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 7;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(158.8658f, 74.53376f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 8;
		
		playerData[num].Clear();
		// Placements are not sorted by position: 8 sits at X 220.79 and 9 back at 181.19, so the
		// index, not the order along X, identifies a placement.
		playerData[num].Add("position", new Vector3(220.7865f, 64.46689f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 9;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(181.1906f, 45.9312f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 10;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(254.2589f, 60.42299f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 11;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(289.4071f, 64.465f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 12;
		
		playerData[num].Clear();
		// Placement 12 is the last one, leaving playerData with thirteen tables; any index from 13
		// up is past the end.
		playerData[num].Add("position", new Vector3(305.4692f, 64.37207f, -51.26943f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 103.5112f);
		playerData[num].Add("deltaZ", -51.26943f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
	}
}
