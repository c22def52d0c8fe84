using System.Collections.Generic;

// Analytics of the level unlock popup. Every event is logged under a name that tells
// what the popup offered: strawberries enough or not, rewarded video or not.
public class UnlockFlurryEvents {
	string eventName;

	public UnlockFlurryEvents(bool hasStrawberries, bool isRewardedVideoAvailable) {
		eventName = "Unlock_PopUp"
			+ (hasStrawberries ? "_Strawberries" : "_No_Strawberries")
			+ (isRewardedVideoAvailable ? "_Video" : "_No_Video");
	}

	public void PopupOpened ( string level ) {
		Log ("Opened", level);
	}

	public void PopupClosed ( string level ) {
		Log ("Closed", level);
	}

	public void UnlockWithRV ( string level ) {
		Log ("Unlock_with_Video", level);
	}

	public void UnlockWithRVDisabled ( string level ) {
		Log ("Unlock_with_Video_Disabled", level);
	}

	public void UnlockWithPurchase ( string level ) {
		Log ("Unlock_with_Purchase", level);
	}

	public void UnlockWithStrawberries ( string level ) {
		Log ("Unlock_with_Strawberries", level);
	}

	private void Log ( string action, string level ) {
		FlurryStats.GetInstance().LogPrefixedEventWithParams(eventName, new Dictionary<string, string>() {{action, level}}, false);
	}

	public override string ToString () {
		return eventName;
	}
}
