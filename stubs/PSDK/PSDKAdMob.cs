// Stand-in for the PSDK interstitial component PSDKAdMob (global namespace) as the game's AdService, MainUI,
// GameMap, MenuScene and MiestasScene use it. Show(location) succeeds while _locationReady (default true):
// on the next frame didDisplayInterstitial and then OnClosedInterstitial are raised. OnClosed raises
// OnClosedInterstitial at once. Host: PSDKAdMob.Shown lists the locations shown; set _locationReady = false
// on the component for "no ad". Host.Resetting drops the subscribers and the list.
using System;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;

public class PSDKAdMob : MonoBehaviour
{
    public static event Action OnClosedInterstitial;
    public static event Action didDisplayInterstitial;
    /// <summary>Host: the locations of the interstitials shown.</summary>
    public static readonly List<string> Shown = new List<string>();

    static PSDKAdMob()
    {
        Host.Resetting += () => { OnClosedInterstitial = null; didDisplayInterstitial = null; Shown.Clear(); };
    }

    public bool _locationReady = true;

    public bool Show(string location)
    {
        if (!_locationReady) return false;
        Shown.Add(location);
        Debug.Log("PSDKAdMob: interstitial shows at " + location);
        PsdkDriver.Later(() =>
        {
            didDisplayInterstitial?.Invoke();
            Debug.Log("PSDKAdMob: interstitial closed at " + location);
            OnClosedInterstitial?.Invoke();
        });
        return true;
    }

    public void OnClosed(string location)
    {
        Debug.Log("PSDKAdMob: closed at " + location);
        OnClosedInterstitial?.Invoke();
    }
}
