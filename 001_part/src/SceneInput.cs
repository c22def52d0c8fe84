/*
 * On a scene object: Registry gives it the active player when the level starts.
 */
using UnityEngine;

public class SceneInput : MonoBehaviour
{
	public GameObject player;
}
