/*
 * Lens flare styles: ghosting, anamorphic, or both combined, numbered 0 to 2.
 */
using UnityEngine;
using System;

[Serializable]
public enum LensflareStyle34 {
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}
