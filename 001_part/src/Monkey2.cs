/*
 * Looks up its Animator at start and logs a warning with the animator's name if one is found;
 * Update does nothing.
 */
using UnityEngine;

public class Monkey2 : MonoBehaviour
{
    protected Animator animator;

    // Use this for initialization
    private void Start ()
    {
        animator = GetComponent<Animator>();
        if (animator)
        {
            Debug.LogWarning("*** > " + animator.name);
        }
    }

    // Update is called once per frame
    private void Update ()
    {}
}
