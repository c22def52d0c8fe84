/*
 * Added at run time by the map and the city scene. Nothing in the project says which scene it
 * should load or when, so it does nothing.
 */
using UnityEngine;

public class IdleSceneLoader : MonoBehaviour
{
}
