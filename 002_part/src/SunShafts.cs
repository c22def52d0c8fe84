/*
 * Blend modes and resolution levels for sun shafts, as numbered settings.
 */
using UnityEngine;
using System;

[Serializable]
public enum ShaftsScreenBlendMode {
	Screen = 0,
	Add = 1,
}

[Serializable]
public enum SunShaftsResolution {
	Low = 0,
	Normal = 1,
	High = 2,
}
