/*
 * Four edge detection methods, numbered zero to three, for a setting.
 */
using UnityEngine;
using System;

[Serializable]
public enum EdgeDetectMode {
	TriangleDepthNormals = 0,
	RobertsCrossDepthNormals = 1,
	SobelDepth = 2,
	SobelDepthThin = 3	
}
