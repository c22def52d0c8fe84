/*
 * Ends a level when the player, or a boss if allowed, enters the trigger, or when another object
 * sends it the Execute command. Update adds frame time to Registry.levelTime until
 * Registry.levelFinished is set. ShowFinishScreen sets that flag, so any later call returns early.
 * Finishing turns the camera toward an optional look target, disables player controls and the UI,
 * stops or fades sounds, forwards Execute to actionObj and schedules timed steps with Invoke.
 * OnLevelFinish fires after finishDelay with the level time.
 */
using UnityEngine;
using System;

using Holoville.HOTween;

public class FinishTrigger : CallaNixObject {

	/// <summary>
	/// Raised by DoFinishActions with Registry.levelTime, finishDelay seconds after the finish.
	/// </summary>
	public static event Action<float> OnLevelFinish;
	
	/// <summary>
	/// Raised by ShowStars with the number of stars earned, from 1 to 3.
	/// </summary>
	public static event Action<int> OnStarsCollected;
	
	public string loadScene = "menu";
	
	public GameObject lookTarget;
	
	public float finishDelay = 0;
	
	/// <summary>
	/// When true, only an entrant whose Inventory holds keyPart finishes the level.
	/// </summary>
	public bool checkForKey = false;
	public GameObject keyPart;
	
	public GameObject bossNoise;
	
	public bool checkBoss = true;
	
	private GameObject finishScreen; // does not exist anymore ?!
	private GameObject curtain;
	private GameObject levelEnd;
	private GameObject stars;
	
	private Material starOn_Material;
	private Material starOff_Material;
	
	private GameObject controls;
	
	public GameObject actionObj;
	
	
	void Awake()
	{
		// Lists "Execute" as this object's only command name.
		commandsArray = new string[]{"Execute"};
	}
		
	void Start () {
		controls = GameObject.FindWithTag("Controls");
		// Resets the shared level timer when the scene starts.
		Registry.levelTime = 0;
	}
	
	void Update () {
		if(!Registry.levelFinished) Registry.levelTime += Time.deltaTime;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// && binds tighter than ||, so a Player always passes while a Boss passes only when
		// checkBoss is true.
		if(other.gameObject.tag == "Player" || other.gameObject.tag == "Boss" && checkBoss)
		{
			if(CheckCondition(other.gameObject)) ShowFinishScreen();
		}
	}
	
	private void ShowFinishScreen()
	{
		// Stops a second finish, e.g. another trigger entry or an Execute command after the first
		// one.
		if(Registry.levelFinished) return;
		// Scheduled before levelFinished is set, but the flag is set later in this same call, so
		// Update adds no more time and the reported value is the time at finish.
		Invoke("DoFinishActions", finishDelay);
		if(lookTarget)
		{
			CameraController cameraObj = Camera.main.GetComponent<CameraController>();
			if(cameraObj)
			{
				cameraObj.LockCameraPosition();
				cameraObj.lookTarget = lookTarget.transform;
				cameraObj.t = 0;
			}
			
		
			// A Dog look target plays its own routine; otherwise an Animator on it gets its "away"
			// bool set.
			Dog dogData = lookTarget.GetComponent<Dog>();
			if(dogData)
			{
				dogData.Play();
			}
			else
			{
				Animator A = lookTarget.GetComponent<Animator>();
				if(A)
				{
					A.SetBool("away", true);
				}
			}
		}
		
		Registry.levelFinished = true;
		
		// play finish sequence
		
		if(Registry.player)
		{
			Registry.player.GetComponent<BotCtrl>().DisableControls();
		}
		
		if(controls)
		{
			UIControls UIcontrols = controls.GetComponent<UIControls>();
			UIcontrols.hide = true;
		}
		
		if(bossNoise && bossNoise.audio)
		{
			bossNoise.audio.Stop();
		}
		
		if(Registry.scene.audio)
		{
			// Tweens the scene music volume down to 0 over 3 seconds instead of cutting it off.
			FadeOutSound(Registry.scene.audio, 3f);
		}
		
		if(actionObj && actionObj.GetComponent<CallaNixObject>())
		{
			actionObj.GetComponent<CallaNixObject>().ExecuteCommand("Execute");
		}
		
		if(audio)
		{
			audio.Play();
		}
		
		
		// Timed sequence after the finish: curtain at 1 s, level end at 2 s, key part at 6 s.
		Invoke("ShowCurtain", 1f);
		Invoke("ShowEnd", 2);
		
		Invoke("ShowKeyPart", 6);
		
	}
	
	private void DoFinishActions()
	{
		if(OnLevelFinish != null)
		{
			OnLevelFinish(Registry.levelTime);
		}
	}
	
	private void ShowCurtain()
	{
		if(curtain)
		{
			curtain.GetComponent<CallaNixObject>().ExecuteCommand("Enable");
		}
		
	}
	
	private void ShowEnd()
	{
		if(levelEnd)
		{
			levelEnd.GetComponent<CallaNixObject>().ExecuteCommand("Enable");
		}
	}
	
	private void ShowKeyPart()
	{
		if (finishScreen)
		{
			FinishScreen scr = finishScreen.GetComponent<FinishScreen>();
			scr.MoveActiveParts();
		}
	}
	
	private void ShowStars()
	{
		if(stars)
		{
			int starsNum = 0; // default 
			
			stars.GetComponent<CallaNixObject>().ExecuteCommand("Enable");
			
			foreach( Transform obj in stars.transform)
			{
				switch(obj.name)
				{
				case "Object001":
					// Multiplying by 1.0f forces float division; e.g. score 80 of totalScore 100
					// gives 0.8, which earns this star when the threshold is 0.7.
					if(Registry.score * 1.0f / Registry.totalScore >= Registry.achievementScorePercentage)
					{
						if(starOn_Material) obj.gameObject.renderer.material = starOn_Material;
						starsNum++;
					}
					else
					{
						if(starOff_Material) obj.gameObject.renderer.material = starOff_Material;
					}
					break;
				case "Object002":
					if(Registry.timeBonus)
					{
						if(starOn_Material) obj.gameObject.renderer.material = starOn_Material;
						starsNum++;
					}
					else
					{
						if(starOff_Material) obj.gameObject.renderer.material = starOff_Material;
					}
					break;
				}
				
			}
			
			// One star is always granted, so starsNum runs from 1 to 3; with only the score star
			// it ends at 2.
			starsNum++;
			
			// Only raises the stored best for this scene, never lowers it.
			if (Registry.levelStars[Registry.sceneIndex] < starsNum)
				Registry.levelStars[Registry.sceneIndex] = starsNum;
				
			if(OnStarsCollected != null)
			{
				OnStarsCollected(starsNum);
			}
		}
	}

	private void LoadScene()
	{
		if (loadScene == "menu")
		{
			if (RegistryHasScene())
			{
				if (Registry.sceneIndex == Registry.HROTORG_INDEX)
				{
					HrotorgScene s = Registry.scene.GetComponent<HrotorgScene>();
					s.ShowIntro();
				} else
				{
					BaseScene bs = Registry.scene.GetComponent<BaseScene>();
					bs.LoadMenu();
				}
			}
			else
			{
				Application.LoadLevel(loadScene);
			}
		}
		else
		{
			Application.LoadLevel(loadScene);
		}
		
		// The index advances except on the HROTORG scene; the level at the new index is then
		// unlocked, FABRIKAS only when Registry.nupirkta equals "taip".
		if (Registry.sceneIndex != Registry.HROTORG_INDEX)
		{
			Registry.sceneIndex++;
		}
		
		if (Registry.sceneIndex == Registry.FABRIKAS_INDEX)
		{
			if (Registry.nupirkta == "taip")
				Registry.levelLocked[Registry.sceneIndex] = 1; // hotfix
		}
		else
		{		// add level to unlocked ones
			Registry.levelLocked[Registry.sceneIndex] = 1;
		}
	}
	
	private bool CheckCondition(GameObject player)
	{
		if(checkForKey)
		{
			// Returns false both when keyPart is unset and when the inventory lacks it.
			if(keyPart && player.GetComponent<Inventory>().ItemExists(keyPart)) return true;
			else return false;
		}
		return true;
	}
	
	// command section
	
	public void Execute()
	{
		ShowFinishScreen();
	}
	
	/// <summary>
	/// True only when Registry.scene exists and carries a BaseScene component.
	/// </summary>
	private bool RegistryHasScene()
	{
		if(Registry.scene)
		{
			BaseScene bs = Registry.scene.GetComponent<BaseScene>();
			if(bs)
			{
				Debug.Log("<" + Registry.scene.name + ">");
				return true;
			}
			else return false;
		}
		else return false;
		
	}
	
	private void FadeOutSound(AudioSource snd, float duration)
	{
		TweenParms twP = new TweenParms();
		twP.Prop("volume",0);
		// HOTween animates the AudioSource volume property to 0 over the given duration.
		HOTween.To(snd, duration, twP);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(new Vector3(transform.position.x, transform.position.y, 
									transform.position.z), new Vector3(0.3f, 0.3f, 0.3f));
		
		// The wire box takes the collider's bounds size, centred on this transform.
		Gizmos.DrawWireCube( transform.position, collider.bounds.size );
		
		if(actionObj)
		{
			Gizmos.color = Color.white;
			
			float markerRadius = 0.15f;
			
			Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y, 
									transform.position.z), 
									new Vector3(actionObj.transform.position.x, actionObj.transform.position.y, 
									actionObj.transform.position.z));
			Gizmos.DrawSphere(actionObj.transform.position, markerRadius);
		}
	}
}
