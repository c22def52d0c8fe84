/*
 * A platform of the orange-throwing mini-game. Its children on layer 10 are the targets (tagged
 * Bee, or Monkey for the enemy), shown one at a time. movementType (1 to 5, as BabyGameInit's
 * platformTypes) sets what it does: 1 stands still; from 2 it moves to and fro along direction,
 * distance units wide, at speed (a negative speed starts the other way); from 3 a hit brings the
 * next target, and so do cyclesPerTarget passes without a hit; from 4 a hit also reverses the
 * movement. ProjectileHandler2 runs a hit: HideTarget, GetNextTarget and ResetCycles (type > 2),
 * ActivateTarget, ChangeDirection (type > 3), and ActivateCoin with the hit target's tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformMotion : MonoBehaviour
{
	public int movementType = 1;
	public float speed = 1f;
	public Vector3 direction = Vector3.up;
	public float distance = 2f;
	public int cyclesPerTarget = 2;
	/// <summary>
	/// Seconds a hit target stays away before ActivateTarget shows the current one.
	/// </summary>
	public float targetShowDelay = 0.5f;

	/// <summary>
	/// Shown for coinShowTime where a Bee (coin) or a Monkey (enemyCoin) was hit.
	/// </summary>
	public GameObject coin;
	public GameObject enemyCoin;
	public float coinShowTime = 1f;

	private List<GameObject> targets = new List<GameObject>();
	private int currentTarget = 0;
	private int cycles = 0;
	private Vector3 startPosition;
	private float offset = 0f;
	private int moveSign = 1;
	private Vector3 hitPosition;


	void Start()
	{
		startPosition = transform.position;

		foreach (Transform child in transform)
		{
			if (child.gameObject.layer == 10)
				targets.Add(child.gameObject);
		}

		for (int i = 0; i < targets.Count; i++)
			targets[i].SetActive(i == currentTarget);

		HideCoins();
	}


	void Update()
	{
		if (movementType < 2)
			return;

		float velocity = moveSign * speed;
		offset += velocity * Time.deltaTime;

		if ((offset > distance / 2 && velocity > 0) || (offset < -distance / 2 && velocity < 0))
		{
			offset = Mathf.Clamp(offset, -distance / 2, distance / 2);
			moveSign = -moveSign;
			PassEnded();
		}

		transform.position = startPosition + direction.normalized * offset;
	}


	private void PassEnded()
	{
		cycles++;

		if (movementType > 2 && cyclesPerTarget > 0 && cycles >= cyclesPerTarget && targets.Count > 1)
		{
			HideTarget();
			GetNextTarget();
			ResetCycles();
			ShowTarget();
		}
	}


	public void HideTarget()
	{
		if (targets.Count == 0)
			return;

		hitPosition = targets[currentTarget].transform.position;
		targets[currentTarget].SetActive(false);
	}


	public void GetNextTarget()
	{
		if (targets.Count > 0)
			currentTarget = (currentTarget + 1) % targets.Count;
	}


	public void ResetCycles()
	{
		cycles = 0;
	}


	public void ActivateTarget()
	{
		CancelInvoke("ShowTarget");
		Invoke("ShowTarget", targetShowDelay);
	}


	private void ShowTarget()
	{
		if (targets.Count > 0)
			targets[currentTarget].SetActive(true);
	}


	public void ChangeDirection()
	{
		moveSign = -moveSign;
	}


	public void ActivateCoin(string tag)
	{
		GameObject c = (tag == "Monkey") ? enemyCoin : coin;

		if (c)
		{
			c.transform.position = hitPosition;
			c.SetActive(true);
			CancelInvoke("HideCoins");
			Invoke("HideCoins", coinShowTime);
		}
	}


	private void HideCoins()
	{
		if (coin)
			coin.SetActive(false);
		if (enemyCoin)
			enemyCoin.SetActive(false);
	}
}
