// Stand-in for the PSDK component PSDKGameLevelData (global namespace): the game only adds it.
using UnityEngine;

public class PSDKGameLevelData : MonoBehaviour
{
}
