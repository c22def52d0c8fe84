/*
 * Keeps its object alive across scene loads and, on each frame the Escape key (Android back) goes
 * down, raises the static OnBackPressed event when anyone has subscribed.
 */
using UnityEngine;

/* Handles Android Back Button
 * 
 * Add any Listener:
 * OnBackPressed += () => { // your code here }
 * 
 * or
 * 
 * OnBackPressed += functionName;
 * 
 */

public class BackButtonListener : MonoBehaviour {
	public static event System.Action OnBackPressed;
	private bool locked;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(OnBackPressed!=null)
			{
				Debug.LogWarning ("[BackButtonListener] > BackButton pressed at "+Time.time);
				OnBackPressed();
			}
		}
	}
}
