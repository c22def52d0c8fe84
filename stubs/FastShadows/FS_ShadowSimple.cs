// Stand-in for Fast Shadows' FS_ShadowSimple: a Behaviour whose only used member is enabled.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
}
