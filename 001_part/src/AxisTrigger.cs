using UnityEngine;

public class AxisTrigger : MonoBehaviour {
    public bool toRight = true;

    void OnDrawGizmos() {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        float[] a = new float[2];
        a[0] = transform.position.x;
        a[1] = transform.position.z;

        if (toRight) {
            other.transform.SendMessage("ChangeAxisToRight0", a, SendMessageOptions.DontRequireReceiver);
        }
        else {
            other.transform.SendMessage("ChangeAxisToLeft0", a, SendMessageOptions.DontRequireReceiver);
        }

        if (Registry.activeAxis != null) {
            Registry.returnActiveAxis();
        }
        Registry.activeAxis=this;


    }

}
