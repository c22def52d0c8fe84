// Stand-in for the namespace Holoville.HOTween.Core (imported by the game, used by no name).
// Holds the hidden MonoBehaviour that drives the HOTween stand-in every frame.
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal sealed class HOTweenDriver : MonoBehaviour
    {
        void Update() { HOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime); }
    }
}
