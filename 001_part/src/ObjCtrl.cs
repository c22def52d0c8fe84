/*
 * Each frame, makes the renderers of this object and its children match the visible flag, touching
 * them only when the flag changes, and destroys the object once destroy is set.
 */
using UnityEngine;

public class ObjCtrl : MonoBehaviour
{
    private bool objIsVisible;
    public bool destroy = false;
    public bool visible = true;

    void Start ()
    {
        // Starts as the opposite of visible so the first Show call always applies the starting
        // state.
        objIsVisible = !visible;
        Show(visible);
        if (destroy)
            Destroy(gameObject, 0);
    }

    void Update ()
    {
        Show(visible);
        if (destroy)
            Destroy(gameObject, 0);
    }
	
    public void Show(bool param)
    {
        if (objIsVisible != param)
        {
            Component[] renderers = GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer item in renderers)
            {
                item.enabled = param;
            }
            objIsVisible = param;
        }
    }

}
