/*
 * Sits on the swamp level's key part. Once active (set by Action_PelkeFloor when the floor
 * breaks), WakeUp, or the player touching the key part, wakes the beaver: target, or the
 * scene's bebras when target is not set.
 */
using UnityEngine;

public class BebrasWakeUp : MonoBehaviour
{
	public Transform target; // which bebras object we want to take action

	public bool active = false;


	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
			WakeUp();
	}


	public void WakeUp()
	{
		if (!active)
			return;

		if (target)
			target.GetComponent<Bebras>().WakeUp();
		else if (Registry.scene && Registry.scene.GetComponent<PelkeScene>() && Registry.scene.GetComponent<PelkeScene>().bebras)
			Registry.scene.GetComponent<PelkeScene>().bebras.GetComponent<Bebras>().WakeUp();
	}
}
