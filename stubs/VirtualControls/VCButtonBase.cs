// Stand-in for the virtual-controls kit's VCButtonBase: buttons found by name with GetInstance, their press
// state driven by the host one frame at a time (Press, Release).
// Name: the vcName field if set, else the GameObject's name. A button is found from its Awake (a component on
// an active object) until it is destroyed or Host.Reset.
// Frames: after Press(), the next stepped frame sees Pressed and PressBeganThisFrame; after Release(), the next
// frame sees PressEndedThisFrame (Pressed false). Release() right after Press(), with no frame between, ends
// the press one frame after the press frame, so Press(); Release(); Host.Step(2) is a click.
// The flags hold for a whole frame (FixedUpdate, Update, LateUpdate alike) and clear with the next frame.
using System.Collections.Generic;
using UnityEngine;

public class VCButtonBase : MonoBehaviour
{
    static readonly List<VCButtonBase> instances = new List<VCButtonBase>();
    static VCButtonBase() { Host.Resetting += () => instances.Clear(); }

    public string vcName = "";
    public bool touchMustBeginOnCollider;

    int downFrame = -1, beganFrame = -1, upFrame = int.MaxValue;
    float downTime;
    bool wasColliding;

    public static VCButtonBase GetInstance(string name)
    {
        foreach (var b in instances)
            if (b && (string.IsNullOrEmpty(b.vcName) ? b.gameObject.name : b.vcName) == name) return b;
        return null;
    }

    protected virtual void Awake() { if (!instances.Contains(this)) instances.Add(this); }
    protected virtual void OnDestroy() { instances.Remove(this); }

    public bool Pressed => downFrame >= 0 && Time.frameCount >= downFrame && Time.frameCount < upFrame;
    public bool PressBeganThisFrame
    {
        get => beganFrame >= 0 && Time.frameCount == beganFrame;
        set => beganFrame = value ? Time.frameCount : -1;
    }
    public bool PressEndedThisFrame => Time.frameCount == upFrame;
    public bool TouchWasCollidingWhenPressEnded => wasColliding;
    /// <summary>Seconds (unscaled) the current press has lasted; 0 when not pressed.</summary>
    public float HoldTime => Pressed ? Time.realtimeSinceStartup - downTime : 0f;

    // ---- host ----
    /// <summary>Host: the touch goes down on this button; the next frame sees the press begin.</summary>
    public void Press()
    {
        downFrame = beganFrame = Time.frameCount + 1;
        upFrame = int.MaxValue;
        downTime = Time.realtimeSinceStartup;
        wasColliding = false;
        Debug.Log("VC: press " + name);
    }

    /// <summary>Host: the touch goes up, over the button or off it; the next frame (or the one after a press
    /// not yet seen) sees the press end.</summary>
    public void Release(bool colliding = true)
    {
        upFrame = downFrame > Time.frameCount ? downFrame + 1 : Time.frameCount + 1;
        wasColliding = colliding;
        Debug.Log("VC: release " + name + (colliding ? "" : " (off the button)"));
    }
}
