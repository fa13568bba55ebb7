// Stand-in for Unity's physics (UnityEngine: Collider, BoxCollider, Collision, ContactPoint, Ray,
// RaycastHit, Physics.Raycast, Rigidbody, ForceMode). Raycasts are real (against enabled
// BoxColliders on active objects); a non-kinematic body moves by its velocity, nothing else is
// simulated (no gravity, no collisions). Contacts and triggers are delivered by the host with SendMessage.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = new Vector3(0, 0, 0);
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct ContactPoint
    {
        public Vector3 point;

        public ContactPoint(Vector3 point) { this.point = point; }
    }

    // What OnCollisionEnter receives: the other object, its collider and the contact points.
    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public Collider collider { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts { get; private set; }

        public Collision(GameObject other, params ContactPoint[] contacts)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
            this.contacts = contacts;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        // The nearest enabled BoxCollider on an active object that the ray enters within maxDistance
        // (a box around the ray's origin is not hit, as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy) continue;
                float t = Enter(box, ray);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.collider = box;
                    hitInfo.distance = t;
                    hitInfo.point = ray.GetPoint(t);
                }
            }
            return found;
        }

        // Distance along the ray to where it enters the box (oriented and scaled by its transform),
        // or -1 when it misses or starts inside.
        static float Enter(BoxCollider box, Ray ray)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float[] hs = { Math.Abs(box.size.x) * 0.5f, Math.Abs(box.size.y) * 0.5f, Math.Abs(box.size.z) * 0.5f };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(ds[a]) < 1e-9f)
                {
                    if (os[a] < -hs[a] || os[a] > hs[a]) return -1;
                    continue;
                }
                float t1 = (-hs[a] - os[a]) / ds[a], t2 = (hs[a] - os[a]) / ds[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    // A body's state; a force changes its velocity as one physics step would, nothing moves it.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        // The physics step after FixedUpdate: a non-kinematic body moves by its velocity (no gravity, no collisions).
        internal static void Step(float dt)
        {
            foreach (Object o in Engine.FindAll(typeof(Rigidbody)))
            {
                var body = (Rigidbody)o;
                if (!body.isKinematic && body.velocity != Vector3.zero) body.transform.position += body.velocity * dt;
            }
        }
    }
}
