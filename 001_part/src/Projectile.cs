/*
 * Fires a projectile when the Fire1 button is held, a fire gesture occurs, or virtual button "F"
 * starts a press. Shots are limited by fireRate, and each spawn is delayed 0.2 seconds through
 * Invoke. count tracks the projectiles spawned in the last five seconds.
 */
using UnityEngine;

// spawn projectiles and handle firing at a rate
// amount and speed are controllable via the inspector
public class Projectile : MonoBehaviour {

	public GameObject projectile;
	public float fireRate = 1f;
	public float speed = 10f;
    public float vSpeed = 5f;
	private float nextFire;
    public int count;

	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () 
    {
        VCButtonBase b = VCButtonBase.GetInstance ("F");
		
        if ((Input.GetButton("Fire1")  || InputData.fireGesture) || (b != null && b.PressBeganThisFrame))
        {	
            // Rate gate example: with fireRate 1 and a shot at time 3.2, nextFire becomes 4.2, so
            // further presses do nothing until after 4.2. The player must also not be hit, and the
            // level must not be finished.
            if (Time.time > nextFire && Registry.player.GetComponent<BotCtrl>().isHit == false && !Registry.levelFinished)
            {
                nextFire = Time.time + fireRate;
                Invoke("Shoot", 0.2f);

                // Clearing the gesture flag makes one gesture produce at most one shot.
                InputData.fireGesture = false;

                if (audio) {
                    audio.Play();
                }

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
        // Spawns 0.5 ahead along the movement axis and 0.5 up. For example, axis "X" with
        // direction -1 gives x - 0.5 with z unchanged.
        Vector3 pos = new Vector3(transform.position.x + 0.5f*Registry.playerDirection*(Registry.playerMovementAxis == "X" ? 1 : 0) , transform.position.y + 0.5f , transform.position.z + 0.5f*Registry.playerDirection*(Registry.playerMovementAxis == "Z" ? 1 : 0));
        GameObject obj = Instantiate(projectile, pos, Random.rotation)  as GameObject;
        
       if (Registry.playerMovementAxis == "X") {
            obj.rigidbody.velocity = new Vector3(speed*Registry.playerDirection, vSpeed,0);
        }
        else{
            obj.rigidbody.velocity = new Vector3(0, vSpeed, speed*Registry.playerDirection);
        }

        Destroy(obj, 5f); // delete projectile after 5 seconds
        // The counter falls again after 5 seconds, when Destroy removes the same projectile.
        Invoke("decreaseCount",5f);
        count++;
    }
    
}
