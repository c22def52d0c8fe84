/*
 * Three-way HDR bloom setting: automatic, forced on, or off.
 */
using UnityEngine;
using System;

[Serializable]
public enum HDRBloomMode {
	Auto, On, Off,
}
