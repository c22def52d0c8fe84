// Stand-in for the PSDK "more apps" component PSDKMoreApps (global namespace) as GameMap and MainUI use it:
// IsLocationReady answers the _locationReady field (default false: no more-apps page offline); its events are
// never raised. Host.Resetting drops the subscribers.
using System;
using UnityEngine;

public class PSDKMoreApps : MonoBehaviour
{
    public static event Action OnAppsClosed;
    public static event Action OnAppsLocationLoaded;

    static PSDKMoreApps() { Host.Resetting += () => { OnAppsClosed = null; OnAppsLocationLoaded = null; }; }

    public bool _locationReady;

    public bool IsLocationReady(string location) => _locationReady;
}
