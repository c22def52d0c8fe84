/*
 * Sets the JumpDown or Grab Animator bool when this object enters a trigger named exactly
 * JumpTrigger or GrabTrigger, and clears it on exit. A renamed trigger object is ignored.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour 
{
	Animator animator;
	
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name == "JumpTrigger")
		{
			animator.SetBool("JumpDown", true);
		}
		
		if(col.gameObject.name == "GrabTrigger")
		{
			animator.SetBool("Grab", true);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.name == "JumpTrigger")
		{
			animator.SetBool("JumpDown", false);
		}
		
		if(col.gameObject.name == "GrabTrigger")
		{
			animator.SetBool("Grab", false);
		}
	}
}
