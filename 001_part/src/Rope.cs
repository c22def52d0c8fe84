/*
 * A rope the player hangs from and swings on; tagged "edge", a ledge the player hangs from without
 * swinging. The rope's transform is the pivot and the rope hangs along its local y axis.
 * Touching it grabs the player: the player is parented to the rope, gravity goes off and
 * BotCtrl.hangObj/isHanging are set. The player then slides onto the rope's line (inPosition),
 * and BotCtrl feeds the input into movingDirection/userInput, which push the swing in the plane of
 * the player's lane between minAngle and maxAngle. BotCtrl.ReleaseHangObj lets go and resets these
 * fields; timeToGrab (1 s after a release) must run out before the rope grabs again. Without a
 * push the swing dies down, faster once the player has let go.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public float timeToGrab = 0f;
	[HideInInspector]
	public bool inPosition = false;
	[HideInInspector]
	public bool activated = false;
	[HideInInspector]
	public bool userInput = false;
	/// <summary>
	/// 1 or -1 while the player pushes right or left, 0 otherwise.
	/// </summary>
	[HideInInspector]
	public int movingDirection = 0;

	/// <summary>
	/// Swing angle in degrees, positive toward the player's right; minAngle is negative.
	/// </summary>
	[HideInInspector]
	public float currentAngle = 0f;
	public float maxAngle = 45f;
	public float minAngle = -45f;

	/// <summary>
	/// Angular acceleration (degrees/s²) of a push, and of gravity at 90 degrees.
	/// </summary>
	public float pushAcceleration = 120f;
	public float swingGravity = 300f;
	/// <summary>
	/// Share of the swing speed lost per second without a push, with and without a player.
	/// </summary>
	public float damping = 0.3f;
	public float restDamping = 1.5f;
	/// <summary>
	/// Speed at which the grabbed player slides onto the rope's line.
	/// </summary>
	public float grabSpeed = 3f;

	private float angularSpeed = 0f;
	private Quaternion initRotation;
	private Vector3 swingAxis = Vector3.forward;
	private Vector3 grabPosition;


	void Start()
	{
		initRotation = transform.rotation;
	}


	void Update()
	{
		if (!player)
		{
			if (timeToGrab > 0f)
				timeToGrab -= Time.deltaTime;
		}
		else if (!inPosition)
		{
			player.transform.localPosition = Vector3.MoveTowards(player.transform.localPosition, grabPosition, grabSpeed * Time.deltaTime);
			inPosition = (player.transform.localPosition == grabPosition);
		}

		if (gameObject.tag != "edge")
			Swing(Time.deltaTime);
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player" || player || timeToGrab > 0f)
			return;

		BotCtrl bot = other.gameObject.GetComponent<BotCtrl>();

		if (!bot || bot.isHanging || bot.isHit)
			return;

		player = other.gameObject;

		bot.hangObj = transform;
		bot.isHanging = true;

		player.rigidbody.useGravity = false;
		player.rigidbody.velocity = Vector3.zero;
		player.transform.parent = transform;

		if (gameObject.tag == "edge")
		{
			// The ledge is in front of the player: pushing that way climbs up.
			bot.SetEdgeFacing(bot.fw);
			inPosition = true;
		}
		else
		{
			// Swings in the lane's plane; a positive angle moves the lower end toward the player's right.
			Vector3 right = (bot.moveAxis == "X") ? Vector3.right : Vector3.forward;
			swingAxis = Vector3.Cross(-Vector3.up, bot.positiveDirection ? right : -right);

			grabPosition = new Vector3(0f, player.transform.localPosition.y, 0f);
			inPosition = false;
			activated = true;
		}
	}


	private void Swing(float dt)
	{
		float acceleration = -swingGravity * Mathf.Sin(currentAngle * Mathf.Deg2Rad);

		if (activated && inPosition && userInput)
			acceleration += movingDirection * pushAcceleration;
		else
			angularSpeed -= angularSpeed * Mathf.Clamp01((activated ? damping : restDamping) * dt);

		angularSpeed += acceleration * dt;
		currentAngle += angularSpeed * dt;

		if ((currentAngle > maxAngle && angularSpeed > 0f) || (currentAngle < minAngle && angularSpeed < 0f))
		{
			currentAngle = Mathf.Clamp(currentAngle, minAngle, maxAngle);
			angularSpeed = 0f;
		}

		transform.rotation = Quaternion.AngleAxis(currentAngle, swingAxis) * initRotation;
	}
}
