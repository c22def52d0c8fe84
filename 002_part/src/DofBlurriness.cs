/*
 * Depth-of-field blurriness levels, backed by the values 1, 2 and 4.
 */
using UnityEngine;
using System;

[Serializable]
public enum DofBlurriness {
	
	Low = 1,
	High = 2,
	VeryHigh = 4,

}
