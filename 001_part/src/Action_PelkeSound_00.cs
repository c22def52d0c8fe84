/*
 * Execute stops the background effect, the music and the breathing, restarts the run sound at the
 * volume recorded in Start, and plays the roar 3 s later.
 */
using UnityEngine;

public class Action_PelkeSound_00 : BaseAction 
{
	public GameObject	soundBgFx;
	public GameObject	soundBgMusic;
	public GameObject	soundRun;
	public GameObject	soundBreath;
	public GameObject	soundRoar;
	private float       initRunVolume = 0.0f;
	
	void Start()
	{
		if((soundRun) && (soundRun.audio))
		{
			initRunVolume = soundRun.audio.volume;
		}
	}
	
	void PlayRoar()
	{
		if((soundRoar) && (soundRoar.audio))
		{
			soundRoar.audio.Play();
		}
	}
	
	public override void Execute()
	{
		if((soundBgFx) && (soundBgFx.audio))
		{
			soundBgFx.audio.Stop();
		}
				
		if((soundBgMusic) && (soundBgMusic.audio))
		{
			soundBgMusic.audio.Stop();
		}
		
		if((soundRun) && (soundRun.audio))
		{
			// Restoring the Start volume first means the run sound plays at its recorded level
			// even if it had been faded to zero before.
			soundRun.audio.volume = initRunVolume;
			soundRun.audio.Play();
		}
		
		if((soundBreath) && (soundBreath.audio))
		{
			soundBreath.audio.Stop();
		}
		
		Invoke("PlayRoar", 3.0f);
	}
}
