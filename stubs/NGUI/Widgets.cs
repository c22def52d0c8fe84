// Stand-in for NGUI's widget components (UIWidget, UILabel, UISprite, UIPanel, UIAnchor): plain components
// holding the values the game sets and tweens by name; nothing is drawn and anchors move nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIAnchor : MonoBehaviour
{
    // A field, not a property: the game writes relativeOffset.y directly.
    public Vector2 relativeOffset;
}
