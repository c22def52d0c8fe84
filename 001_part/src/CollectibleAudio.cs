/*
 * Pitch for the pick-up sound of collectibles: each pick-up within PITCH_RESET_TIME of the last one
 * sounds a step higher (up to MAX_PITCH), and after a pause it starts at 1 again.
 */
using UnityEngine;

public class CollectibleAudio
{
	private const float PITCH_STEP = 0.05f;
	private const float MAX_PITCH = 1.5f;
	private const float PITCH_RESET_TIME = 1f;

	private static CollectibleAudio instance;

	private float pitch = 1f;
	private float lastTime = -PITCH_RESET_TIME;


	public static CollectibleAudio GI()
	{
		if (instance == null)
			instance = new CollectibleAudio();

		return instance;
	}


	public float GetPitch()
	{
		float sinceLast = Time.time - lastTime;

		// A time before the last pick-up means the clock was restarted.
		if (sinceLast >= 0f && sinceLast < PITCH_RESET_TIME)
			pitch = Mathf.Min(pitch + PITCH_STEP, MAX_PITCH);
		else
			pitch = 1f;

		lastTime = Time.time;
		return pitch;
	}
}
