/*
 * A collectible: a strawberry (the coin prefab Registry places on the coin guides, counted in
 * Registry.score) or, with isGem set, the level's gem (Registry.score2). The player's trigger
 * collects it: the score goes up, the static event is raised, and the coin flies off along its
 * axis and hides. Registry.dropCoin is one of these: Drop makes the player lose one strawberry,
 * which jumps out of the player away from the hit and can be picked up again once it lands.
 */
using UnityEngine;
using System;

public class Coin : MonoBehaviour
{
	public enum axisEnum { X, Z };

	/// <summary>
	/// The axis and direction the coin flies along (copied from its CoinGuide or its owner).
	/// </summary>
	public axisEnum activeAxis;
	public bool positiveDirection = true;

	public bool isGem = false;

	public float flyTime = 0.5f;
	public float flyDistance = 1.5f;
	public float flyHeight = 1.5f;

	public static event Action OnStrawberryCollected;
	public static event Action OnGemCollected;

	private bool collected = false;
	private float flyTimer = 0f;
	private float arcHeight;
	private Vector3 flyFrom;
	private Vector3 flyTo;


	void Update()
	{
		if (flyTimer <= 0f)
			return;

		flyTimer -= Time.deltaTime;
		float t = 1f - Mathf.Clamp01(flyTimer / flyTime);
		transform.position = Vector3.Lerp(flyFrom, flyTo, t) + Vector3.up * (4f * arcHeight * t * (1f - t));

		if (flyTimer <= 0f)
		{
			// A collected coin is gone; a dropped one can now be picked up.
			if (collected)
				gameObject.SetActive(false);
			else if (collider)
				collider.enabled = true;
		}
	}


	void OnTriggerEnter(Collider other)
	{
		if (collected || flyTimer > 0f || other.gameObject.tag != "Player")
			return;

		collected = true;

		if (collider)
			collider.enabled = false;

		if (isGem)
		{
			Registry.score2++;

			if (OnGemCollected != null)
				OnGemCollected();
		}
		else
		{
			Registry.score++;

			if (other.gameObject.GetComponent<BotCtrl>())
				other.gameObject.GetComponent<BotCtrl>().PlayCoinAudio();

			if (OnStrawberryCollected != null)
				OnStrawberryCollected();
		}

		Fly(transform.position + Vector3.up * flyHeight + Direction() * flyDistance, 0f);
	}


	/// <summary>
	/// Called by the player's Hit. deltaPositive is true when the player stands on the negative side
	/// of the enemy, so the strawberry jumps the other way. Nothing drops while the last dropped
	/// one still lies uncollected, or when the player has no strawberry.
	/// </summary>
	public void Drop(bool deltaPositive)
	{
		if (gameObject.activeSelf || Registry.score <= 0 || !Registry.player)
			return;

		BotCtrl bot = Registry.player.GetComponent<BotCtrl>();
		activeAxis = (bot.moveAxis == "X") ? axisEnum.X : axisEnum.Z;
		positiveDirection = (bot.positiveDirection != deltaPositive);

		Registry.score--;
		collected = false;

		transform.position = Registry.player.transform.position + Vector3.up;
		gameObject.SetActive(true);

		if (collider)
			collider.enabled = false;

		Fly(transform.position + Direction() * flyDistance, flyHeight);
	}


	private void Fly(Vector3 to, float arc)
	{
		flyFrom = transform.position;
		flyTo = to;
		arcHeight = arc;
		flyTimer = flyTime;
	}


	private Vector3 Direction()
	{
		Vector3 axis = (activeAxis == axisEnum.X) ? Vector3.right : Vector3.forward;
		return positiveDirection ? axis : -axis;
	}
}
