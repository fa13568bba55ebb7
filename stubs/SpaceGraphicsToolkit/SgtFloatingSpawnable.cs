// Stand-in for Space Graphics Toolkit's SgtFloatingSpawnable: a prefab component that spawn lists hold.
using UnityEngine;

namespace SpaceGraphicsToolkit
{
    public class SgtFloatingSpawnable : MonoBehaviour
    {
    }
}
