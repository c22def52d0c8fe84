/*
 * Depth-of-field resolution levels and which layers receive bokeh, as numbered settings.
 */
using UnityEngine;
using System;

[Serializable]
public enum DofResolution {
	High = 2,
	Medium = 3,
	Low = 4,
}

[Serializable]
public enum BokehDestination {
	Background = 1,
	Foreground = 2,
	BackgroundAndForeground = 3,
}
