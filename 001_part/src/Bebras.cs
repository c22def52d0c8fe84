/*
 * The beaver guarding the swamp level (PelkeScene): Meska's role in a smaller form. It sleeps until
 * WakeUp, gets up for wakeUpTime seconds, then chases target (the active player) along its axis,
 * twice as fast while far behind. A trap throws it up and stuns it for dizzyTime. Catching the
 * player makes the player dizzy and hit, tells PelkeScene (playerWasCaught, FadeIn, HideKey),
 * runs swapSound's action and sends the beaver home, showing its key when the player carried the
 * key part. PelkeScene's fade then calls Reset, which puts it back to sleep at its spawn point.
 */
using UnityEngine;

public class Bebras : MonoBehaviour
{
	public enum axisEnum { X, Z };

	public enum State { Rest, WakeUp, Walk, Dizzy, Return };

	public axisEnum activeAxis;
	public State currentState = State.Rest;

	public Transform target;

	public float AnimSpeed = 1.2f;
	/// <summary>
	/// Velocity at full speed; the normalised speed changes by at most acceleration per second.
	/// </summary>
	public float speed = 2.5f;
	public float acceleration = 2f;
	public float returnSpeed = 0.2f;
	public float minDistToMoveFaster = 9f;
	public float fasterMultiplier = 2f;
	public float wakeUpTime = 2.5f;
	public float dizzyTime = 3f;

	/// <summary>
	/// Hidden by Reset, shown on the way home when the player carries the scene's key part.
	/// </summary>
	public GameObject key;
	public GameObject swapSound;

	protected Animator animator;

	/// <summary>
	/// Signed normalised speed along the axis.
	/// </summary>
	private float hSpeed = 0f;
	private Vector3 initPosition;
	private Quaternion initRotation;


	void Start()
	{
		if (Registry.player)
			target = Registry.player.transform;

		animator = GetComponent<Animator>();
		initPosition = transform.position;
		initRotation = transform.rotation;

		Reset();
	}


	void Update()
	{
		float wanted = 0f;
		float multiplier = 1f;

		if (currentState == State.Walk && target)
		{
			float distance = AxisPosition(target.position) - AxisPosition(transform.position);

			// Keeps its direction while overlapping the player, so it doesn't flip back and forth.
			if (Mathf.Abs(distance) > 0.5f)
				wanted = Mathf.Sign(distance);
			else
				wanted = Mathf.Sign(hSpeed);

			if (Mathf.Abs(distance) > minDistToMoveFaster)
				multiplier = fasterMultiplier;
		}
		else if (currentState == State.Return)
		{
			float distance = AxisPosition(initPosition) - AxisPosition(transform.position);

			if (Mathf.Abs(distance) > 0.1f)
				wanted = Mathf.Sign(distance) * returnSpeed;
		}

		hSpeed = Mathf.MoveTowards(hSpeed, wanted, acceleration * Time.deltaTime);

		float v = speed * hSpeed * multiplier;
		rigidbody.velocity = (activeAxis == axisEnum.X) ? new Vector3(v, rigidbody.velocity.y, 0f) : new Vector3(0f, rigidbody.velocity.y, v);

		if (hSpeed != 0f)
			transform.eulerAngles = new Vector3(0f, (hSpeed > 0f ? 0f : 180f) + (activeAxis == axisEnum.X ? 90f : 0f), 0f);

		if (animator)
			animator.SetFloat("Speed", Mathf.Abs(hSpeed));
	}


	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag != "Player" || currentState != State.Walk)
			return;

		if (collision.gameObject.GetComponent<BotCtrl>().isDizzy)
			return;

		collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOn");
		collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);

		GoHome();

		PelkeScene scene = Registry.scene.GetComponent<PelkeScene>();
		scene.playerWasCaught = true;
		scene.FadeIn();
		scene.HideKey();

		// No more contacts with the player on the way home; Reset turns them back on.
		Physics.IgnoreCollision(collision.collider, collider);

		if (swapSound)
			swapSound.GetComponent<BaseAction>().Execute();
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Trap" && currentState == State.Walk)
		{
			rigidbody.AddForce(Vector3.up * 500);
			currentState = State.Dizzy;

			if (animator)
				animator.SetBool("Trap", true);

			Invoke("Chase", dizzyTime);
		}
	}


	public void WakeUp()
	{
		if (currentState != State.Rest)
			return;

		currentState = State.WakeUp;

		if (animator)
		{
			animator.SetBool("IsSleeping", false);
			animator.SetBool("WakeUp", true);
		}

		Invoke("Chase", wakeUpTime);
	}


	void Chase()
	{
		if (currentState != State.WakeUp && currentState != State.Dizzy)
			return;

		currentState = State.Walk;

		if (animator)
		{
			animator.SetBool("WakeUp", false);
			animator.SetBool("Trap", false);
		}
	}


	void GoHome()
	{
		CancelInvoke("Chase");
		currentState = State.Return;
		ShowKey();

		if (animator)
			animator.speed = AnimSpeed / 2;
	}


	/// <summary>
	/// Back asleep at the spawn point, colliding with the player again.
	/// </summary>
	public void Reset()
	{
		CancelInvoke("Chase");
		HideKey();

		transform.position = initPosition;
		transform.rotation = initRotation;
		currentState = State.Rest;
		hSpeed = 0f;
		rigidbody.velocity = Vector3.zero;

		if (Registry.player)
			Physics.IgnoreCollision(Registry.player.collider, collider, false);

		if (animator)
		{
			animator.speed = AnimSpeed;
			animator.SetBool("IsSleeping", true);
			animator.SetBool("WakeUp", false);
			animator.SetBool("Trap", false);
		}
	}


	private void HideKey()
	{
		if (key)
			key.SetActive(false);
	}


	private void ShowKey()
	{
		if (key && Registry.player.GetComponent<Inventory>().ItemExists(Registry.scene.GetComponent<PelkeScene>().keyPart))
			key.SetActive(true);
	}


	private float AxisPosition(Vector3 position)
	{
		return (activeAxis == axisEnum.X) ? position.x : position.z;
	}
}
