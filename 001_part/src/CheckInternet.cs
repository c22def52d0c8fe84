using UnityEngine;
using System;

// keeps Settings.connectedToInternet current and tells when the connection comes back
public class CheckInternet : MonoBehaviour {

	// raised on every change from not connected to connected
	public static event Action ConnectionRestored;

	void Update () {
		bool connected = Application.internetReachability != NetworkReachability.NotReachable;
		bool restored = connected && !Settings.connectedToInternet;

		Settings.connectedToInternet = connected;

		if (restored && ConnectionRestored != null) {
			ConnectionRestored();
		}
	}
}
