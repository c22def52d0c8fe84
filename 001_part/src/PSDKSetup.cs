/*
 * Sets up PSDK and keeps the host object alive across scene loads. Once the startup listener
 * reports that PSDK is ready, it attaches the PSDK feature components and starts the Flurry
 * session. The static psdkSetup reference lets init check whether a host already exists.
 */
using UnityEngine;

using TabTale.Plugins.PSDK;

public class PSDKSetup : MonoBehaviour 
{	
    private static GameObject psdkSetup;
	
	private bool alreadyLoaded = false;
	
	public bool psdkReady = false;
	
    // Use this for initialization
    void Start () 
    {	
		if (PSDKMgr.Instance.Setup(null, null))
		{
			IPsdkAppLifeCycleManager appLifecycle = PSDKMgr.Instance.GetAppLifecycleManager();			
		}

        // init checks this reference and creates a new host object only while it is null.
        psdkSetup = this.gameObject;
        DontDestroyOnLoad(this.gameObject);
    }

    public static void init()
    {
        if (psdkSetup == null)
        {
            Debug.LogWarning("PSDKSetup object not found, creating new");
            psdkSetup = new GameObject("PSDKSetup");
            psdkSetup.AddComponent<PSDKSetup>();
        }
    }

	void OnEnable()
	{
		PsdkStartupListnerService.Instance.onPsdkReady += OnPsdkReady;
	}

	void OnDisable()
	{
		PsdkStartupListnerService.Instance.onPsdkReady -= OnPsdkReady;        
	}

	void OnPsdkReady()
	{
		Debug.LogWarning ("PSDKSetup: psdk is ready");

        // These components are added only once PSDK is ready, so PSDKRewardedAds' Awake and Start
        // subscribe to the services and fetch them after setup has finished.
        this.gameObject.AddComponent<PSDKRewardedAds> ();        
        this.gameObject.AddComponent<PSDKGameLevelData> ();  
        this.gameObject.AddComponent<PSDKMoreApps> ();
        this.gameObject.AddComponent<PSDKAdMob> ();
		
		// Public flag that other code can poll to check PSDK readiness.
		psdkReady = true;
		
	    FlurryStats.GetInstance().StartSession(Settings.FLURRY_KEY);
        FlurryStats.GetInstance().SetLogEnabled(true);
	}	
}
