using UnityEngine;
using System.Collections.Generic;


// shared game state and tuning values, read and written by the scenes and the UI
public static class Settings {

	//-----------------
	// CONSTANTS

	public const float BLACK_BG_ALPHA = 0.6f;			// alpha of the black background behind a popup

	// daily bonus, by day of the streak (the labels read +10, +25, +50, +100, +250, +500, +500)
	public const int DAY_1_COINS = 10;
	public const int DAY_2_COINS = 25;
	public const int DAY_3_COINS = 50;
	public const int DAY_4_COINS = 100;
	public const int DAY_5_COINS = 250;
	public const int DAY_6_COINS = 500;
	public const int DAY_7_COINS = 500;

	public const string FLURRY_KEY = "YOUR_FLURRY_API_KEY";

	public const float FOOTSTEPS_PITCH = 1.0f;
	public const float FOOTSTEPS_MAX_VOLUME = 0.5f;		// footsteps volume at full running speed

	public const int LEVEL_STAR_COINS = 5;				// strawberries for each star of a level
	public const int MINIGAME_STAR_COINS = 5;			// strawberries for each star of the mini-game
	public const int MINIGAME_HIT_COINS = 1;			// strawberries for a hit bee in the mini-game
	public const int MINIGAME_HIT_ENEMY_COINS = 3;		// strawberries for a hit monkey in the mini-game

	//-----------------
	// GAME MODE AND OFFERS

	public static int gameMode = 0;						// 0..4; 3 means all levels open, remove ads only
	public static bool showAdsBetweenLevels = true;

	public static string[] playerNames = new string[] {"Emma", "Kim", "Eva", "Mike"};
	public static int[] playerUnlockCount = new int[] {0, 50, 100, 150};	// strawberries to buy player 1..4

	public static int strawberriesCountForVideo = 10;	// strawberries given for a watched video
	public static string unlockAllButtonLabel = "Unlock All LEVELS\n+ remove ads";

	// rewarded videos left in this session
	public static int videoCountForLevelUnlock = 3;
	public static int videoCountForFreeStrawberries = 3;
	public static int videoCountForInGameBonus = 3;

	//-----------------
	// STATE

	public static List<string> activePopups = new List<string>();
	public static bool popupActive = false;
	public static bool dialogActive = false;
	public static bool dialogUILocked = false;
	public static bool forParentsActive = false;

	public static bool allowDragMap = true;
	public static bool waitForDragMap = false;
	public static bool mapStarted = false;				// strawberries are added only once the map has been opened
	public static bool avatarInUnlockedPosition = false;
	public static bool exitButtonPressed = false;
	public static bool continueLevelLoading = false;
	public static bool miniGameIsOn = false;
	public static bool appsLocationLoaded = false;
	public static bool pricesAreSet = false;

	public static int nextLevelNr = 0;
	public static int clickedLevel = 0;
	public static string unlockPopupReferer = string.Empty;	// "unlock", "map", "bar" or "cover"

	public static bool musicEnabled = true;				// stored under the "audio" key
	public static bool connectedToInternet = false;		// kept current by CheckInternet

	public static bool inGameVideoIsWatched = false;
	public static bool hideInGameVideoBanner = false;

	public static Vector2 balloonDeltaPos;
	public static float balloonScale = 0.5f;

	//-----------------
	// GAME DATA

	// remote game data by key; nothing loads it here, so a host may fill it
	public static Dictionary<string, string> gameData = new Dictionary<string, string>();

	public static string getGameData(string key, string def) {
		string value;
		if (gameData.TryGetValue(key, out value)) {
			return value;
		}
		return def;
	}
}
