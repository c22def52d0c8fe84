/*
 * Handles impacts for the minigame orange. On solid collisions it spawns 20 debris pieces and
 * plays break or pick sounds. On layer-10 trigger hits it advances the target on the parent
 * PlatformMotion and awards coins for "Bee" and "Monkey" tags. On layer-11 triggers it ends the
 * throw. Every destruction runs OnDestroy, which lowers the in-air count shared with Projectile2,
 * recomputes accuracy, and flags the finish once all oranges are used.
 */
using UnityEngine;

// Attch to a particle effects object or other projectile effect
// spawns new objects in on impact
public class ProjectileHandler2 : MonoBehaviour {

	public GameObject part;
    public float finishDelay = 1f;

	public static event System.Action OnStrawberryCollected;

    bool doFinish = false;

	// Use this for initialization
	void Start () {
        
	}
	
	// on impact we spawn a number of object
	void OnCollisionEnter(Collision collision) 
    {
		// The first contact gives both the debris position and an orientation whose up axis
		// follows the surface normal.
		ContactPoint contact = collision.contacts[0];
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 pos = contact.point;

        if (collision.gameObject.layer == 10 && collision.gameObject.GetComponent<RedBeeObject>()) {
            collision.gameObject.GetComponent<RedBeeObject>().ExecuteCommand("Dizzy", null);
        }

		// Collisions with the player leave the orange intact.
		if(collision.gameObject.tag != "Player") {
            if (collision.gameObject.tag != "Monkey" && collision.gameObject.tag != "Rat" && collision.gameObject.tag != "Bee") {
    			// Note that you can bump the x and y axis here to
    			//  accomidate the varying floor height in game
    			if (!float.IsNaN(pos.x)) { 
    				// The offsets build on one another, so the pieces spread outward in a random
    				// walk. Lifetimes grow from 2.0 seconds for i=0 to 2.95 seconds for i=19.
    				for (int i=0; i<20; i++) {
    					pos.x += Random.Range(-0.2f,0.2f);
    					pos.z += Random.Range(-0.2f,0.2f);
    					GameObject obj = Instantiate(part, pos, rot)  as GameObject;
    					obj.rigidbody.velocity = new Vector3(Random.Range(-5f,5f), Random.Range(-5f,20f), Random.Range(-5f,5f));
    					Destroy(obj, 2f+i*0.05f); // delete pickup objects after a given amount of time
    				}
    			}

                Registry.player.GetComponent<BotCtrl>().PlayBreakAudio();
                if (Registry.player.GetComponent<MinigameSounds>()){
                }
            }
            else {
                Registry.player.GetComponent<BotCtrl>().PlayPickAudio();
            }
			
			// Reached for every non-player collision, whether debris spawned or not.
			Destroy(gameObject);
		}

	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.layer == 10)
        {
            // Expects the layer-10 object to have a parent, which carries the PlatformMotion
            // component.
            GameObject g = collision.gameObject.transform.parent.gameObject;
            if (g.GetComponent<PlatformMotion>()) {
                g.GetComponent<PlatformMotion>().HideTarget();
                // Thresholds stack: movementType 3 also picks the next target and resets cycles,
                // and movementType 4 or more does that and changes direction as well.
                if(g.GetComponent<PlatformMotion>().movementType > 2){
                    g.GetComponent<PlatformMotion>().GetNextTarget();
                    g.GetComponent<PlatformMotion>().ResetCycles();
                }
                g.GetComponent<PlatformMotion>().ActivateTarget();
                if(g.GetComponent<PlatformMotion>().movementType > 3){
                    g.GetComponent<PlatformMotion>().ChangeDirection();
                }
                
                if (collision.gameObject.tag != "Bee" && collision.gameObject.tag != "Monkey"){
                    Registry.player.GetComponent<BotCtrl>().PlayBreakAudio();
                    if (Registry.player.GetComponent<MinigameSounds>()){
                    }
                }
            }

            Debug.LogWarning("Tag=" + collision.gameObject.tag);

            if (collision.gameObject.tag == "Bee" || collision.gameObject.tag == "Monkey") {
                // A Bee hit awards MINIGAME_HIT_COINS, and a Monkey hit awards
                // MINIGAME_HIT_ENEMY_COINS.
                int coins = Settings.MINIGAME_HIT_COINS;
                if (collision.gameObject.tag == "Monkey") {
                    coins = Settings.MINIGAME_HIT_ENEMY_COINS;
                }

                Debug.LogWarning("# " + coins);

                if (g.GetComponent<PlatformMotion>()) {
                    g.GetComponent<PlatformMotion>().ActivateCoin(collision.gameObject.tag);

                    if (collision.gameObject.tag == "Monkey"){
                        Registry.player.GetComponent<BotCtrl>().PlayCoinAudioInMinigame();
                        
                        if (Registry.player.GetComponent<MinigameSounds>()){
                            Registry.player.GetComponent<MinigameSounds>().PlayVoiceover();
                        }
                    }
                    else {
                        Registry.player.GetComponent<BotCtrl>().PlayCoinAudioInMinigame2();

                        if (Registry.player.GetComponent<MinigameSounds>()){
                            Registry.player.GetComponent<MinigameSounds>().PlayVoiceover();
                        }
                    }
                }

                // Registry.score mirrors the minigame score after each award.
                BabyGameSettings.score += coins;
                Registry.score = BabyGameSettings.score;

                if (OnStrawberryCollected != null) {
                    OnStrawberryCollected();
                }

                // Coins go to CoinManager only once the map has started; the minigame score grows
                // either way.
                if (Settings.mapStarted) {
                    CoinManager.GetInstance().AddCoins(coins);
                }
                
                // Only Bee hits count toward goodTargetsHitCount, which feeds CalculateAccuracy.
                if(collision.gameObject.tag == "Bee"){
                    BabyGameSettings.goodTargetsHitCount++;
                }
            }
            
			// The orange is removed on any layer-10 trigger, whether a target was hit or not.
			Destroy(gameObject);
        }

        if (collision.gameObject.layer == 11) {
            if (BabyGameSettings.usedOranges == BabyGameSettings.totalOranges) {
                // Dropping finishDelay to zero once the last orange has been thrown ends the round
                // without waiting.
                BabyGameSettings.finishDelay = 0f;
            }
            Destroy(gameObject);

            // Destroy is deferred to the end of the frame, so the laugh sound still plays.
            if(Registry.player.GetComponent<MinigameSounds>()){
                Registry.player.GetComponent<MinigameSounds>().PlayLaughSound();
            }
        }
    }

    void OnDestroy() {
        Debug.LogWarning("--- Apelsinas sunaikintas > " + Time.time);

        // Lowering this count lets Projectile2 throw again when the in-air cap was reached.
        BabyGameSettings.projectilesCount--;

        CalculateAccuracy();

        if (BabyGameSettings.usedOranges == BabyGameSettings.totalOranges) {
            // Set on the destruction of any orange once the used count reaches the total.
            BabyGameSettings.doFinish = true;
        }
    }

    void CalculateAccuracy()
    {
        // Truncated percentage: 3 good hits out of 8 used gives 37.5, which is stored as 37.
        float res = (float)BabyGameSettings.goodTargetsHitCount / BabyGameSettings.usedOranges * 100;
        BabyGameSettings.accuracyPercentage = (int)res;
    }
}
