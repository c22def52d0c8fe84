/*
 * Moves the object round a circle in the plane of a lane (the successor of CircleMovement, with
 * the same maths). The centre is the position at Start, or the one given to UpdateInitPosition
 * (e.g. a point above the monkey that carries a coin). It moves only while play is set.
 */
using UnityEngine;

public class CircularMovement : MonoBehaviour
{
	const float TO_RAD = Mathf.PI / 180;

	public enum axisEnum { X, Z };
	public axisEnum activeAxis;
	public float radius = 1;
	public float degree = 0;
	public float hMultiplier = 1;
	public float vMultiplier = 1;
	/// <summary>
	/// Degrees added each frame.
	/// </summary>
	public float speed = 1;
	public bool play = true;

	private Vector3 initPosition;
	private bool initPositionSet = false;


	void Start()
	{
		if (!initPositionSet)
			UpdateInitPosition(transform.position);
	}


	void Update()
	{
		if (!play)
			return;

		degree += speed;
		degree %= 360;
		float radian = degree * TO_RAD;

		if (activeAxis == axisEnum.X)
			transform.position = initPosition + new Vector3(Mathf.Cos(radian) * radius * vMultiplier, -Mathf.Sin(radian) * radius * hMultiplier, 0f);
		else
			transform.position = initPosition + new Vector3(0f, -Mathf.Sin(radian) * radius * vMultiplier, Mathf.Cos(radian) * radius * hMultiplier);
	}


	public void UpdateInitPosition(Vector3 center)
	{
		initPosition = center;
		initPositionSet = true;
	}
}
