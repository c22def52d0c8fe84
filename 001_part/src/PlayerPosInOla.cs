/*
 * Fills the inherited playerData list with twelve preset entries when Unity calls Awake on this
 * component, each entry a Hashtable keyed by string. Slot 0 is left as an empty table, so the
 * entries sit at indices 1 to 12. Every entry holds the same nine keys: position, rotation, the
 * flags fw and positiveDirection, the floats deltaX, deltaZ, yRot and deltaAngle, and the string
 * moveAxis. Code that reads these tables must unbox each value as the exact type stored here, for
 * example float rather than double for deltaX, or the cast fails.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Declares no fields of its own; its only work is filling playerData with this level's entries.
/// </summary>
public class PlayerPosInOla : PlayerPositions
{

	// Use this for initialization
	void Awake()
	{
		// Both tables are appended before any is filled so that index 1 exists. If playerData
		// starts empty, they land at 0 and 1, and table 0 is never written.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());

		// Each later block appends one table and then writes to the index set just before it. That
		// index points at the new table only if playerData held no entries before Awake. With one
		// entry already present, every block would fill the table one slot behind the one it just
		// appended.
		int index = 1;
		// Hashtable.Add throws ArgumentException when a key is already present, so clearing first
		// keeps the block from failing if the table already held these keys.
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(112.1001f, 16.27032f, -51.76752f));
		// In this data a y rotation of 270 goes with fw false and yRot 270. A y rotation of
		// 90.00001 goes with fw true and yRot 90.
		playerData[index].Add("rotation", new Vector3(0, 270, 0));
		playerData[index].Add("fw", false);
		playerData[index].Add("positiveDirection", true);
		// deltaX and deltaZ are the same in all twelve entries. deltaZ also equals the z of every
		// position except entry 11.
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 270f);
		playerData[index].Add("deltaAngle", 90f);
		// moveAxis is stored as a string, and every entry uses "X". All positions share nearly one
		// z value and differ in x and y.
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 2;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(111.4683f, 3.742099f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 3;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(136.2192f, 7.858109f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 4;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(160.0225f, 2.585431f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 5;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(185.5938f, 10.23857f, -51.76752f));
		// Entry 5 is the last entry with rotation 270 and fw false; entries 6 to 12 use 90.00001
		// and true.
		playerData[index].Add("rotation", new Vector3(0, 270, 0));
		playerData[index].Add("fw", false);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 270f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 6;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(201.0303f, 4.159959f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 7;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(244.1736f, 3.118639f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 8;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(254.3116f, 2.760161f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 9;
		playerData[index].Clear();
		playerData[index].Add("position", new Vector3(292.113f, 8.481326f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 10;
		playerData[index].Clear();
		// Entries 10 and 11 are the only ones whose position has a negative y.
		playerData[index].Add("position", new Vector3(304.0612f, -7.512071f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 11;
		playerData[index].Clear();
		// This z of -51.76731 is a small step off the -51.76752 used by every other entry and by
		// deltaZ.
		playerData[index].Add("position", new Vector3(326.7689f, -7.864923f, -51.76731f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

		playerData.Add(new Hashtable());
		index = 12;
		playerData[index].Clear();
		// Last entry. If the list started empty, playerData now holds thirteen tables at indices 0
		// to 12, with 0 empty.
		playerData[index].Add("position", new Vector3(352.2216f, 8.346369f, -51.76752f));
		playerData[index].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[index].Add("fw", true);
		playerData[index].Add("positiveDirection", true);
		playerData[index].Add("deltaX", 89.98871f);
		playerData[index].Add("deltaZ", -51.76752f);
		playerData[index].Add("yRot", 90f);
		playerData[index].Add("deltaAngle", 90f);
		playerData[index].Add("moveAxis", "X");

	}

}
