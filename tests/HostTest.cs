// Shared ground for the tests: each starts from a fresh engine host and fresh static game state,
// and builds what its job's scene would hold, as Unity would load it (inactive while the inspector
// fields are set, then activated).
using System;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
	protected HostTest ()
	{
		Host.Reset ();
		foreach (Type type in typeof (Carousel).Assembly.GetTypes ()) {
			if (type.IsEnum || type.ContainsGenericParameters || type.Name.Contains ("<"))
				continue;
			foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue (null, null);
			if (type.TypeInitializer != null)
				RerunStaticInitializer (type.TypeInitializer);
		}
	}

	/// Runs a static initializer again (a plain Invoke of it does nothing once it has run).
	static void RerunStaticInitializer (ConstructorInfo initializer)
	{
		DynamicMethod rerun = new DynamicMethod ("rerun", null, Type.EmptyTypes, initializer.Module, true);
		ILGenerator il = rerun.GetILGenerator ();
		il.Emit (OpCodes.Call, initializer);
		il.Emit (OpCodes.Ret);
		rerun.Invoke (null, null);
	}

	public void Dispose ()
	{
		Host.Reset ();
	}

	/// What every level scene holds: the main camera with CameraController, the player on the X lane
	/// (BotCtrl, Inventory; inactive: the Registry activates the chosen player) and the Registry with
	/// its coin prefab. The Registry is returned inactive, so a test can finish the scene before it loads.
	protected static Registry LevelCore ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraController> ();
		GameObject player = Inactive ("Player");
		player.tag = "Player";
		player.AddComponent<BotCtrl> ().moveAxis = "X";
		player.AddComponent<Inventory> ();
		GameObject coin = Inactive ("Coin");
		coin.AddComponent<Coin> ();
		Registry registry = Inactive ("Registry").AddComponent<Registry> ();
		registry.players [0] = player;
		registry.coinPrefab = coin;
		return registry;
	}

	/// A tap on the on-screen button of that name (the scene's, or one made for it): pressed in one
	/// frame, released in the next.
	protected static void Click (string vcName)
	{
		VCButtonBase button = VCButtonBase.GetInstance (vcName) ?? new GameObject (vcName).AddComponent<VCButtonBase> ();
		button.Press ();
		button.Release ();
		Host.Step (2);
	}

	/// An object as a scene holds it before it loads: inactive, so fields can be set before Awake.
	protected static GameObject Inactive (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}
}
