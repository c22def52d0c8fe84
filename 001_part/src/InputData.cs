using UnityEngine;

public class InputData : MonoBehaviour
{
	public static bool jumpGesture = false;
	public static bool fireGesture = false;


	// Use this for initialization
	void Start ()
	{
	}
}
