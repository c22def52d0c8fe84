/*
 * The Hrotorg level's scene: the cave level's fades and way back to the map, and once the boss is
 * beaten, ShowIntro plays the closing cut-scene (the intro object, shown for introLength seconds)
 * before the map.
 */
using UnityEngine;

public class HrotorgScene : OlaScene
{
	public GameObject hrothorg;

	/// <summary>
	/// The closing cut-scene, inactive until ShowIntro.
	/// </summary>
	public GameObject intro;
	public float introLength = 10f;


	void Awake ()
	{
		if (Registry.sceneIndex == -1)
			SaveManager.LoadData();

		Registry.sceneIndex = Registry.HROTORG_INDEX;
	}


	public void ShowIntro ()
	{
		if (intro)
		{
			intro.SetActive(true);
			Invoke("LoadMenu", introLength);
		}
		else
			base.LoadMenu();
	}


	public override void LoadMenu ()
	{
		// Once the boss is beaten, the way back to the map (the finish panel) plays the closing
		// cut-scene first.
		if (Registry.levelFinished && intro && !intro.activeSelf)
			ShowIntro();
		else
			base.LoadMenu();
	}
}
