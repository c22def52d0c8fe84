/*
 * Two color correction modes, simple and advanced, for a setting.
 */
using UnityEngine;
using System;

[Serializable]
public enum ColorCorrectionMode {
	Simple,
	Advanced,
}
