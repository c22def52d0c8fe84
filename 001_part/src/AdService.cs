/*
 * Lazily builds one shared ad gate that takes the ad component from a scene object and two numeric
 * settings, then decides whether an interstitial may play and shows it. Callers should get
 * Instance first, ask ShouldShowAds, then call a Show method, since both of those steps reset the
 * shared last-ad time.
 */
using UnityEngine;
using System;

public class AdService {

	public const string SESSION_START_LOCATION = "sessionStart";
	public const string TRANSITION_LOCATION = "interstitial";
	public static AdService instance;
	public static PSDKAdMob adMob;
	public static int timeBetweenAds;
	private static DateTime lastTimeAd;
	private static int showAdFromLevel;
	
	public static AdService Instance ()
	{
		if(instance == null)
		{
			instance = new AdService();
			GameObject PSDKSetup = GameObject.Find("PSDKSetup");
			if(PSDKSetup)
			{
				adMob = PSDKSetup.GetComponent<PSDKAdMob>();
			}
			// timeBetweenAds is a count of seconds, compared against the elapsed seconds in
			// ShouldShowAds.
			timeBetweenAds = int.Parse(Settings.getGameData("timeBetweenAds","10"));
			showAdFromLevel = int.Parse(Settings.getGameData("showAdFromLevel","2"));
		}
		return instance;
	}

    public void ShowInterstitial(string location) 
	{
		lastTimeAd=  DateTime.Now;
        // The second placement is tried only if the first fails; if neither shows, OnClosed is
        // still called for the second placement.
        if(!adMob.Show(TRANSITION_LOCATION)&&!adMob.Show("sceneTransitions"))
		{
			adMob.OnClosed("sceneTransitions");
		}
    }

    public void ShowInterstitialOnStart(string location) 
	{
		if(adMob == null)
			return;
		lastTimeAd=  DateTime.Now;
		Debug.LogWarning("AdService:: show chartboost first");
        if(!adMob.Show(SESSION_START_LOCATION))
		{
			adMob.Show(TRANSITION_LOCATION);
		}
    }

    public bool ShouldShowAds(string location) 
	{
		if (!Settings.connectedToInternet)
			return false;
		if(adMob == null || !adMob._locationReady)
			return false;
		DateTime currentTime = DateTime.Now;
		// lastTimeAd starts at DateTime's default, so the first check passes; with timeBetweenAds
		// 10, 12.5 seconds elapsed returns true.
		double secondsSinceLastAd = (currentTime - lastTimeAd).TotalSeconds;
		Debug.LogWarning("Time since last ad:: "+secondsSinceLastAd);
		if(secondsSinceLastAd > timeBetweenAds)
		{
			lastTimeAd = currentTime;
			return true;
		}
		return false;
    }
}
