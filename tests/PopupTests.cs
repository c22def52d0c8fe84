// The daily bonus, choosing a character, the cover page and character scene, the no-internet
// dialog, the pause menu and the reset popup, driven through their VC buttons as the scenes hold them.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds the popup objects a scene would hold, clicks their VC buttons and reads the
/// anchors, labels and managers they change.
/// </summary>
public class PopupTests : HostTest
{
	/// <summary>
	/// With makes a named GameObject carrying one component; the popups get no references to most
	/// of these objects, so the names matter.
	/// </summary>
	static T With<T> (string name) where T : Component
	{
		return new GameObject (name).AddComponent<T> ();
	}

	static int Coins ()
	{
		// Coins reads the strawberry total from the CoinManager singleton.
		return CoinManager.GetInstance ().GetTotalCoins ();
	}

	/// The ad SDK object once ready, and the store popup (UnlockUI with StoreButtonsUI) as the cover and map scenes hold it.
	static UIAnchor Store ()
	{
		// PSDKSetup gets three steps to become ready before the store popup is built.
		With<PSDKSetup> ("PSDKSetup");
		Host.Step (3);
		UIAnchor panel = With<UIAnchor> ("Unlock (C)");
		// UnlockUI and StoreButtonsUI are added while the object is inactive, so both start
		// together when it is activated.
		GameObject store = Inactive ("UnlockUI");
		store.AddComponent<StoreButtonsUI> ();
		store.AddComponent<UnlockUI> ();
		store.SetActive (true);
		return panel;
	}

	[Fact]
	public void DailyBonusAddsTheDaysStrawberriesOnceADayElseShowsTheStartInterstitial ()
	{
		With<PSDKSetup> ("PSDKSetup");
		UIAnchor panel = With<UIAnchor> ("Daily (C)");
		GameObject daily = new GameObject ("DailyUI");
		daily.AddComponent<DailyUI> ();
		// After 3 s the "Daily (C)" anchor has an offset of zero, which means the bonus popup is
		// showing.
		Host.Run (3f);
		Assert.Equal (Vector2.zero, panel.relativeOffset);

		// Two clicks on CollectB add DAY_1_COINS only once, and the popup moves off to an offset
		// of (0, 2).
		Click ("CollectB");
		Click ("CollectB");
		Assert.Equal (Settings.DAY_1_COINS, Coins ());
		Assert.Equal (new Vector2 (0, 2), panel.relativeOffset);

		Object.Destroy (daily);
		Host.Run (2f);
		// Shown is cleared, so only the ads of this second start are counted.
		PSDKAdMob.Shown.Clear ();
		daily = new GameObject ("DailyUI");                   // the cover page again, the same day
		daily.AddComponent<DailyUI> ();
		Host.Run (3f);
		// On the same day the popup stays hidden, the sessionStart interstitial is shown instead,
		// and no strawberries are added.
		Assert.Equal (new Vector2 (0, 2), panel.relativeOffset);
		Assert.Equal (new [] { "sessionStart" }, PSDKAdMob.Shown);
		Assert.Equal (Settings.DAY_1_COINS, Coins ());

		Object.Destroy (daily);                                // a start whose scene lacks the ad SDK's setup object
		Object.Destroy (GameObject.Find ("PSDKSetup"));
		// The AdService statics are cleared as well as the setup object, so the next DailyUI start
		// finds no ad service at all; it shows nothing and raises no errors.
		AdService.instance = null;
		AdService.adMob = null;
		Host.Step ();
		new GameObject ("DailyUI").AddComponent<DailyUI> ();
		Host.Run (3f);
		Assert.Equal (new [] { "sessionStart" }, PSDKAdMob.Shown);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ChooseBuysALockedCharacterWithEnoughStrawberriesSelectsAndRemembersIt ()
	{
		// ChooseUI is built inactive, so its unlock panel, black background and four player
		// colliders are set before it starts.
		GameObject chooseObj = Inactive ("ChooseUI");
		ChooseUI choose = chooseObj.AddComponent<ChooseUI> ();
		choose.unlockPanel = new GameObject ("Choose (C)");
		choose.unlockPanel.AddComponent<UIAnchor> ();
		choose.blackBg = new GameObject ("black-bg");
		choose.blackBg.AddComponent<UIPanel> ();
		for (int i = 0; i < 4; i++)
			choose.players [i] = With<BoxCollider> ("player" + (i + 1)).gameObject;
		UIAnchor dialog = With<UIAnchor> ("Dialog (C)");
		foreach (string button in new [] { "CancelB", "BuyB", "OkB" })
			With<BoxCollider> (button).transform.parent = dialog.transform;
		UILabel label = With<UILabel> ("dialog-lbl");
		GameObject dialogObj = Inactive ("DialogUI");
		dialogObj.AddComponent<DialogUI> ().blackBg = With<UIPanel> ("dialog-black-bg").gameObject;
		dialogObj.SetActive (true);
		chooseObj.SetActive (true);
		// The player starts with 60 strawberries.
		CoinManager.GetInstance ().AddCoins (60);
		Host.Step ();

		// Character 3 costs 100: it stays locked, the 60 stay, and the dialog opens with "Not
		// enough strawberries"; DialogOkB then closes it without changing the active player.
		Click ("Player3B");                 // 100 strawberries: too few
		Assert.Equal (0, PlayerManager.GetInstance ().GetLockStatus (3));
		Assert.Equal (60, Coins ());
		Assert.Equal (Vector2.zero, dialog.relativeOffset);
		Assert.Equal ("Not enough strawberries", label.text);
		Click ("DialogOkB");
		Assert.Equal (0, Registry.active_player_id);
		Assert.DoesNotContain ("chooseDialog", Settings.activePopups);   // closed: Back has no dialog left to close

		// Character 2 costs 50: 60 - 50 leaves 10, it is unlocked and selected, and the same
		// character reads as 1 in active_player_id and as 2 in GetLastActivePlayer.
		Click ("Player2B");                 // 50 strawberries
		Assert.Equal (1, PlayerManager.GetInstance ().GetLockStatus (2));
		Assert.Equal (10, Coins ());
		Assert.Equal (1, Registry.active_player_id);
		Assert.Equal (2, PlayerManager.GetInstance ().GetLastActivePlayer ());
		Assert.Empty (Host.Errors);
	}

	/// The cover page with its character scene object "Scene Control (player)".
	static PlayerScene CoverPage ()
	{
		PlayerScene scene = With<PlayerScene> ("Scene Control (player)");
		for (int i = 0; i < 4; i++)
			scene.players [i] = With<FS_ShadowSimple> ("character" + i).gameObject;
		With<MainUI> ("MainUI");
		With<SelectUI> ("SelectUI");
		return scene;
	}

	[Fact]
	public void CoverPagePlayAndBackLoadTheMapStoreAndParentsButtonsOpenTheirWindows ()
	{
		UIAnchor storePanel = Store ();
		GameObject uiRoot = new GameObject ("UI Root");
		dfPanel parents = With<dfPanel> ("Panel");
		parents.transform.parent = uiRoot.transform;
		// With active_player_id 2, character2's shadow is on and character0's is off.
		Registry.active_player_id = 2;
		PlayerScene scene = CoverPage ();
		Host.Step ();
		Assert.True (scene.players [2].GetComponent<FS_ShadowSimple> ().enabled);
		Assert.False (scene.players [0].GetComponent<FS_ShadowSimple> ().enabled);
		Assert.False (parents.IsVisible);

		// CartB on the cover opens the store with the referer "cover"; UnlockCloseB moves it off
		// to (0, 2).
		Click ("CartB");
		Host.Run (1.5f);
		Assert.Equal ("cover", Settings.unlockPopupReferer);
		Assert.Equal (Vector2.zero, storePanel.relativeOffset);
		Click ("UnlockCloseB");
		Assert.Equal (new Vector2 (0, 2), storePanel.relativeOffset);

		// ParentsB shows the dfPanel under "UI Root".
		Click ("ParentsB");
		Assert.True (parents.IsVisible);
		Settings.forParentsActive = false;   // the parents window's own close (Daikon Forge side)

		Click ("PlayB");
		Assert.Equal ("menu02", Application.loadedLevelName);

		// After main_scr is reloaded and the cover is rebuilt, BackB also loads menu02.
		Application.LoadLevel ("main_scr");
		Host.Step ();
		CoverPage ();
		Host.Step ();
		Click ("BackB");
		Assert.Equal ("menu02", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void NoInternetDialogOpensForAPurchaseClosesOnItsButtonAndRestoredConnectionAsksPrices ()
	{
		// The network is marked unreachable before CheckInternet starts, and after one step the
		// dialog sits away from y 0.
		Application.internetReachability = NetworkReachability.NotReachable;
		With<CheckInternet> ("CheckInternet");
		Store ();
		GameObject dialog = new GameObject ("No connection dialog (C)");
		With<InternetDialogUI> ("InternetDialogUI");
		Host.Step ();
		Assert.NotEqual (0f, dialog.transform.localPosition.y);

		// Restore while offline brings the dialog to y 0 and sends no store request;
		// InternetDialogOkB moves it away again.
		Click ("RestorePurchaseBtn");
		Assert.Equal (0f, dialog.transform.localPosition.y);
		Assert.Empty (StoreService.Requests);
		Click ("InternetDialogOkB");
		Assert.NotEqual (0f, dialog.transform.localPosition.y);

		// Once reachability returns, a single step sends getPrices to the store.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Step ();
		Assert.Equal (new [] { "getPrices" }, StoreService.Requests);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PauseStopsTimeSavesTheMusicToggleAndResumeRestoresTime ()
	{
		Application.LoadLevel ("level01");
		Host.Step ();
		GameObject player = Inactive ("Player");
		player.AddComponent<BotCtrl> ();
		// Registry.player is set by hand, as the Registry would set it up in a level.
		Registry.player = player;            // the level's active player, as Registry sets it up
		GameObject pause = Inactive ("PauseUI");
		PauseUI ui = pause.AddComponent<PauseUI> ();
		ui.pausePanel = With<UIAnchor> ("Pause (C)").gameObject;
		ui.musicDisabled = new GameObject ("music-disabled");
		pause.SetActive (true);
		GameObject hud = Inactive ("UIControls");
		hud.AddComponent<UIControls> ().timeLabel = With<UILabel> ("time-lbl").gameObject;
		hud.SetActive (true);
		Host.Step ();

		// After 1.5 s of pause the time scale is 0 and the pause panel is showing.
		Click ("Pause");
		Host.Run (1.5f);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (Vector2.zero, ui.pausePanel.GetComponent<UIAnchor> ().relativeOffset);
		// AudioB turns music off, stores 0 under "audio" and shows the music-disabled marker.
		Click ("AudioB");
		Assert.False (Settings.musicEnabled);
		Assert.Equal (0, PlayerPrefs.GetInt ("audio"));
		Assert.True (ui.musicDisabled.activeSelf);
		Click ("Continue");
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ResetPopupButtonsResetWhatTheyName ()
	{
		// Every kind of progress is given a value first, so each reset button can be seen clearing
		// only its own kind.
		With<ResetUI> ("ResetUI");
		CoinManager.GetInstance ().AddCoins (40);
		LevelManager.GetInstance ().SetStars (1, 3);
		GateManager.GetInstance ().SetGate (1, 1);
		PlayerManager.GetInstance ().Unlock (2, 1);
		PlayerPrefs.SetInt ("adsRemoved", 1);
		Host.Step ();

		Click ("ResetCoinsB");
		Assert.Equal (0, Coins ());
		// ResetStarsB leaves level 1 with 0 stars and level 2 with -1.
		Click ("ResetStarsB");
		Assert.Equal (0, LevelManager.GetInstance ().GetStars (1));
		Assert.Equal (-1, LevelManager.GetInstance ().GetStars (2));
		Click ("ResetGatesB");
		Assert.Equal (0, GateManager.GetInstance ().GetGate (1));
		Click ("ResetPlayersB");
		Assert.Equal (0, PlayerManager.GetInstance ().GetLockStatus (2));
		// UnlockAllB unlocks levels as far as level 9.
		Click ("UnlockAllB");
		Assert.Equal (1, LevelManager.GetInstance ().GetLockStatus (9));
		// Character 2 is unlocked again, which shows ResetIAPB locking it as well as clearing
		// adsRemoved.
		PlayerManager.GetInstance ().Unlock (2, 1);
		Click ("ResetIAPB");
		Assert.Equal (0, PlayerPrefs.GetInt ("adsRemoved"));
		Assert.Equal (0, PlayerManager.GetInstance ().GetLockStatus (2));
		Assert.Empty (Host.Errors);
	}
}
