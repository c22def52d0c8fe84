// The start: plays Unity's part for the game's first scene. It creates what that scene holds
// (the "PSDKSetup" object and the InitScene controller), steps frames until the scene it
// loads takes effect, and prints the loaded scene's name.
using System;
using UnityEngine;

public static class Program
{
	public static int Main ()
	{
		Host.Reset ();
		new GameObject ("PSDKSetup").AddComponent<PSDKSetup> ();
		const string firstScene = "intro";
		new GameObject ("Scene Control").AddComponent<InitScene> ().sceneToLoad = firstScene;

		for (int frame = 0; frame < 300 && Application.loadedLevelName == ""; frame++) {
			Host.Step ();
		}
		Console.WriteLine ("Loaded scene: " + Application.loadedLevelName);
		return Application.loadedLevelName == firstScene ? 0 : 1;
	}
}
