// The unlock popup and the store (UnlockUI with StoreButtonsUI, billing answers unpaid), rewarded videos
// (PSDKRewardedAds), the in-level video banner (VideoUI) and the interstitial gate (AdService).
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds the scene objects by name, clicks VC buttons, and checks the store requests,
/// ads shown, prefs and loaded scenes that billing and the ad SDK leave behind.
/// </summary>
public class StoreTests : HostTest
{
	// The boot scene's ad SDK object (kept over loads), ready as InitScene waits for it.
	static void BootAds ()
	{
		// Three steps are enough for psdkReady, and the assertion stops a fact early if the SDK is
		// not ready.
		PSDKSetup psdk = new GameObject ("PSDKSetup").AddComponent<PSDKSetup> ();
		Host.Step (3);
		Assert.True (psdk.psdkReady);
	}

	/// <summary>
	/// Node places a new object under its parent, so paths such as "Title/lvl-lbl" can be found
	/// with GameObject.Find.
	/// </summary>
	static GameObject Node (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go;
	}

	static VCButtonBase Vc (GameObject go, string vcName)
	{
		// Click is given these vcName values, not object names: "Unlock-with-strawberries" is
		// clicked as UnlockWithStrawberriesBtn.
		VCButtonBase vc = go.AddComponent<VCButtonBase> ();
		vc.vcName = vcName;
		return vc;
	}


	static GameObject Go (string path)
	{
		return GameObject.Find (path);
	}

	// The map scene: its controller with music, the map with three reached levels (the third still locked), and
	// the unlock/store popup (UnlockUI and StoreButtonsUI on one object) with its panel, buttons and labels.
	static void MapScene ()
	{
		PlayerPrefs.SetInt ("stars_2", 3);
		PlayerPrefs.SetInt ("stars_3", 0);
		GameObject root = Inactive ("UI Root");
		GameObject control = Node ("Scene Control (menu)", root.transform);
		control.AddComponent<AudioSource> ();
		// The scene names are listed in level order, and unlocking level 3 loads level03.
		control.AddComponent<MenuScene> ().scenes = new [] { "level01", "level02", "level03" };

		GameMap map = Node ("Map", root.transform).AddComponent<GameMap> ();
		map.mapContainer = map.gameObject;
		map.mapBG = Node ("MapBG", map.transform);
		map.player = Node ("Player", map.transform);
		map.startObj = Node ("Start", map.transform);
		map.startObj.AddComponent<UIPanel> ();
		map.levelButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
			Vc (map.levelButtons [i] = Node ("lvl0" + (i + 1), map.mapBG.transform), "lvl0" + (i + 1));
		Vc (Node ("Cart Button", root.transform), "CartB").gameObject.AddComponent<BoxCollider> ();

		GameObject popup = Node ("UnlockUI", root.transform);
		popup.AddComponent<UnlockUI> ();
		popup.AddComponent<StoreButtonsUI> ();
		Transform panel = Node ("Unlock (C)", root.transform).AddComponent<UIAnchor> ().transform;
		Node ("lvl-lbl", Node ("Title", panel).transform).AddComponent<UILabel> ();
		Node ("straw-lbl", Node ("Label-strawberries", panel).transform).AddComponent<UILabel> ();
		// The price label starts with its own text, so a store price written into it can be seen
		// replacing it.
		Node ("price-lbl", Node ("Label-money", panel).transform).AddComponent<UILabel> ().text = "scene text";
		Node ("waiting-circle", panel);
		// Each row pairs an object name with its vcName; every button gets a collider, a bar
		// sprite and a label.
		string[,] buttons = {
			{ "Unlock-with-strawberries", "UnlockWithStrawberriesBtn" }, { "Unlock-with-video", "UnlockWithVideoBtn" },
			{ "Strawberries-with-video", "StrawberriesWithVideoBtn" }, { "Unlock-with-money", "UnlockWithMoneyBtn" },
			{ "Restore-purchase", "RestorePurchaseBtn" }, { "Remove-ads", "RemoveAdsBtn" }, { "CloseB", "UnlockCloseB" } };
		for (int i = 0; i < buttons.GetLength (0); i++) {
			GameObject b = Node (buttons [i, 0], panel);
			b.AddComponent<BoxCollider> ();
			Node ("bar", b.transform).AddComponent<UISprite> ();
			Node ("btn-lbl", b.transform).AddComponent<UILabel> ();
			Vc (b, buttons [i, 1]);
		}
		root.SetActive (true);
		// Two steps let the map and the popup start before any tap.
		Host.Step (2);
	}

	// A tap on a map level: the avatar travels there, then a locked level opens the unlock popup.
	static void TapLevel (int level)
	{
		Click ("lvl0" + level);
		// Two seconds give the avatar time to travel before the popup is checked.
		Host.Run (2f);
	}

	// A level scene's video banner (VideoUI: panel "Video Button" with VideoB).
	static void LevelScene ()
	{
		GameObject root = Inactive ("Level UI");
		Node ("Video UI", root.transform).AddComponent<VideoUI> ();
		GameObject banner = Node ("Video Button", root.transform);
		Vc (banner, "VideoB");
		Node ("percent-lbl", banner.transform).AddComponent<UILabel> ();
		Node ("video-bonus", root.transform).AddComponent<UISprite> ();
		root.SetActive (true);
		Host.Step ();
	}

	static bool PopupShown ()
	{
		// The popup counts as shown when its anchor offset is zero.
		return Go ("Unlock (C)").GetComponent<UIAnchor> ().relativeOffset == Vector2.zero;
	}

	[Fact]
	public void UnlockPopupSpendsStrawberriesOnlyWhenEnoughAndItsPurchaseEndsUnpaid ()
	{
		List<string> loads = new List<string> ();
		Host.LevelLoaded += loads.Add;
		try {
			BootAds ();
			// Level 3 costs 20 strawberries, as the label shows, and the player holds 10.
			CoinManager.GetInstance ().AddCoins (10);
			MapScene ();
			TapLevel (3);
			Assert.True (PopupShown ());
			Assert.Equal ("3", Go ("Title/lvl-lbl").GetComponent<UILabel> ().text);
			Assert.Equal ("[b05404]20[-]", Go ("Label-strawberries/straw-lbl").GetComponent<UILabel> ().text);

			Click ("UnlockWithStrawberriesBtn");        // 10 of 20: nothing is spent
			Assert.Equal (10, CoinManager.GetInstance ().GetTotalCoins ());
			Assert.Equal (0, LevelManager.GetInstance ().GetLockStatus (3));

			// While billing waits, the waiting circle exists and CloseB's collider is off; one
			// step later billing answers unpaid, the circle is gone and close works again.
			Click ("UnlockWithMoneyBtn");               // billing: waiting, then unpaid
			Assert.NotNull (Go ("waiting-circle"));
			Assert.False (Go ("CloseB").collider.enabled);
			Host.Step ();
			Assert.Null (Go ("waiting-circle"));
			Assert.True (Go ("CloseB").collider.enabled);
			Assert.Equal (new [] { "getPrices", "purchase UNLOCK_ALL" }, StoreService.Requests);
			Assert.False (PlayerPrefs.HasKey ("allUnlocked"));
			Assert.Equal (0, LevelManager.GetInstance ().GetLockStatus (3));
			Assert.True (PopupShown ());

			// 10 + 15 = 25, less 20 leaves 5; level 3 unlocks and the popup closes.
			CoinManager.GetInstance ().AddCoins (15);
			Click ("UnlockWithStrawberriesBtn");
			Assert.Equal (5, CoinManager.GetInstance ().GetTotalCoins ());
			Assert.Equal (1, LevelManager.GetInstance ().GetLockStatus (3));
			Assert.False (PopupShown ());
			// Four seconds cover the interstitial and the load of level03.
			Host.Run (4f);
			Assert.Equal (new [] { "interstitial" }, PSDKAdMob.Shown);  // allowed: online, ads not removed
			Assert.Equal (new [] { "level03" }, loads);
			Assert.Empty (Host.Errors);
		} finally {
			Host.LevelLoaded -= loads.Add;
		}
	}

	[Fact]
	public void StoreRequestsGoToBillingWhichAnswersUnpaidAndPricesComeFromTheStore ()
	{
		BootAds ();
		// The stored price is what the money label shows when the store opens.
		PlayerPrefs.SetString ("unlockAllPrice", "$2.99");  // as the store reported it
		MapScene ();
		Click ("CartB");
		Host.Run (1f);
		Assert.True (PopupShown ());
		Assert.Equal ("$2.99", Go ("Label-money/price-lbl").GetComponent<UILabel> ().text);
		Assert.True (Go ("Remove-ads").activeSelf && Go ("Restore-purchase").activeSelf);

		// Each of the two buttons shows the waiting circle, which is gone one step later, and the
		// requests follow in click order.
		foreach (string vc in new [] { "RemoveAdsBtn", "RestorePurchaseBtn" }) {
			Click (vc);
			Assert.NotNull (Go ("waiting-circle"));
			Host.Step ();
			Assert.Null (Go ("waiting-circle"));
		}
		Assert.Equal (new [] { "getPrices", "purchase REMOVE_ADS", "restore" }, StoreService.Requests);
		// None of the paid flags is set, since billing never answers paid.
		foreach (string paid in new [] { "allUnlocked", "adsRemoved", "restoredPurchases", "disableUnlockAllButton" })
			Assert.False (PlayerPrefs.HasKey (paid));
		Assert.True (PopupShown ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EachPlaceThatAsksForAVideoGetsItsOwnRewardWithSoundMutedWhileItPlays ()
	{
		List<string> loads = new List<string> ();
		Host.LevelLoaded += loads.Add;
		try {
			BootAds ();
			MapScene ();
			Click ("CartB");
			Host.Run (1f);
			// Sound is muted at 0 while the video plays and back at 1 a step later; the reward is
			// 10 strawberries, level 3 stays locked, and the popup closes.
			Click ("StrawberriesWithVideoBtn");         // store: free strawberries
			Assert.Equal (0f, AudioListener.volume);
			Host.Step ();
			Assert.Equal (1f, AudioListener.volume);
			Assert.Equal (10, CoinManager.GetInstance ().GetTotalCoins ());
			Assert.Equal (0, LevelManager.GetInstance ().GetLockStatus (3));
			Assert.False (PopupShown ());

			TapLevel (3);
			// The unlock video unlocks level 3 without changing the strawberries, and level03
			// loads after 4 s.
			Click ("UnlockWithVideoBtn");               // unlock popup: the level
			Assert.Equal (0f, AudioListener.volume);
			Host.Step ();
			Assert.Equal (1f, AudioListener.volume);
			Assert.Equal (1, LevelManager.GetInstance ().GetLockStatus (3));
			Assert.Equal (10, CoinManager.GetInstance ().GetTotalCoins ());
			Host.Run (4f);
			Assert.Equal (new [] { "level03" }, loads);
			Assert.Equal (new [] { 2, 2 }, new [] { Settings.videoCountForFreeStrawberries, Settings.videoCountForLevelUnlock });
			// The two rewarded videos are counted together as 2.
			Assert.Equal (2, PSDKMgr.RewardedShown);
			Assert.Empty (Host.Errors);
		} finally {
			Host.LevelLoaded -= loads.Add;
		}
	}

	[Fact]
	public void VideoBannerShowsAfterN1ForN2ThenHidesAndItsVideoGrantsTheBonus ()
	{
		BootAds ();
		// With N1 at 2 and N2 at 3, the banner is hidden at 1.5 s, shown at 3 s and hidden at 6 s,
		// which fits a showing from 2 s to 5 s.
		Settings.connectedToInternet = true;            // as the map's CheckInternet left it
		Settings.gameData ["N1"] = "2";
		Settings.gameData ["N2"] = "3";
		LevelScene ();
		Transform banner = Go ("Video Button").transform;
		Host.Run (1.5f);
		Assert.Equal (-38f, banner.localPosition.y);
		Assert.Equal ("20%", Go ("percent-lbl").GetComponent<UILabel> ().text);
		Host.Run (1.5f);
		Assert.Equal (70f, banner.localPosition.y);
		Host.Run (3f);
		Assert.Equal (-38f, banner.localPosition.y);

		float volumeWhilePlaying = -1;
		// The listener records the volume as the ad starts, so the mute during playback can be
		// checked after the volume has returned to 1.
		PsdkRewardedAdsListnerService.Instance.adWillShowEvent += () => volumeWhilePlaying = AudioListener.volume;
		Click ("VideoB");
		Host.Run (1f);
		Assert.Equal (0f, volumeWhilePlaying);
		Assert.Equal (1f, AudioListener.volume);
		// After the video the bonus is marked as watched and the video-bonus sprite is still
		// there.
		Assert.True (Settings.inGameVideoIsWatched);
		Assert.Equal (2, Settings.videoCountForInGameBonus);
		Assert.NotNull (Go ("video-bonus"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void InterstitialsPlayOnlyWhenAllowedByAdsRemovedTimeAndInternet ()
	{
		List<string> loads = new List<string> ();
		Host.LevelLoaded += loads.Add;
		try {
			BootAds ();
			Settings.connectedToInternet = true;
			// With adsRemoved at 1, the level transition loads level01 without any interstitial.
			PlayerPrefs.SetInt ("adsRemoved", 1);           // paid, as only a test may mark it
			GameObject control = Inactive ("Scene Control (menu)");
			control.AddComponent<AudioSource> ();
			control.AddComponent<MenuScene> ().scenes = new [] { "level01" };
			control.SetActive (true);
			Registry.currentLevel = 1;
			Host.Step ();
			control.GetComponent<MenuScene> ().SetAction ("level");
			Host.Run (3f);
			Assert.Equal (new [] { "level01" }, loads);
			Assert.Empty (PSDKAdMob.Shown);

			AdService ads = AdService.Instance ();
			// Offline, ShouldShowAds refuses the transition location; online, the first call
			// allows it.
			Settings.connectedToInternet = false;
			Assert.False (ads.ShouldShowAds (AdService.TRANSITION_LOCATION));
			Settings.connectedToInternet = true;
			Assert.True (ads.ShouldShowAds (AdService.TRANSITION_LOCATION));
			Assert.False (ads.ShouldShowAds (AdService.TRANSITION_LOCATION));  // within timeBetweenAds
			Assert.Empty (Host.Errors);
		} finally {
			Host.LevelLoaded -= loads.Add;
		}
	}
}
