/*
 * When Execute runs, starts the background effect and fades the run sound out. After 3 s it
 * restarts the music from silence and fades it up, and it also stops the roar at that point.
 * Breathing starts after 6 s. The volumes recorded in Start serve as the fade-in target and as the
 * rate of both fades.
 */
using UnityEngine;

public class Action_PelkeSound_01 : BaseAction 
{
	public  GameObject	soundBgFx;
	public  GameObject	soundBgMusic;
	public  GameObject	soundRun;
    private bool        enableBgFade 		= false;
    private bool        enableRunFade 		= false;
    private bool        soundRunIsPlaying 	= false;
    private float       initBgMusicVolume 	= 0.0f;
    private float       initRunVolume 		= 0.0f;
	public GameObject	soundBreath;
	public GameObject	soundRoar;
	
	void Start()
	{
		if((soundBgMusic) && (soundBgMusic.audio))
		{
			initBgMusicVolume = soundBgMusic.audio.volume;
		}
		
		if((soundRun) && (soundRun.audio))
		{
			initRunVolume = soundRun.audio.volume;
		}
	}
	
    void Update()
	{
		// At 0.3 of the Start volume per second, the music reaches full level in about 3.3 s. With
		// 1.0, it reaches full level about 6.3 s after Execute.
		if((enableBgFade) && (soundBgMusic.audio))
		{
			soundBgMusic.audio.volume += Time.deltaTime * 0.3f * initBgMusicVolume;
			
			if(soundBgMusic.audio.volume >= initBgMusicVolume)
			{
				soundBgMusic.audio.volume = initBgMusicVolume;
				enableBgFade = false;
			}
		}
		
		// The run sound falls at the same 0.3 rate and is stopped once its volume reaches zero.
		if((enableRunFade) && (soundRunIsPlaying) && (soundRun.audio))
		{
			soundRun.audio.volume -= Time.deltaTime * 0.3f * initRunVolume;
			
			if(soundRun.audio.volume <= 0.0f)
			{
				soundRun.audio.Stop();
				soundRunIsPlaying = false;
			}
		}
	}
	
	void EnableBgFade()
	{
		soundBgMusic.audio.volume = 0;
		soundBgMusic.audio.Play();
		enableBgFade = true;
	}
	
	void PlayBreath()
	{
		soundBreath.audio.Play();
	}
	
	void StopRoar()
	{
		if((soundRoar) && (soundRoar.audio))
		{
			soundRoar.audio.Stop();
		}
	}
	
	public override void Execute()
	{
		if((soundBgFx) && (soundBgFx.audio))
		{
			soundBgFx.audio.Play();
		}
		
		if((soundBgMusic) && (soundBgMusic.audio))
		{
			Invoke("EnableBgFade", 3.0f);
		}
		
		if((soundRun) && (soundRun.audio))
		{
			enableRunFade = true;
			soundRunIsPlaying = true;
		}
		
		if((soundBreath) && (soundBreath.audio))
		{
			Invoke("PlayBreath", 6.0f);
		}

		Invoke("StopRoar", 3.0f);
	}
}
