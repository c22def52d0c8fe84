/*
 * Copies the level stars, level locks and three options between Registry and PlayerPrefs, with one
 * key per value. LoadData keeps the Registry value for any key that is not stored yet, then
 * applies the audio and quality options. SaveData writes all of these values back. ResetData puts
 * back the first-run values and saves them.
 */
using UnityEngine;


// stores the Registry progress and options in PlayerPrefs
public static class SaveManager {

	public static void LoadData() {
		// Each key carries its array index, so levelStars_0 belongs to the first entry; a stored
		// index at or beyond the array length is never read.
		for (int i=0; i<Registry.levelStars.Length; i++) {
			if (PlayerPrefs.HasKey("levelStars_"+i)) {
				Registry.levelStars[i] = PlayerPrefs.GetInt("levelStars_"+i);
			}
		}
		for (int i=0; i<Registry.levelLocked.Length; i++) {
			if (PlayerPrefs.HasKey("levelLocked_"+i)) {
				Registry.levelLocked[i] = PlayerPrefs.GetInt("levelLocked_"+i);
			}
		}
		if (PlayerPrefs.HasKey("audioOn")) {
			Registry.audioOn = PlayerPrefs.GetInt("audioOn").ToBool();
		}
		if (PlayerPrefs.HasKey("showControls")) {
			Registry.showControls = PlayerPrefs.GetInt("showControls").ToBool();
		}
		if (PlayerPrefs.HasKey("currentQuality")) {
			Registry.currentQuality = PlayerPrefs.GetInt("currentQuality");
		}

		// apply the loaded options as the settings panel does
		AudioListener.pause = !Registry.audioOn;
		AudioListener.volume = Registry.audioOn ? 1 : 0;
		// The second argument also applies the expensive quality changes, such as anti-aliasing,
		// at once.
		QualitySettings.SetQualityLevel(Registry.currentQuality, true);
	}

	public static void SaveData() {
		for (int i=0; i<Registry.levelStars.Length; i++) {
			PlayerPrefs.SetInt("levelStars_"+i, Registry.levelStars[i]);
		}
		for (int i=0; i<Registry.levelLocked.Length; i++) {
			PlayerPrefs.SetInt("levelLocked_"+i, Registry.levelLocked[i]);
		}
		PlayerPrefs.SetInt("audioOn", Registry.audioOn.ToInt());
		PlayerPrefs.SetInt("showControls", Registry.showControls.ToInt());
		PlayerPrefs.SetInt("currentQuality", Registry.currentQuality);
	}

	// back to the first-run values, saved over the stored ones
	public static void ResetData() {
		for (int i=0; i<Registry.levelStars.Length; i++) {
			Registry.levelStars[i] = 0;
		}
		for (int i=0; i<Registry.levelLocked.Length; i++) {
			Registry.levelLocked[i] = 0;
		}
		Registry.audioOn = true;
		Registry.showControls = true;
		Registry.currentQuality = Registry.MEDIUM_QUALITY;
		// This value is reset in Registry only; SaveData writes no key for it.
		Registry.nupirkta = "ne";

		// Saving right away overwrites the stored star, lock and option keys, so a later LoadData
		// reads the reset values.
		SaveData();
	}
}
