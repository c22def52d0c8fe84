using UnityEngine;

using System;


public class MiniGame : MonoBehaviour {
	public static event Action<float> OnLevelFinish;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	static public void ShowFinishScreen () {
		Debug.LogWarning("ShowFinishScreen () > " + Registry.levelTime);
		
		if (OnLevelFinish != null) {
			Debug.LogWarning("OnLevelFinish = " + OnLevelFinish );
		
			OnLevelFinish( Registry.levelTime );
		}
	}
}
