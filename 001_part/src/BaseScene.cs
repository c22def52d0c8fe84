/*
 * Base of the scene controllers (intro, city and the levels). Init finds the HUD, and LoadMenu
 * goes back to the map; subclasses first fade out and then call base.LoadMenu.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
	/// <summary>
	/// The HUD object (tagged "Controls") that holds UIControls; null in a scene without a HUD.
	/// </summary>
	[HideInInspector]
	public GameObject controls;


	protected void Init()
	{
		controls = GameObject.FindWithTag("Controls");
	}


	public virtual void LoadMenu()
	{
		Application.LoadLevel("menu02");
	}
}
