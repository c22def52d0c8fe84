/*
 * Seeds the inherited playerData list in Awake with twelve player placements, numbered 1 to 12
 * after an empty table at index 0. Axis and heading vary here: entries 1 to 9 and 11 use moveAxis
 * "X" with deltaAngle 90, and entries 10 and 12 use "Z" with deltaAngle 0. In every entry the
 * coordinate off the moving axis matches the stored delta, so deltaZ equals the position's Z for X
 * entries and deltaX equals the position's X for Z entries.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInHrotorg : PlayerPositions
{	
	void Awake()
	{
		// Index 0 is left empty, so it has to be added before index 1 can be filled; the layout
		// assumes the list starts out empty.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		int num = 1;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(67.40951f, -1.126045f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		// Entries 1 to 7 share deltaX 20.45558 even though their position X runs from about 55 to
		// 234, so deltaX is not derived from the position.
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 2;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(111.383f, -2.161853f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 3;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(55.17044f, 14.60781f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 4;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(134.1365f, 13.91857f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 5;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(174.2806f, 19.10436f, -51.01978f));
		// Placement 5 is the only one of the first nine that faces 270 with fw false.
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", false);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 6;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(202.5586f, 22.88211f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 7;
		
		playerData[num].Clear();
		playerData[num].Add("position", new Vector3(234.5561f, 26.73172f, -51.01978f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 20.45558f);
		playerData[num].Add("deltaZ", -51.01978f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 8;
		
		playerData[num].Clear();
		// Placement 8 moves to Z -51.00646 and changes deltaX to 288.5606; deltaZ follows the new
		// Z, which keeps the X-entry rule.
		playerData[num].Add("position", new Vector3(285.0442f, 19.51973f, -51.00646f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 288.5606f);
		playerData[num].Add("deltaZ", -51.00646f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 9;
		
		playerData[num].Clear();
		// Placement 9 jumps to Z -79.17316, and deltaZ is set to the same value.
		playerData[num].Add("position", new Vector3(359.0236f, 19.51974f, -79.17316f));
		playerData[num].Add("rotation", new Vector3(0, 90.00001f, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 362.9257f);
		playerData[num].Add("deltaZ", -79.17316f);
		playerData[num].Add("yRot", 90f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 10;
		
		playerData[num].Clear();
		// Placement 10 faces rotation 0 on the Z axis with deltaAngle 0, and deltaX equals its own
		// X of 362.9257. Its deltaZ of 1.792381 is not its own Z of -3.390402 but placement 11's
		// Z.
		playerData[num].Add("position", new Vector3(362.9257f, 19.51974f, -3.390402f));
		playerData[num].Add("rotation", new Vector3(0, 0, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", true);
		playerData[num].Add("deltaX", 362.9257f);
		playerData[num].Add("deltaZ", 1.792381f);
		playerData[num].Add("yRot", 0f);
		playerData[num].Add("deltaAngle", 0f);
		playerData[num].Add("moveAxis", "Z");
		
		playerData.Add(new Hashtable());
		
		num = 11;
		
		playerData[num].Clear();
		// Placement 11 keeps fw true while yRot is 270 and positiveDirection is false, the same
		// pairing as placement 12, so fw and heading are not tied together here.
		playerData[num].Add("position", new Vector3(326.4537f, 19.51972f, 1.792381f));
		playerData[num].Add("rotation", new Vector3(0, 270, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", false);
		playerData[num].Add("deltaX", 323.2906f);
		playerData[num].Add("deltaZ", 1.792381f);
		playerData[num].Add("yRot", 270f);
		playerData[num].Add("deltaAngle", 90f);
		playerData[num].Add("moveAxis", "X");
		
		playerData.Add(new Hashtable());
		
		num = 12;
		
		playerData[num].Clear();
		// Placement 12 faces 180 on the Z axis; its deltaX of 323.2906 equals both its own X and
		// placement 11's deltaX.
		playerData[num].Add("position", new Vector3(323.2906f, 19.51973f, -30.81284f));
		playerData[num].Add("rotation", new Vector3(0, 180, 0));
		playerData[num].Add("fw", true);
		playerData[num].Add("positiveDirection", false);
		playerData[num].Add("deltaX", 323.2906f);
		playerData[num].Add("deltaZ", 1.792381f);
		playerData[num].Add("yRot", 180f);
		playerData[num].Add("deltaAngle", 0f);
		playerData[num].Add("moveAxis", "Z");
	}
}
