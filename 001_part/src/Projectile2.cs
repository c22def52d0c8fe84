/*
 * Minigame thrower that works like Projectile but is limited by shared BabyGameSettings counters.
 * It stops firing when too many oranges are in the air or when every orange has been used. It also
 * does nothing while the pause popup is open. Shoot raises the in-air and used counts.
 * ProjectileHandler2.OnDestroy lowers the in-air count, which lets firing resume.
 */
using UnityEngine;

// spawn projectiles and handle firing at a rate
// amount and speed are controllable via the inspector
public class Projectile2 : MonoBehaviour {

	public GameObject projectile;
	public float fireRate = 0.5f;
	public float speed = 10f;
    public float vSpeed = 5f;
	private float nextFire;
    public int count;

    GameObject sounds;

	// Use this for initialization
	void Start () {
        FindUIElements();
	}
	
	// Update is called once per frame
	// detect fire key and spawn projectile at timed intervals
	void Update () 
    {
        // Stops on exact equality of used and total oranges; Shoot raises usedOranges by one at a
        // time.
        if (BabyGameSettings.projectilesCount >= BabyGameSettings.MAX_ORANGES_IN_AIR || BabyGameSettings.usedOranges == BabyGameSettings.totalOranges)
        {
            return;
        }

		VCButtonBase b = VCButtonBase.GetInstance ("F");

        if (Registry.pausePopup)
            return;
 
        // The virtual button fires only while its hold time is between 0 and fireRate. With
        // fireRate 0.5, a hold of 0.3 can fire but a hold of 0.6 cannot, so long holds do not
        // auto-fire.
        if ((Input.GetButton("Fire1")  || InputData.fireGesture) || (b != null && b.Pressed && b.HoldTime > 0f && b.HoldTime < fireRate))
        {	
            if (Time.time > nextFire  && Registry.player.GetComponent<BotCtrl>().isHit == false)
            {
                nextFire = Time.time + fireRate;
                Invoke("Shoot", 0.2f);

                InputData.fireGesture = false;

                Registry.player.GetComponent<BotCtrl>().SetThrow(true);
            }
        }
	}

    void decreaseCount()
    {
        count--;
    }

    void Shoot()
    {    
        // Spawns 1 unit up instead of Projectile's 0.5.
        Vector3 pos = new Vector3(transform.position.x + 0.5f*Registry.playerDirection*(Registry.playerMovementAxis == "X" ? 1 : 0) , transform.position.y + 1f , transform.position.z + 0.5f*Registry.playerDirection*(Registry.playerMovementAxis == "Z" ? 1 : 0));
        GameObject obj = Instantiate(projectile, pos, Random.rotation)  as GameObject;
        
       if (Registry.playerMovementAxis == "X") {
            obj.rigidbody.velocity = new Vector3(speed*Registry.playerDirection, vSpeed,0);
        }
        else{
            obj.rigidbody.velocity = new Vector3(0, vSpeed, speed*Registry.playerDirection);
        }
       
       // The counters go up when the orange actually spawns, 0.2 seconds after the request in
       // Update.
       BabyGameSettings.projectilesCount++;
       BabyGameSettings.usedOranges++;

       sounds.GetComponent<Sounds>().PlayThrowOrangeAudio();
    }
    
    void FindUIElements()
    {
        // Shoot calls GetComponent<Sounds> on this object, so a GameObject named "Sounds" must
        // exist when Start runs.
        sounds = GameObject.Find("Sounds");
            }

}
