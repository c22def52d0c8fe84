using UnityEngine;

// Settings of the mini-game scene (on the object UIControls.BGSettings points to), handed on
// to its platforms, and the end of a game: BabyGameSettings.doFinish becomes gameFinished after finishDelay.
public class BabyGameInit : MonoBehaviour {

	// per platform, index 0..3: movement type 1..5, speed (below 0 the other way), size 1..2 (its scale;
	// its targets are its children); platforms past BabyGameSettings.platformsCount are out of play
	public int[] platformTypes = new int[] {1, 1, 1, 1};
	public int[] platformSpeed = new int[] {1, 1, 1, 1};
	public int[] platformTarget = new int[] {1, 1, 1, 1};
	public PlatformMotion[] platforms = new PlatformMotion[0];

	// wait after the last orange before the game ends (the last orange may zero it)
	public float finishDelay = 1f;

	private float finishTimer = 0f;

	void Awake () {
		BabyGameSettings.projectilesCount = 0;
		BabyGameSettings.doFinish = false;
		BabyGameSettings.finishDelay = finishDelay;
	}

	void Update () {
		for (int i = 0; i < platforms.Length; i++) {
			platforms[i].movementType = platformTypes[i];
			platforms[i].speed = platformSpeed[i];
			platforms[i].transform.localScale = Vector3.one * platformTarget[i];
			platforms[i].gameObject.SetActive(i < BabyGameSettings.platformsCount);
		}

		if (!BabyGameSettings.doFinish) {
			return;
		}

		finishTimer += Time.deltaTime;
		if (finishTimer >= BabyGameSettings.finishDelay) {
			finishTimer = 0f;
			BabyGameSettings.doFinish = false;
			BabyGameSettings.finishDelay = finishDelay;
			BabyGameSettings.gameFinished = true;
		}
	}
}
