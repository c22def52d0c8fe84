/*
 * Prepares the game at startup: Start optionally applies the chosen quality preset, then Update
 * polls the PSDKSetup object each frame until it reports ready and schedules one delayed load of
 * sceneToLoad.
 */
using UnityEngine;

public class InitScene : BaseScene 
{
	public enum Quality { Low, Medium, High }
	
	public Quality graphicsQuality = Quality.Medium;
	public bool changeQuality = true;
	
	public bool loadScene = true;
	public string sceneToLoad;
	
	public float loadingTimeout = 1.0f;
	
	/// <summary>
	/// Set once the load is scheduled, so Update stops polling and Invoke is not queued a second
	/// time.
	/// </summary>
	private bool loadSceneStarted;
	private bool psdkIsReady;
	
	private PSDKSetup psdkSetupC;
	private GameObject psdkSetup;
	
	void Start()
	{
		psdkSetup = GameObject.Find("PSDKSetup");
		if(psdkSetup != null){
			psdkSetupC = psdkSetup.GetComponent<PSDKSetup>();
		}
		
		if (changeQuality) {
			QualitySettings.SetQualityLevel(QualityIndex(graphicsQuality), true);
		}
	}
	
	void Update()
	{
		if(!loadSceneStarted){
			if(psdkSetup != null){
				psdkIsReady = psdkSetupC.psdkReady;
			}
			
			if(psdkIsReady == true){
				// A negative timeout is clamped to zero so the load is invoked without delay.
				if(loadingTimeout < 0.0f) loadingTimeout = 0.0f;
			
				if (loadScene && sceneToLoad != string.Empty) {
					Invoke("LoadMainScene", loadingTimeout);
					loadSceneStarted = true;
				}
			}
		}
	}
	
	int QualityIndex(Quality qualityValue)
	{
		// Falls back to the medium level for any value outside the three enum cases.
		int index = Registry.MEDIUM_QUALITY;
		
		switch (qualityValue) {
			case Quality.Low:
				index = Registry.LOW_QUALITY;
				break;
			case Quality.Medium:
				index = Registry.MEDIUM_QUALITY;
				break;
			case Quality.High:
				index = Registry.HIGH_QUALITY;
				break;
		}
		
		return index;
	}
	
	void LoadMainScene()
	{
		Application.LoadLevel(sceneToLoad);
	}
}
