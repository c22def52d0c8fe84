/*
 * Names the antialiasing methods that an effect setting can select from.
 */
using UnityEngine;
using System;

[Serializable]
public enum AAMode {
	FXAA2,
	FXAA3Console,
	FXAA1PresetA,
	FXAA1PresetB,
	NFAA,
	SSAA,
	DLAA,
}
