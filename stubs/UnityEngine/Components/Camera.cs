// Stand-in for Unity's Camera (UnityEngine): a pinhole perspective projection from the camera's
// transform (looking along its forward, vertical fieldOfView) onto a Screen.width x Screen.height
// screen; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.Works && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        bool Works { get { return enabled && gameObject.activeInHierarchy; } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

        float Aspect { get { return Screen.width / (float)Screen.height; } }

        // World point -> screen pixels (x, y) and depth along the camera's forward (z).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = local.x / (local.z * TanHalf * Aspect);
            float y = local.y / (local.z * TanHalf);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
        }

        // Screen pixels (x, y) at depth z along the camera's forward -> world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float x = (position.x / Screen.width * 2f - 1f) * TanHalf * Aspect * z;
            float y = (position.y / Screen.height * 2f - 1f) * TanHalf * z;
            return transform.position + transform.rotation * new Vector3(x, y, z);
        }

        // The ray from the camera through a screen point, starting on the near clip plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }

        // Whether a point lies inside the view of some enabled camera on an active object.
        internal static bool AnySees(Vector3 point)
        {
            foreach (Camera c in FindObjectsOfType<Camera>())
            {
                if (!c.Works) continue;
                Vector3 s = c.WorldToScreenPoint(point);
                if (s.z >= c.nearClipPlane && s.z <= c.farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
                    return true;
            }
            return false;
        }
    }
}
