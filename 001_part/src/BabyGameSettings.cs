// state of the orange throwing mini-game
public static class BabyGameSettings {

	public const int MAX_ORANGES_IN_AIR = 3;		// no new throw while more are flying

	// options (the mini-game settings panel changes them)
	public static int platformsCount = 4;			// 1..4
	public static int totalOranges = 10;			// oranges for one game
	public static int starsPercentage = 80;			// accuracy for three stars; half of it for two

	// one game
	public static int projectilesCount = 0;			// oranges in the air
	public static int usedOranges = 0;
	public static int score = 0;
	public static int goodTargetsHitCount = 0;
	public static int accuracyPercentage = 0;

	// end of the game: doFinish is set when the last orange is gone; after finishDelay
	// seconds BabyGameInit turns it into gameFinished
	public static bool doFinish = false;
	public static float finishDelay = 1f;
	public static bool gameFinished = false;
	public static bool finishScreenReady = false;
}
