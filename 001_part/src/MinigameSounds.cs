/*
 * Plays laughs and random voiceovers at the player's position. Both share two cooldowns that
 * Update counts down, and each sound is refused while either cooldown is still running.
 */
using UnityEngine;

public class MinigameSounds : MonoBehaviour
{
	public AudioClip	laughSound;
	private float		waitForNextLaugh 		= 0f;
	private float		waitForNextVoiceover 	= 0f;
	
	public float		delayBetweenLaugh 		= 2f;
	
	public AudioClip[]	voiceovers = new AudioClip[3];
	public float		delayBetweenVoiceovers 	= 1.5f;
	
	
	// Start
	void Start ()
	{
	}
	
	
	
	
	// Update
	void Update ()
	{
		if(waitForNextLaugh > 0.0f)
		{
			waitForNextLaugh -= Time.deltaTime;
		}
		
		if(waitForNextVoiceover > 0.0f)
		{
			waitForNextVoiceover -= Time.deltaTime;
		}
	}
	
	
	
	public void PlayLaughSound()
	{
		if(waitForNextLaugh > 0.0f || waitForNextVoiceover > 0.0f)
		{
			return;
		}
		
		if(laughSound)
		{
			// Example: a laugh at 0 s sets a 2 s cooldown. A voiceover requested at 1 s tries at
			// 1.25 s and is dropped, because 0.75 s of the laugh cooldown remains.
			AudioSource.PlayClipAtPoint(laughSound, Registry.player.transform.position, 0.75f);
			
			waitForNextLaugh = delayBetweenLaugh;
		}
	}
	
	
	
	public void PlayVoiceover()
	{
		Invoke("PlayVoiceoverFn", 0.25f);

		return;
	}
	
	
	
	
	public void PlayVoiceoverFn()
	{
		if(waitForNextVoiceover > 0.0f || waitForNextLaugh > 0.0f)
		{
			return;
		}
		
		// Integer Random.Range excludes the upper bound, so with three clips the index is 0, 1 or
		// 2. An empty slot plays nothing and sets no cooldown.
		int rnd = Random.Range(0, voiceovers.Length);
		
		if(voiceovers[rnd])
		{
			AudioSource.PlayClipAtPoint(voiceovers[rnd], Registry.player.transform.position, 0.75f);
			
			waitForNextVoiceover = delayBetweenVoiceovers;
		}
	}
}
