/*
 * Three sample behaviours: one destroys its object after a set lifetime, one fires a rigidbody
 * toward the mouse cursor when Fire1 is pressed, and one passes collision points and a countdown
 * to the renderer's material so a shield shader can show impacts. OnCollisionEnter starts the
 * countdown and Update runs it down to zero.
 */
using UnityEngine;

namespace TFHC_ForceShield_Shader_Sample
{
    public class ForceShieldDestroyBall : MonoBehaviour
    {
        public float lifetime = 5f;

        void Start()
        {
            Destroy(gameObject, lifetime);
        }
    }

    public class ForceShieldShootBall : MonoBehaviour
    {
        public Rigidbody bullet;
        public Transform origshoot;
        public float speed = 1000f;
        /// <summary>
        /// Depth in front of the main camera at which the mouse position becomes a world point;
        /// ScreenToWorldPoint reads the z component as that distance.
        /// </summary>
        float distance = 10f;
        void Update()
        {
            if (Input.GetButtonDown("Fire1"))
            {
                Vector3 mouseLocation = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
                mouseLocation = Camera.main.ScreenToWorldPoint(mouseLocation);
                // The bullet spawns at this object's position with no rotation; LookAt then turns
                // its forward axis toward the target, so the force pushes it at the cursor point.
                Rigidbody bulletchance = Instantiate(bullet, transform.position, Quaternion.identity);
                bulletchance.transform.LookAt(mouseLocation);
                bulletchance.AddForce(bulletchance.transform.forward * speed);
            }
        }
    }

    public class ForceShieldImpactDetection : MonoBehaviour
    {
        /// <summary>
        /// Counted in milliseconds, because Update subtracts deltaTime times 1000; a hit sets it to
        /// 500, about half a second.
        /// </summary>
        float hitTime;
        Material mat;

        void Start()
        {
            mat = GetComponent<Renderer>().material;
        }

        void Update()
        {
            if (hitTime > 0)
            {
                // At 60 fps about 16.7 is subtracted each frame, so 500 reaches zero after about
                // 30 frames; the clamp keeps the shader from ever getting a negative value.
                hitTime -= Time.deltaTime*1000;
                if (hitTime < 0)
                {
                    hitTime = 0;
                }
                mat.SetFloat("_HitTime", hitTime);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                // The contact is converted to the shield's local space; with several contacts each
                // one overwrites the last, so the final contact is what the shader sees.
                mat.SetVector("_HitPosition", transform.InverseTransformPoint(contact.point));
                hitTime = 500;
                mat.SetFloat("_HitTime", hitTime);
            }
        }
    }

}
