/*
 * Draws a row of scene buttons and loads the chosen scene.
 */
using UnityEngine;


public class MenuGUI : MonoBehaviour {

	private bool appPreparedToQuit;

	
	public string Scene1;
	public string Scene2;
	public string Scene3;
	public string Scene4;
	public string Scene5;
	public string Scene6;
	public string Scene7;
	public string Scene8;
	public string Scene9;
	public string Scene10;
	public string Scene11;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Only records that escape is held; nothing here acts on it.
		if (Input.GetKey("escape")) {
			appPreparedToQuit = true;
		}
	}
	
	/// <summary>
	/// Buttons are 25×25 and spaced 80 px apart from x 20 (Scene1) to x 820 (Scene11). A field left
	/// empty draws no button, because GUI.Button is skipped by the &amp;&amp; short-circuit.
	/// Clicking a button loads the scene whose name is in that field.
	/// </summary>
	void OnGUI() {
		if (Scene1 != string.Empty && GUI.Button(new Rect(20, 10, 25, 25), Scene1)) {
			Application.LoadLevel(Scene1);
		}
		
		if (Scene2 != string.Empty && GUI.Button(new Rect(100, 10, 25, 25), Scene2)) {
			Application.LoadLevel(Scene2);
		}
		
		if (Scene3 != string.Empty && GUI.Button(new Rect(180, 10, 25, 25), Scene3)) {
			Application.LoadLevel(Scene3);
		}
		
		if (Scene4 != string.Empty && GUI.Button(new Rect(260, 10, 25, 25), Scene4)) {
			Application.LoadLevel(Scene4);
		}
		
		if (Scene5 != string.Empty && GUI.Button(new Rect(340, 10, 25, 25), Scene5)) {
			Application.LoadLevel(Scene5);
		}
		
		if (Scene6 != string.Empty && GUI.Button(new Rect(420, 10, 25, 25), Scene6)) {
			Application.LoadLevel(Scene6);
		}
		
		if (Scene7 != string.Empty && GUI.Button(new Rect(500, 10, 25, 25), Scene7)) {
			Application.LoadLevel(Scene7);
		}
		
		if (Scene8 != string.Empty && GUI.Button(new Rect(580, 10, 25, 25), Scene8)) {
			Application.LoadLevel(Scene8);
		}
		
		if (Scene9 != string.Empty && GUI.Button(new Rect(660, 10, 25, 25), Scene9)) {
			Application.LoadLevel(Scene9);
		}
		
		if (Scene10 != string.Empty && GUI.Button(new Rect(740, 10, 25, 25), Scene10)) {
			Application.LoadLevel(Scene10);
		}
		
		if (Scene11 != string.Empty && GUI.Button(new Rect(820, 10, 25, 25), Scene11)) {
			Application.LoadLevel(Scene11);
		}
	}
}
