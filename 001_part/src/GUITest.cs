/*
 * The ad test screen. MiestasScene listens for its interstitial-closed event, as it does for
 * PSDKAdMob's; nothing raises it in the game.
 */
using UnityEngine;
using System;

public class GUITest : MonoBehaviour
{
	public static event Action OnDidCloseInterstitial;
}
