using UnityEngine;


public static class DRUtils {

	// true when running in the editor, where clicks need no touch collision
	public static bool EditorMode() {
		return Application.isEditor;
	}
}
