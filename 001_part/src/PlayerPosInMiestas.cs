/*
 * Fills the inherited playerData collection with start states, one Hashtable per index, each
 * holding the same nine keys: position, rotation, fw, positiveDirection, deltaX, deltaZ, yRot,
 * deltaAngle and moveAxis. Index 0 is left as an empty table. Index 1 is chosen by
 * Registry.currentLevel, which Awake first takes from the scene name when that name begins with
 * "level". Indexes 2 to 8 are fixed entries, each headed by the names of two places in the scene.
 * The entries exist only once Awake has run.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Adds only an Awake; playerData is not declared here, so it comes from PlayerPositions.
/// </summary>
public class PlayerPosInMiestas : PlayerPositions {
	/// <summary>
	/// Unity calls Awake once when the component loads, before any Start method runs. Each step
	/// appends to playerData rather than replacing it, so the index numbers used below assume the
	/// collection is empty when Awake begins.
	/// </summary>
	private void Awake() {
		// Two tables are added first so that index 1 exists before the player block writes to it;
		// index 0 receives no data in this method.
		playerData.Add(new Hashtable ());
		playerData.Add(new Hashtable ());

		// ==========================================================================================
		// Player
		// ==========================================================================================
		int i = 1;

		// Substring(0, 5) throws ArgumentOutOfRangeException for a scene name shorter than five
		// characters. A name shorter than seven characters makes Substring(5, 2) throw, and
		// non-digit characters there make int.Parse throw FormatException; "level123" would give
		// 12. A name that doesn't start with "level" leaves Registry.currentLevel at whatever
		// value it already had.
		if (Application.loadedLevelName.Substring(0, 5) == "level") {
			// Dynamicaly generates the value for the initial level to obtain the game asociated data
			Registry.currentLevel = int.Parse(Application.loadedLevelName.Substring(5, 2)); // level01  >  01
		}

		// The logged value is the one the branches below test, whether it came from the scene name
		// or was set before.
		Debug.LogWarning("PlayerPosInMiestas > Registry.currentLevel = " + Registry.currentLevel);

		// Only levels 1, 6, 12, 18, 24 and 30 have their own start state; any other value,
		// including 0 or a level between these, falls through to the final else. For example,
		// level 12 puts the player at (-48.00039, 10.06978, -13.56704) with yRot 180, moving along
		// Z.
		if ( Registry.currentLevel == 1) {
			Debug.LogWarning("Level_1 Data_1 is ok");
			// Hashtable.Add throws ArgumentException on a key already present, so the table is
			// emptied before its keys are added.
			playerData [i].Clear (); 
			// In every entry in this file the y component of rotation equals yRot, and deltaAngle
			// is 90 when moveAxis is "X" and 0 when it is "Z"; keep these pairs together when
			// editing an entry.
			playerData [i].Add ("position", new Vector3 (-17.07939f, 9.999367f, -0.005090959f));
			playerData [i].Add ("rotation", new Vector3 (0, 270, 0));
			playerData [i].Add ("fw", true); 
			// In every entry here, positiveDirection is true exactly when fw is true with yRot 0
			// or 90, or fw is false with yRot 180 or 270. Here fw is true and yRot is 270, so it
			// is false.
			playerData [i].Add ("positiveDirection", false);
			// On this X-axis entry deltaZ matches the position's z to within a few billionths,
			// while deltaX differs from the position's x. In the Z-axis entries below the roles
			// swap, with deltaX matching the position's x.
			playerData [i].Add ("deltaX", -1.517447f);
			playerData [i].Add ("deltaZ", -0.005090962f);
			playerData [i].Add ("yRot", 270.0f);
			playerData [i].Add ("deltaAngle", 90.0f);
			playerData [i].Add ("moveAxis", "X");
		} else if (Registry.currentLevel == 6) {
			playerData [i].Clear (); 
			playerData [i].Add ("position", new Vector3 (-2.694695f, 9.269497f, 1.287734f));
			playerData [i].Add ("rotation", new Vector3 (0, 0, 0));
			playerData [i].Add ("fw", true); 
			playerData [i].Add ("positiveDirection", true);
			playerData [i].Add ("deltaX", -2.694695f);
			playerData [i].Add ("deltaZ", -14.46118f);
			playerData [i].Add ("yRot", 0.0f);
			playerData [i].Add ("deltaAngle", 0.0f);
			playerData [i].Add ("moveAxis", "Z");
		} else if (Registry.currentLevel == 12) {
			playerData [i].Clear (); 
			playerData [i].Add ("position", new Vector3 (-48.00039f, 10.06978f, -13.56704f));
			playerData [i].Add ("rotation", new Vector3 (0f, 180.0f, 0f));
			playerData [i].Add ("fw", true); 
			playerData [i].Add ("positiveDirection", false);
			playerData [i].Add ("deltaX", -48.00039f);
			playerData [i].Add ("deltaZ", -0.00508883f);
			playerData [i].Add ("yRot", 180.0f);
			playerData [i].Add ("deltaAngle", 0.0f);
			playerData [i].Add ("moveAxis", "Z");
		} else if (Registry.currentLevel == 18) {
			playerData [i].Clear (); 
			playerData [i].Add ("position", new Vector3 (32.6847f, 12.58664f, -2.900285f));
			playerData [i].Add ("rotation", new Vector3 (0f, 180.0f, 0f));
			// fw is false with yRot 180, so positiveDirection is true under the rule noted on
			// level 1; the Contests to Chapel entry is the only other entry with fw false.
			playerData [i].Add ("fw", false); 
			playerData [i].Add ("positiveDirection", true);
			playerData [i].Add ("deltaX", 32.6847f);
			playerData [i].Add ("deltaZ", -6.152963f);
			playerData [i].Add ("yRot", 180.0f);
			playerData [i].Add ("deltaAngle", 0.0f);
			playerData [i].Add ("moveAxis", "Z");
		} else if (Registry.currentLevel == 24) {
			playerData [i].Clear (); 
			playerData [i].Add ("position", new Vector3 (-39.31023f, 7.372437f, -0.005090971f));
			playerData [i].Add ("rotation", new Vector3 (0, 270, 0));
			playerData [i].Add ("fw", true); 
			playerData [i].Add ("positiveDirection", false);
			playerData [i].Add ("deltaX", -1.897416f);
			playerData [i].Add ("deltaZ", -0.005090962f);
			playerData [i].Add ("yRot", 270.0f);
			playerData [i].Add ("deltaAngle", 90.0f);
			playerData [i].Add ("moveAxis", "X");
		} else if (Registry.currentLevel == 30) {
			playerData [i].Clear (); 
			// The only start state in this file with a negative y position (-2.572124).
			playerData [i].Add ("position", new Vector3 (4.852028f, -2.572124f, -4.31179f));
			playerData [i].Add ("rotation", new Vector3 (0f, 0f, 0f));
			playerData [i].Add ("fw", true); 
			playerData [i].Add ("positiveDirection", true);
			playerData [i].Add ("deltaX", 4.852028f);
			playerData [i].Add ("deltaZ", -5.099554f);
			playerData [i].Add ("yRot", 0.0f);
			playerData [i].Add ("deltaAngle", 0.0f);
			playerData [i].Add ("moveAxis", "Z");
		} else {
			playerData [i].Clear (); 
			// Reached for every level not listed above. deltaX here is 59.31332 while the
			// position's x is 59.3; indexes 2 and 3 reuse the same 59.31332.
			playerData [i].Add ("position", new Vector3 (59.3f, 10, -34.9f));
			playerData [i].Add ("rotation", new Vector3 (0, 0, 0));
			playerData [i].Add ("fw", true); 
			playerData [i].Add ("positiveDirection", true);
			playerData [i].Add ("deltaX", 59.31332f);
			playerData [i].Add ("deltaZ", -51.26943f);
			playerData [i].Add ("yRot", 0.0f);
			playerData [i].Add ("deltaAngle", 0.0f);
			playerData [i].Add ("moveAxis", "Z");
		}

		// ==========================================================================================
		// Cross to Center
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 2;
		playerData [i].Clear (); 
		playerData [i].Add ("position", new Vector3(50.86853f, 9.961775f, -24.23653f));
		playerData [i].Add ("rotation", new Vector3(0f, 270.0f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", false);
		playerData [i].Add ("deltaX", 59.31332f);
		playerData [i].Add ("deltaZ", -24.23652f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Center to Cross
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 3;
		playerData [i].Clear (); 
		// Identical to index 2 except for position: x is 38.63855 here against 50.86853, with a
		// slightly lower y.
		playerData [i].Add ("position", new Vector3 (38.63855f, 9.65868f, -24.23652f));
		playerData [i].Add ("rotation", new Vector3 (0f, 270.0f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", false);
		playerData [i].Add ("deltaX", 59.31332f);
		playerData [i].Add ("deltaZ", -24.23652f);
		playerData [i].Add ("yRot", 270.0f);
		playerData [i].Add ("deltaAngle", 90.0f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Cross to Church
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 4;
		playerData [i].Clear (); 
		// The only fixed entry moving along Z: deltaX equals the position's x, 5.350941, and
		// deltaAngle is 0.
		playerData [i].Add ("position", new Vector3 (5.350941f, 12.12141f, -27.34812f));
		playerData [i].Add ("rotation", new Vector3 (0, 180, 0));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", false);
		playerData [i].Add ("deltaX", 5.350941f);
		playerData [i].Add ("deltaZ", -24.23652f);
		playerData [i].Add ("yRot", 180f);
		playerData [i].Add ("deltaAngle", 0f);
		playerData [i].Add ("moveAxis", "Z");

		// ==========================================================================================
		// Church to Contests
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 5;
		playerData [i].Clear (); 
		// Indexes 5 to 8 share deltaX 5.350941 and deltaZ -37.00327. Here the position's z,
		// -37.00315, is 0.00012 off that deltaZ.
		playerData [i].Add ("position", new Vector3 (7.88055f, 16.35684f, -37.00315f));
		playerData [i].Add ("rotation", new Vector3 (0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 5.350941f);
		playerData [i].Add ("deltaZ", -37.00327f);
		playerData [i].Add ("yRot", 90f);
		playerData [i].Add ("deltaAngle", 90f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Contests to Chapel
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 6;
		playerData [i].Clear (); 
		// Faces 270 with fw false, so positiveDirection stays true, the same outcome as level 18's
		// 180 with fw false.
		playerData [i].Add ("position", new Vector3 (28.4228f, 9.658682f, -37.00327f));
		playerData [i].Add ("rotation", new Vector3 (0, 270, 0));
		playerData [i].Add ("fw", false); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 5.350941f);
		playerData [i].Add ("deltaZ", -37.00327f);
		playerData [i].Add ("yRot", 270f);
		playerData [i].Add ("deltaAngle", 90f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Chapel to Colegio
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 7;
		playerData [i].Clear (); 
		// Same values as index 8 except position, whose x is 22.8088 here against 32.26422.
		playerData [i].Add ("position", new Vector3 (22.8088f, 16.5999f, -37.00327f));
		playerData [i].Add ("rotation", new Vector3 (0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 5.350941f);
		playerData [i].Add ("deltaZ", -37.00327f);
		playerData [i].Add ("yRot", 90f);
		playerData [i].Add ("deltaAngle", 90f);
		playerData [i].Add ("moveAxis", "X");

		// ==========================================================================================
		// Colegio to Teatro
		// ==========================================================================================
		playerData.Add (new Hashtable ());
		i = 8;
		playerData [i].Clear (); 
		// Last index filled; after Awake the collection holds nine tables, 0 to 8.
		playerData [i].Add ("position", new Vector3 (32.26422f, 16.63305f, -37.00327f));
		playerData [i].Add ("rotation", new Vector3 (0f, 90.00001f, 0f));
		playerData [i].Add ("fw", true); 
		playerData [i].Add ("positiveDirection", true);
		playerData [i].Add ("deltaX", 5.350941f);
		playerData [i].Add ("deltaZ", -37.00327f);
		playerData [i].Add ("yRot", 90f);
		playerData [i].Add ("deltaAngle", 90f);
		playerData [i].Add ("moveAxis", "X");
	}
}
