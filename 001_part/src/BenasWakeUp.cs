using UnityEngine;

public class BenasWakeUp : MonoBehaviour {

	public Transform target; // which benas object we want to take action
	
	// private data
	private Benas benasData;
	
	void Start () {
		
		if(target)
		{
			benasData = target.GetComponent<Benas>();
		}
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			benasData.WakeUp();
		}
	}
}
