/*
 * Trigger volume that, on any collider entering, sends that object its own x and z position as a
 * right- or left-axis message, then makes itself Registry's active axis after handing back any
 * previous one.
 */
using UnityEngine;

public class AxisTrigger : MonoBehaviour {
    public bool toRight = true;

    void OnDrawGizmos() {
        Gizmos.color = Color.green;
        // The wire box takes its size from the collider's world bounds, so the object needs a
        // collider.
        Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        // Only x and z go out; a trigger at (3, 1, 7) sends [3, 7].
        float[] coords = new float[2];
        coords[0] = transform.position.x;
        coords[1] = transform.position.z;

        if (toRight) {
            // With DontRequireReceiver, objects lacking the method raise no error.
            other.transform.SendMessage("ChangeAxisToRight0", coords, SendMessageOptions.DontRequireReceiver);
        }
        else {
            other.transform.SendMessage("ChangeAxisToLeft0", coords, SendMessageOptions.DontRequireReceiver);
        }

        // Any earlier active axis goes back through Registry before this one replaces it.
        if (Registry.activeAxis != null) {
            Registry.returnActiveAxis();
        }
        Registry.activeAxis=this;


    }

}
