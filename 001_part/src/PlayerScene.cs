/*
 * The character scene's controller (on "Scene Control (player)", and on the cover page's scene
 * object): registers itself as Registry.scene, holds the characters shown there and goes to the map.
 */
using UnityEngine;

public class PlayerScene : MonoBehaviour
{
	public GameObject[] players = new GameObject[4];

	void Awake()
	{
		Registry.scene = gameObject;
	}

	public void LoadMap()
	{
		Application.LoadLevel("menu02");
	}
}
