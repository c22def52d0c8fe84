using UnityEngine;
using System;

// strawberry wallet and daily bonus streak, kept in PlayerPrefs
public class CoinManager {
	bool debug = false;

	//-----------------
	// Singleton
	// create instance of this class here
	static CoinManager instance = null;
	public static CoinManager GetInstance() {
		if (instance==null) {
			instance = new CoinManager();
		}
		return instance;
	}

	public void SetDebug ( bool debugOn ) {
		debug = debugOn;
	}

	//-----------------
	// COINS

	public int GetTotalCoins () {
		if (PlayerPrefs.HasKey ("totalCoins")) {
			return PlayerPrefs.GetInt ("totalCoins");
		}
		return 0;
	}

	public void AddCoins ( int coins ) {
		SetTotalCoins (GetTotalCoins () + coins);
	}

	public bool CanUseCoins ( int coins ) {
		return GetTotalCoins () >= coins;
	}

	// spends nothing and returns false when there are not enough coins
	public bool UseCoins ( int coins ) {
		if (!CanUseCoins (coins)) {
			return false;
		}
		SetTotalCoins (GetTotalCoins () - coins);
		return true;
	}

	public void ResetCoins () {
		SetTotalCoins (0);
	}

	private void SetTotalCoins ( int coins ) {
		PlayerPrefs.SetInt ("totalCoins", coins);
		if (debug) {
			Debug.Log ("CoinManager: totalCoins = " + coins);
		}
	}

	//-----------------
	// DAILY BONUS

	// Day of the daily bonus streak to give today: 1 on the first visit or after a missed
	// day, one more than yesterday's day otherwise (above 7 means 7+). 0 when today's
	// bonus was already given. Asking counts as giving.
	public int GetDay () {
		int today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
		int lastDate = PlayerPrefs.HasKey ("dailyBonusDate") ? PlayerPrefs.GetInt ("dailyBonusDate") : 0;
		int day = PlayerPrefs.HasKey ("dailyBonusDay") ? PlayerPrefs.GetInt ("dailyBonusDay") : 0;

		if (lastDate == today) {
			day = 0;
		} else {
			day = (lastDate == today - 1) ? day + 1 : 1;
			PlayerPrefs.SetInt ("dailyBonusDate", today);
			PlayerPrefs.SetInt ("dailyBonusDay", day);
		}

		if (debug) {
			Debug.Log ("CoinManager: daily bonus day = " + day);
		}
		return day;
	}
}
