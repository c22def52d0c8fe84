/*
 * The player's inventory: the items (keys, cards, key parts) picked up and still carried.
 * InventoryItem adds itself on pick-up; triggers and scenes ask about, use and remove items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
	private List<GameObject> items = new List<GameObject>();


	public void AddItem(GameObject item)
	{
		if (!items.Contains(item))
			items.Add(item);
	}


	public bool ItemExists(GameObject item)
	{
		return items.Contains(item);
	}


	public void RemoveItem(GameObject item)
	{
		items.Remove(item);
	}
}
