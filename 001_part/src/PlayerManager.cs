using UnityEngine;

// the four players (ids 1..4): lock state, price and the last one chosen, kept in PlayerPrefs
public class PlayerManager {
	int players = 4;

	//-----------------
	// Singleton
	// create instance of this class here
	static PlayerManager instance = null;
	public static PlayerManager GetInstance() {
		if (instance==null) {
			instance = new PlayerManager();
		}
		return instance;
	}

	//-----------------
	// LAST ACTIVE PLAYER

	public int GetLastActivePlayer () {
		if (PlayerPrefs.HasKey ("lastActivePlayer")) {
			return PlayerPrefs.GetInt ("lastActivePlayer");
		}
		return 1;
	}

	// stores the player now active (Registry.active_player_id counts from 0)
	public void SetLastActivePlayer () {
		PlayerPrefs.SetInt ("lastActivePlayer", Registry.active_player_id + 1);
	}

	//-----------------
	// LOCKS

	// 1: unlocked, 0: locked; player 1 is always unlocked
	public int GetLockStatus ( int id ) {
		if (id == 1) {
			return 1;
		}
		if (PlayerPrefs.HasKey ("player_"+id)) {
			return PlayerPrefs.GetInt ("player_"+id);
		}
		return 0;
	}

	public void Unlock ( int id , int status ) {
		PlayerPrefs.SetInt ("player_"+id, status);
	}

	// strawberries to buy the player
	public int GetPrice ( int id ) {
		if (id < 1 || id > Settings.playerUnlockCount.Length) {
			return 0;
		}
		return Settings.playerUnlockCount[id-1];
	}

	//-----------------
	// GENERAL

	public void Reset () {
		for (int i=2; i<=players; i++) {
			PlayerPrefs.SetInt ("player_"+i, 0);
		}
		PlayerPrefs.SetInt ("lastActivePlayer", 1);
	}
}
