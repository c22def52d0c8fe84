// Stand-in for Daikon Forge GUI's dfPanel: a plain component holding IsVisible.
using UnityEngine;

public class dfPanel : MonoBehaviour
{
    public bool IsVisible { get; set; } = true;
}
