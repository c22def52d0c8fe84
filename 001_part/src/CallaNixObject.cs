/*
 * Base of every object that takes commands by name (triggers, enemies, the player, the camera,
 * actions). A subclass lists the commands it accepts in commandsArray (usually in Awake), and
 * ExecuteCommand runs the method of that name on this component only, at once. The same class is
 * also known as RedBeeObject: the alias below makes both names one type.
 */
global using RedBeeObject = CallaNixObject;

using UnityEngine;
using System.Reflection;

public class CallaNixObject : MonoBehaviour
{
	/// <summary>
	/// Names of the parameterless methods ExecuteCommand may run on this object.
	/// </summary>
	protected string[] commandsArray;

	/// <summary>
	/// The object a command concerns, e.g. the enemy that hit the player; set by ExecuteCommand
	/// before the command's method runs.
	/// </summary>
	[HideInInspector]
	public GameObject dependTarget;


	public virtual void ExecuteCommand(string command, GameObject dependT = null)
	{
		// commandsArray is still null when Awake has not run yet (an inactive object), so a command
		// such as "Enable" can still reach it.
		if (commandsArray != null && System.Array.IndexOf(commandsArray, command) < 0)
		{
			Debug.LogWarning("'" + name + "' (" + GetType().Name + ") doesn't accept command '" + command + "'.");
			return;
		}

		MethodInfo method = FindCommand(command);

		if (method == null)
		{
			Debug.LogWarning("'" + name + "' (" + GetType().Name + ") has no method '" + command + "'.");
			return;
		}

		dependTarget = dependT;
		method.Invoke(this, null);
	}


	/// <summary>
	/// Looks for the method from the most derived class down, private methods included.
	/// </summary>
	private MethodInfo FindCommand(string command)
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		for (System.Type type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(command, flags, null, System.Type.EmptyTypes, null);
			if (method != null)
				return method;
		}

		return null;
	}
}
