// Stand-in for the virtual-controls kit's VCAnalogJoystickBase: joysticks found by name with GetInstance
// (the vcName field if set, else the GameObject's name; from Awake until destroyed); the host sets the axes.
using System.Collections.Generic;
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
    static readonly List<VCAnalogJoystickBase> instances = new List<VCAnalogJoystickBase>();
    static VCAnalogJoystickBase() { Host.Resetting += () => instances.Clear(); }

    public string vcName = "";

    public float AxisX { get; private set; }
    public float AxisY { get; private set; }

    public static VCAnalogJoystickBase GetInstance(string name)
    {
        foreach (var j in instances)
            if (j && (string.IsNullOrEmpty(j.vcName) ? j.gameObject.name : j.vcName) == name) return j;
        return null;
    }

    protected virtual void Awake() { if (!instances.Contains(this)) instances.Add(this); }
    protected virtual void OnDestroy() { instances.Remove(this); }

    /// <summary>Host: the axes read from now on, until changed.</summary>
    public void SetAxes(float x, float y) { AxisX = x; AxisY = y; }
}
