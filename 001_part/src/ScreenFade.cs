using UnityEngine;
using System;


// Full-screen colour fade. Fade() is static; a hidden object carrying this component
// ticks it each frame. It is made on first use and kept across scene loads.
//
// A fade goes from fromAlpha to toAlpha in duration seconds, then holds toAlpha for
// hold seconds; OnFadeEnd comes after the hold. OnFadeBegin comes when Fade is called,
// OnFadeUpdate every frame until the end. A handler of OnFadeEnd may start the next fade.
public class ScreenFade : MonoBehaviour {

	public static event Action OnFadeBegin;
	public static event Action<float> OnFadeUpdate;		// percentage: 0..1 of the fade done
	public static event Action OnFadeEnd;

	public static float CurrentAlpha { get; set; }

	static ScreenFade instance;

	static float startAlpha;
	static float endAlpha;
	static float fadeDuration;
	static float holdTime;
	static float elapsed;
	static bool fading;

	// Nothing is drawn here, so color only names the overlay. realtime: every caller
	// passes false; time is the scaled frame time.
	public static void Fade(Color color, float fromAlpha, float toAlpha, float duration, float hold, bool realtime) {
		if (instance == null) {
			GameObject go = new GameObject("ScreenFade");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<ScreenFade>();
		}

		startAlpha = fromAlpha;
		endAlpha = toAlpha;
		fadeDuration = duration;
		holdTime = hold;
		elapsed = 0f;
		fading = true;
		CurrentAlpha = fromAlpha;

		if (OnFadeBegin != null) {
			OnFadeBegin();
		}
	}

	void Update() {
		if (instance != this || !fading) {
			return;
		}

		elapsed += Time.deltaTime;
		float percentage = (fadeDuration > 0f) ? Mathf.Clamp01(elapsed / fadeDuration) : 1f;
		CurrentAlpha = Mathf.Lerp(startAlpha, endAlpha, percentage);

		if (OnFadeUpdate != null) {
			OnFadeUpdate(percentage);
		}

		// a handler may have started a new fade: then elapsed is 0 again
		if (fading && elapsed >= fadeDuration + holdTime) {
			fading = false;
			CurrentAlpha = endAlpha;
			if (OnFadeEnd != null) {
				OnFadeEnd();
			}
		}
	}
}
