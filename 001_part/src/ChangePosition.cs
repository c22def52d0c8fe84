/*
 * Moves any object that enters this trigger and matches either the assigned target or the target
 * tag, offsetting it by newPosition or placing it at newPosition. Objects tagged Player can be
 * tweened with LeanTween instead of snapped. During the tween DisablePlayer hides the bot, makes
 * its collider a trigger and turns off gravity. Invoke then calls FinishedTweening a short delay
 * after the tween ends, and it restores the object held in tmp_go.
 */
using UnityEngine;
using System.Collections;

public class ChangePosition : MonoBehaviour {
	public string targetTag = "Player";
	public GameObject target;
	public Vector3 newPosition;
	public bool relativePosition = true;
	
	/// <summary>
	/// Length of the LeanTween move in seconds; the bot's controls are also disabled for this time
	/// plus DELAY_TIME_AFTER_TWEEN.
	/// </summary>
	public float tweenTime = 1;
	public bool tweenTarget;
	
	private System.Collections.Hashtable optional;
	
	/// <summary>
	/// Holds the tweened object until FinishedTweening runs, because Invoke can't pass arguments.
	/// </summary>
	private GameObject tmp_go;
	
	/// <summary>
	/// Extra wait after the tween: with tweenTime 1, controls stay off and the restore runs 1.15 s
	/// after the trigger.
	/// </summary>
	private float DELAY_TIME_AFTER_TWEEN = 0.15f;
	
	// Use this for initialization
	void Start () {
		// Option table passed to every LeanTween.move call; it is built in Start, so a trigger
		// before Start would pass null.
		optional = new System.Collections.Hashtable();
		
		optional.Add("ease" , LeanTweenType.easeOutQuad);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter (Collider col) {
		GameObject lgo = col.gameObject;
		if (CheckTarget (lgo)) {
			if (relativePosition) {
				// Only Player-tagged objects are tweened; any other match is teleported at once.
				if (tweenTarget && lgo.tag == "Player") {
					tmp_go = lgo;
					DisablePlayer (lgo);
					// Target is the entering object's current position plus the offset, e.g.
					// (2,0,0) + (0,5,0) tweens to (2,5,0).
					LeanTween.move ( lgo , lgo.transform.position + newPosition , tweenTime , optional );
					Invoke("FinishedTweening" , tweenTime + DELAY_TIME_AFTER_TWEEN);
				} else {
					lgo.transform.position = new Vector3(lgo.transform.position.x + newPosition.x , lgo.transform.position.y + newPosition.y , lgo.transform.position.z + newPosition.z);
				}
			} else {
				if (tweenTarget && lgo.tag == "Player") {
					tmp_go = lgo;
					DisablePlayer (lgo);
					Vector3 newPos = new Vector3(newPosition.x , newPosition.y , newPosition.z);
					LeanTween.move ( lgo , newPos , tweenTime , optional );
					
					Invoke("FinishedTweening" , tweenTime + DELAY_TIME_AFTER_TWEEN);
				} else {
					lgo.transform.position = new Vector3(newPosition.x , newPosition.y , newPosition.z);
				}
			}
		}
	}
	
	void FinishedTweening () {
		EnablePlayer (tmp_go);
		tmp_go = null;
	}
	
	bool CheckTarget (GameObject go) {
		bool f = false;
		
		if (go == target || go.tag == targetTag) {
			f = true;
		}
		
		return f;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawCube (new Vector3(transform.position.x, transform.position.y , transform.position.z), new Vector3(0.3f,0.3f,0.3f));
		
		// Needs a collider on this object; the wire box shows the trigger volume.
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
		
		if (relativePosition) {
			Gizmos.DrawLine(transform.position, transform.position + newPosition);
			Gizmos.DrawSphere (transform.position + newPosition, 0.25f);
		} else {
			Gizmos.DrawLine(transform.position, newPosition);
			Gizmos.DrawSphere (newPosition + Vector3.zero, 0.25f);
		}
	}
	
	void DisablePlayer (GameObject go) {
		// Retagging to Invisible keeps the object from matching targetTag while it is in flight,
		// unless it is the assigned target.
		go.tag = "Invisible";
		if (go.rigidbody) go.rigidbody.useGravity = false;
		if (go.collider) go.collider.isTrigger = true;
		// Both calls need a BotCtrl on the object.
		go.GetComponent<BotCtrl>().DisableControls(tweenTime + DELAY_TIME_AFTER_TWEEN);
		go.GetComponent<BotCtrl>().show(false);
	}
	
	void EnablePlayer (GameObject go) {
		go.tag = "Player";
		if (go.rigidbody) go.rigidbody.useGravity = true;
		if (go.collider) go.collider.isTrigger = false;
		go.GetComponent<BotCtrl>().show(true);
	}
}
