/*
 * The hint balloon of the HUD. EnableIcon shows the icon named after a
 * TriggerCommands.BalloonMessage (a child of "Icons", named e.g. "Jump" or "Jump_Balloon") and
 * hides the others; "None" hides them all.
 */
using UnityEngine;

public class IconsBalloon : MonoBehaviour
{
	public void EnableIcon(string name)
	{
		Transform icons = transform.Find("Icons");

		if (!icons)
			icons = transform;

		foreach (Transform icon in icons)
		{
			bool show = (icon.name == name || icon.name == name + "_Balloon");
			NGUITools.SetActive(icon.gameObject, show);
		}
	}
}
