// Stand-in for Unity's water assets (UnityStandardAssets.Water.WaterBase): empty; only RequireComponent names it.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour { }
}
