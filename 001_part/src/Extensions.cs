/*
 * Extension methods that convert bool to 1 or 0 and back, and set one axis of a Transform's local
 * position while keeping the other two.
 */
using UnityEngine;


public static class Extensions {

	public static int ToInt(this bool value) {
		return value ? 1 : 0;
	}

	public static bool ToBool(this int value) {
		// Any nonzero value, negative included, counts as true, so ToInt(ToBool(-3)) is 1.
		return value != 0;
	}

	public static void SetLocalPositionX(this Transform t, float x) {
		t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
	}

	public static void SetLocalPositionY(this Transform t, float y) {
		t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
	}

	public static void SetLocalPositionZ(this Transform t, float z) {
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
	}
}
