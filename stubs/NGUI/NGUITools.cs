// Stand-in for NGUI's NGUITools: SetActive as the game calls it.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Sets the object's active state; a missing object is ignored.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }
}
