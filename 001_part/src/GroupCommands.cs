/*
 * Relays every command it receives to the CallaNixObject of each non-null target in array order,
 * passing the dependency object along unchanged. In the editor it draws its sphere collider and
 * lines to each target.
 */
using UnityEngine;

public class GroupCommands : CallaNixObject {
	
	/// <summary>
	/// Three empty slots by default; unset entries are skipped when relaying and when drawing.
	/// </summary>
	public GameObject[] targets = new GameObject[3];
	
	public bool dependencyGizmos = true;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public override void ExecuteCommand(string command, GameObject dependT = null)
	{
		foreach(GameObject target in targets)
		{
			if(target)
			{
				target.GetComponent<CallaNixObject>().ExecuteCommand(command, dependT);
			}
		}
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(new Vector3(transform.position.x, transform.position.y - 0.15f, 
									transform.position.z), new Vector3(0.3f, 0.3f, 0.3f));
		
		// The cast means this gizmo expects a SphereCollider on this object.
		Gizmos.DrawWireSphere( transform.position, (transform.collider as SphereCollider).radius );
		
		if(dependencyGizmos)
		{
			float markerRadius = 0.15f;
			
			Gizmos.color = Color.white;
			
			foreach(GameObject target in targets)
			{
				if(target)
				{	
					
					Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y, 
											transform.position.z), 
											new Vector3(target.transform.position.x, target.transform.position.y, 
											target.transform.position.z));
					Gizmos.DrawSphere(target.transform.position, markerRadius);
				}
			}
		}
	}
}
