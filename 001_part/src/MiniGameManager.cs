using UnityEngine;

// level of the throwing mini-game, kept in PlayerPrefs; it goes round 1..levels
public class MiniGameManager {
	int levels = 5;

	//-----------------
	// Singleton
	// create instance of this class here
	static MiniGameManager instance = null;
	public static MiniGameManager GetInstance() {
		if (instance==null) {
			instance = new MiniGameManager();
		}
		return instance;
	}

	public int GetLevel () {
		if (PlayerPrefs.HasKey ("miniGameLevel")) {
			return PlayerPrefs.GetInt ("miniGameLevel");
		}
		return 1;
	}

	// moves on to the next level, after the last one back to 1
	public int GetNextLevel () {
		int level = GetLevel ();
		level = (level < levels) ? level + 1 : 1;
		PlayerPrefs.SetInt ("miniGameLevel", level);
		return level;
	}

	public int GetLevelCount () {
		return levels;
	}
}
