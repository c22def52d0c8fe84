/*
 * When an object tagged Player enters this trigger, fires the throw trigger on that object's
 * Animator, if it has one.
 */
using UnityEngine;

public class BallIntro : MonoBehaviour 
{
	Animator animator;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player") {
			Animator an = other.gameObject.GetComponent<Animator>();
			if(an) {
				an.SetTrigger("throw");
			}
		}
	}
}
