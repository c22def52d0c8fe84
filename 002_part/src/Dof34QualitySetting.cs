/*
 * Chooses whether depth of field covers only the background or the foreground too.
 */
using UnityEngine;
using System;

[Serializable]
public enum Dof34QualitySetting {
	OnlyBackground = 1,
	BackgroundAndForeground = 2,
}
