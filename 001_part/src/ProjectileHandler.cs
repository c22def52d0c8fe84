using UnityEngine;

// Attch to a particle effects object or other projectile effect
// spawns new objects in on impact
public class ProjectileHandler : MonoBehaviour {

	public GameObject part;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// on impact we spawn a number of object
	void OnCollisionEnter(Collision collision) 
    {
		ContactPoint contact = collision.contacts[0];
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 pos = contact.point;
		
        if (collision.gameObject.layer == 10 && collision.gameObject.GetComponent<RedBeeObject>()) {
            collision.gameObject.GetComponent<RedBeeObject>().ExecuteCommand("Dizzy", null);
        }

        Debug.Log(">>>" + collision.gameObject.tag + ", " + collision.gameObject.layer + "<<< " + Time.time);

		if(collision.gameObject.tag != "Player"){
            if (collision.gameObject.tag != "Monkey" && collision.gameObject.tag != "Rat" && collision.gameObject.tag != "Bee") {
    			// Note that you can bump the x and y axis here to
    			//  accomidate the varying floor height in game
    			if (!float.IsNaN(pos.x)) { 
    				for (int i=0; i<20; i++) {
    					pos.x += Random.Range(-0.2f,0.2f); 	
    					pos.z += Random.Range(-0.2f,0.2f);	
    					GameObject obj = Instantiate(part, pos, rot)  as GameObject;
    					obj.rigidbody.velocity = new Vector3(Random.Range(-5f,5f), Random.Range(-5f,20f), Random.Range(-5f,5f));
    					Destroy(obj, 2f+i*0.05f); // delete pickup objects after a given amount of time
    				}
    			}

                Registry.player.GetComponent<BotCtrl>().PlayBreakAudio();
            }
            else {
                Registry.player.GetComponent<BotCtrl>().PlayPickAudio();
            }
			
			Destroy(gameObject);
		}

	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.layer == 10) {
            if (collision.gameObject.tag == "Bee" || collision.gameObject.tag == "Ghost") {
                collision.gameObject.GetComponent<RedBeeObject>().ExecuteCommand("Dizzy", null);
                
                Registry.player.GetComponent<BotCtrl>().PlayPickAudio();
                Destroy(gameObject);
            }
        }
    }
}
