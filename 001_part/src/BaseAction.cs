/*
 * Base of the one-shot level actions (Action_*, Acton_*). Triggers run them through the command
 * "Execute", other scripts call Execute directly. Disable marks the action as done without
 * destroying or deactivating it, so Invokes it scheduled just before still fire.
 */
using UnityEngine;

public abstract class BaseAction : CallaNixObject
{
	public BaseAction()
	{
		// Set here rather than in Awake, so an action on an inactive object accepts the command too.
		commandsArray = new string[] { "Execute" };
	}


	public abstract void Execute();


	/// <summary>
	/// "Removes itself": the action stops updating and takes no further commands.
	/// </summary>
	protected void Disable()
	{
		commandsArray = new string[0];
		enabled = false;
	}
}
