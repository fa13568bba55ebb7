// Stand-in for the ZED SDK's body data (namespace sl): one tracked person's skeleton.
using UnityEngine;

namespace sl
{
    public struct ObjectDataSDK
    {
        /// <summary>Joint positions in ZED joint order (3 head, 5/12 shoulders, 6/13 elbows, 7/14 wrists).</summary>
        public Vector3[] skeletonJointPosition;
    }
}
