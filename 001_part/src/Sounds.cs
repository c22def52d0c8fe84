/*
 * Holds assignable audio clips and offers one method per clip that plays it once at a world
 * position through AudioSource.PlayClipAtPoint. Each method does nothing when its clip is
 * unassigned. Positions come from Registry.player, the main camera or a passed GameObject, at
 * volume 0.5 or 1.0.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
    public AudioClip gemCollected;
    public AudioClip collectiblesCollected; 
    public AudioClip buttonPressed;
    public AudioClip monkeyDizzy;
    public AudioClip dailyFireworks;
    public AudioClip addedStrawberries;
    public AudioClip throwOrange;
    public AudioClip chingChing;

	private void Awake () {
 	
	}

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// Plays at the player's position at half volume, so Registry.player must be set whenever the
    /// clip is assigned.
    /// </summary>
    public void PlayGemCollectedAudio() {
        if (gemCollected) {
            AudioSource.PlayClipAtPoint(gemCollected, Registry.player.transform.position, 0.5f);
        }
    }

    public void PlayCollectiblesCollectedAudio()
    {
        if (collectiblesCollected)
        {
            AudioSource.PlayClipAtPoint(collectiblesCollected, Registry.player.transform.position, 0.5f);
        }
    }

    public void PlayButtonPressedAudio()
    {
        if (buttonPressed)
        {
            // Uses the main camera's position instead of the player's, at full volume.
            AudioSource.PlayClipAtPoint(buttonPressed, Camera.main.transform.position, 1.0f);
        }
    }

    /// <summary>
    /// The position is read once at call time, so the sound stays where the monkey was when called.
    /// </summary>
    public void PlayMonkeyDizzyAudio(GameObject monkey) {
        if (monkeyDizzy) {
            AudioSource.PlayClipAtPoint(monkeyDizzy, monkey.transform.position, 1.0f);
        }
    }

    public void PlayDailyFireworksAudio(GameObject target) {
        if (dailyFireworks) {
            AudioSource.PlayClipAtPoint(dailyFireworks, target.transform.position, 0.5f);
        }
    }

    public void PlayAddedStrawberriesAudio(GameObject target)
    {
        if (addedStrawberries) {
            AudioSource.PlayClipAtPoint(addedStrawberries, target.transform.position, 0.5f);
        }
    }

    public void PlayThrowOrangeAudio()
    {
        if (throwOrange) {
            AudioSource.PlayClipAtPoint(throwOrange, Registry.player.transform.position, 0.5f);
        }
    }

    /// <summary>
    /// The caller supplies the target; it must be non-null when the clip is assigned.
    /// </summary>
    public void PlayChingChingAudio(GameObject target) {
        if (chingChing) {
            AudioSource.PlayClipAtPoint(chingChing, target.transform.position, 0.5f);
        }

    }





}
