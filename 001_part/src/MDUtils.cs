using UnityEngine;
using System.Collections.Generic;


public static class MDUtils {

	// screen size in pixels under the keys "width" and "height"
	public static Dictionary<string, int> GetResolution() {
		Dictionary<string, int> res = new Dictionary<string, int>();
		res["width"] = Screen.width;
		res["height"] = Screen.height;
		return res;
	}
}
