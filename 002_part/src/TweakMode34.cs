/*
 * Setting with two tweak levels, basic and complex, for an effect.
 */
using UnityEngine;
using System;

[Serializable]
public enum TweakMode34 {
	Basic,
	Complex,
}
