using UnityEngine;

// stars, unlock state and last played level of the map levels, kept in PlayerPrefs
public class LevelManager {
	int levels = 30;

	//-----------------
	// Singleton
	// create instance of this class here
	static LevelManager instance = null;
	public static LevelManager GetInstance() {
		if (instance==null) {
			instance = new LevelManager();
		}
		return instance;
	}

	//-----------------
	// STARS

	// -1: not reached yet, 0: reached but not finished, 1..3: stars earned
	public int GetStars ( int level ) {
		if (PlayerPrefs.HasKey ("stars_"+level)) {
			return PlayerPrefs.GetInt ("stars_"+level);
		}
		return (level == 1) ? 0 : -1;
	}

	// keeps the best result; finishing a level opens the next one
	public void SetStars ( int level , int stars ) {
		if (stars > GetStars (level)) {
			PlayerPrefs.SetInt ("stars_"+level, stars);
		}
		if (level < levels && GetStars (level+1) < 0) {
			PlayerPrefs.SetInt ("stars_"+(level+1), 0);
		}
	}

	//-----------------
	// LOCKS

	// 1: unlocked (bought, or paid with strawberries or a video), 0: locked
	public int GetLockStatus ( int level ) {
		if (PlayerPrefs.HasKey ("unlock_"+level)) {
			return PlayerPrefs.GetInt ("unlock_"+level);
		}
		return 0;
	}

	public void Unlock ( int level , int status ) {
		PlayerPrefs.SetInt ("unlock_"+level, status);
	}

	// first locked level from the first one that has to be unlocked; 0 if none
	public int GetFirstLockedLevel () {
		int showAdFromLevel = int.Parse(Settings.getGameData("showAdFromLevel", "3"));
		for (int i=Mathf.Max(showAdFromLevel, 1); i<=levels; i++) {
			if (GetLockStatus (i) == 0) {
				return i;
			}
		}
		return 0;
	}

	public int GetCoinsCountToUnlockLevel ( int level ) {
		return int.Parse(Settings.getGameData("strawberriesToUnlockLevel_" + level, "20"));
	}

	//-----------------
	// LAST PLAYED LEVEL

	public int GetLastPlayedLevel () {
		if (PlayerPrefs.HasKey ("lastPlayedLevel")) {
			return PlayerPrefs.GetInt ("lastPlayedLevel");
		}
		return 1;
	}

	public void SetLastPlayedLevel () {
		PlayerPrefs.SetInt ("lastPlayedLevel", Registry.currentLevel);
	}

	//-----------------
	// GENERAL

	// stars back to the start: only level 1 reached
	public void Reset () {
		for (int i=1; i<=levels; i++) {
			PlayerPrefs.SetInt ("stars_"+i, (i == 1) ? 0 : -1);
		}
		PlayerPrefs.SetInt ("lastPlayedLevel", 1);
	}

	// every level reached and unlocked
	public void UnlockAll () {
		for (int i=1; i<=levels; i++) {
			if (GetStars (i) < 0) {
				PlayerPrefs.SetInt ("stars_"+i, 0);
			}
			Unlock (i, 1);
		}
	}
}
