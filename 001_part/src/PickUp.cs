using UnityEngine;

public class PickUp : MonoBehaviour {

    // check for a hand collision and attach as a child object
	void OnTriggerEnter(Collider col) 
    {	
        if(col.gameObject.tag == "hand"){
            Transform t = col.gameObject.transform;
            transform.parent = t;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
		
	}
}
