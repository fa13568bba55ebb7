// Stand-in for Space Graphics Toolkit's SgtHelper: creating a GameObject with a given pose.
using UnityEngine;

namespace SpaceGraphicsToolkit
{
    public static class SgtHelper
    {
        /// <summary>
        /// Makes an active GameObject on that layer under parent (null: at the root). With
        /// poseIsLocal the pose is taken relative to parent, else in world space.
        /// </summary>
        public static GameObject CreateGameObject(string name, int layer, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale, bool poseIsLocal)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.layer = layer;
            Transform transform = gameObject.transform;
            transform.SetParent(parent);
            if (poseIsLocal)
            {
                transform.localPosition = localPosition;
                transform.localRotation = localRotation;
            }
            else
            {
                transform.position = localPosition;
                transform.rotation = localRotation;
            }
            transform.localScale = localScale;
            return gameObject;
        }
    }
}
