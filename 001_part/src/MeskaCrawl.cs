using UnityEngine;

public class MeskaCrawl : MonoBehaviour {

	public Transform target; // which meska object we want to take action
	
	// private data
	private Meska meskaData;
	
	void Start () {
		
		if(target)
		{
			meskaData = target.GetComponent<Meska>();
		}
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.transform == target)
		{
			meskaData.Crawl(true);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.transform == target)
		{
			meskaData.Crawl(false);
		}
	}
}
