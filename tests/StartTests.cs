// The first scene waits for the ad SDK, then loads the next scene once.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : HostTest
{
	[Fact]
	public void InitSceneLoadsItsSceneOnceAfterTheAdSdkIsReady ()
	{
		// Loaded scene names are recorded through LevelLoaded, and the handler is removed in
		// finally so later facts are not recorded.
		List<string> loads = new List<string> ();
		Host.LevelLoaded += loads.Add;
		try {
			PSDKSetup psdk = new GameObject ("PSDKSetup").AddComponent<PSDKSetup> ();
			GameObject scene = Inactive ("Scene Control");
			InitScene init = scene.AddComponent<InitScene> ();
			init.sceneToLoad = "intro";
			init.loadingTimeout = 0.5f;
			scene.SetActive (true);

			// InitScene waits: the SDK is not ready after one step, is ready within ten with
			// PSDKRewardedAds added, and nothing has loaded yet.
			Host.Step ();
			Assert.False (psdk.psdkReady);
			Host.Step (10);
			Assert.True (psdk.psdkReady);
			Assert.NotNull (psdk.GetComponent<PSDKRewardedAds> ());
			Assert.Empty (loads);

			// Within a second the scene loads exactly once, and PSDKSetup survives the load.
			Host.Run (1f);
			Assert.Equal (new [] { "intro" }, loads);
			Assert.NotNull (GameObject.Find ("PSDKSetup"));
		} finally {
			Host.LevelLoaded -= loads.Add;
		}
	}
}
