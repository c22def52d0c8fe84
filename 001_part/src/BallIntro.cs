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
			GameObject go = other.gameObject;
			Animator an = go.GetComponent<Animator>();
			if(an) {
				an.SetTrigger("throw");
			}
		}
	}
}
