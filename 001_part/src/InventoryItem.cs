/*
 * An item the player picks up by touching it (a key, a card, a key part). It goes into the
 * player's Inventory and is carried above the player, and pickUpCommand is sent to pickUpTarget.
 * Triggers then send it "Use" (with the object it is used on as dependTarget) or "Remove".
 */
using UnityEngine;

public class InventoryItem : CallaNixObject
{
	/// <summary>
	/// The same command names as TriggerCommands.commEnum.
	/// </summary>
	public enum commEnum
	{
		None,
		Enable,
		Disable,
		Play,
		Stop,
		Open,
		Close,
		ZoomIn,
		ZoomOut,
		Switch,
		Use,
		Remove,
		Sound,
		Activate,
		Deactivate,
		ZoomTo,
		Kill,
		Execute,
		Move
	};

	public GameObject pickUpTarget;
	public commEnum pickUpCommand = commEnum.None;

	/// <summary>
	/// Where the carried item sits, relative to the player.
	/// </summary>
	public Vector3 carryPosition = new Vector3(0f, 2f, 0f);

	/// <summary>
	/// Cards and keys make different pick-up sounds.
	/// </summary>
	public bool isCard = false;

	private Inventory owner;


	void Awake()
	{
		commandsArray = new string[] { "Use", "Remove" };
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;

		Inventory inventory = other.gameObject.GetComponent<Inventory>();

		if (!inventory || inventory.ItemExists(gameObject))
			return;

		owner = inventory;
		owner.AddItem(gameObject);

		transform.parent = other.transform;
		transform.localPosition = carryPosition;

		BotCtrl bot = other.gameObject.GetComponent<BotCtrl>();
		if (bot)
		{
			if (isCard)
				bot.PlayCardAudio();
			else
				bot.PlayKeyAudio();
		}

		if (pickUpTarget && pickUpCommand != commEnum.None && pickUpTarget.GetComponent<CallaNixObject>())
			pickUpTarget.GetComponent<CallaNixObject>().ExecuteCommand(pickUpCommand.ToString());
	}


	/// <summary>
	/// Leaves the inventory and stays in the object it is used on (dependTarget), e.g. a key in
	/// its lock; without a dependTarget it just disappears.
	/// </summary>
	public void Use()
	{
		if (owner)
			owner.RemoveItem(gameObject);

		if (dependTarget)
		{
			transform.parent = dependTarget.transform;
			transform.localPosition = Vector3.zero;
			dependTarget = null;

			// It stays where it was used, so touching it no longer picks it up.
			if (collider)
				collider.enabled = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}


	public void Remove()
	{
		if (owner)
			owner.RemoveItem(gameObject);

		gameObject.SetActive(false);
	}
}
