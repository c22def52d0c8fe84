/*
 * Chooses how bloom combines with the image: screen or add.
 */
using UnityEngine;
using System;

[Serializable]
public enum BloomScreenBlendMode {
	Screen = 0,
	Add = 1,
}
