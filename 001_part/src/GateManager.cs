/*
 * Keeps four gate states and one test value in memory and mirrors them to PlayerPrefs under the
 * keys gate_0 to gate_3 and test_gm. The constructor loads them, and every setter calls Save,
 * which writes all of them. Callers number gates from 1.
 */
using UnityEngine;

public class GateManager {
	int testProperty;
	int[] data;
	int gates = 4;

	// constructor
	//
	public GateManager() {
		if (PlayerPrefs.HasKey ("test_gm")) {
			testProperty = PlayerPrefs.GetInt ( "test_gm");
		} else {
			// -1 marks a test value that was never saved.
			testProperty = -1;
		}
		Debug.Log ("GateManager ().testProperty = " + testProperty);
		
		data = new int[gates];
		
		for (int i=0; i<gates; i++) {
			if (PlayerPrefs.HasKey ("gate_"+i)) {
				data[i] = PlayerPrefs.GetInt ( "gate_"+i);
			} else {
				data[i] = 0;
			}
		}
	}
	
	//-----------------
	// Singleton
	// create instance of this class here
	static GateManager instance = null;
	/// <summary>
	/// Lazy singleton: the first call loads from PlayerPrefs, and later calls reuse the same
	/// instance.
	/// </summary>
	public static GateManager GetInstance() {
		if (instance==null) {
			instance = new GateManager();
		}
		return instance;
	}

	//-----------------
	// TEST GATES
	
	public int GetTestInfo () {
		return testProperty;
	}
	
	public void SetTestInfo ( int testValue ) {
		testProperty = testValue;
		Save ();
	}
	
	
	//-----------------
	// GATES

	public int GetGate ( int gate ) {
		// Valid gates are 1 to 4. GetGate(2) reads data[1], and both 0 and 5 return -1.
		if (gate > gates) {
			return -1;
		}
		if (gate < 1) {
			return -1;
		}
		
		gate--;
		return data [gate];
	}
	
	public bool SetGate ( int gate , int state ) {
		if (gate > gates) {
			return false;
		}
		if (gate < 1) {
			return false;
		}
		// Only 0 and 1 are accepted as states; anything else returns false and saves nothing.
		if (state < 0 || state > 1) {
			return false;
		}
		
		gate--;
		data [gate] = state;
		Save ();
		return true;
	}
	
	//-----------------
	// GENERAL
	
	private void Save () {
		PlayerPrefs.SetInt ( "test_gm" , testProperty );
		for (int i=0; i<gates; i++) {
			PlayerPrefs.SetInt ( "gate_"+i , data[i] );
		}
	}
	
	public void Reset () {
		for (int i=0; i<gates; i++) {
			data [i] = 0;
			PlayerPrefs.SetInt ( "gate_"+i , 0 );
		}
		Save();
	}

	public void UnlockAll () {
		for (int i=0; i<gates; i++) {
			data [i] = 1;
			PlayerPrefs.SetInt ( "gate_"+i , 1 );
		}
		Save();
	
	}
}
