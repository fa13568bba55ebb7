// Stand-in for Dreamteck Splines' SplineFollower: moves its object along a path at followSpeed.
using UnityEngine;

namespace Dreamteck.Splines
{
    /// <summary>
    /// The path is a straight line of `length` units along the object's forward direction,
    /// starting where the object was made. Each frame the object moves followSpeed units per
    /// second along it (backwards for a negative speed) and stops at either end.
    /// </summary>
    public class SplineFollower : MonoBehaviour
    {
        public float followSpeed;
        /// <summary>Length of the path in world units.</summary>
        public float length = 100f;

        private Vector3 origin;
        private Vector3 direction;
        private double distance;

        void Awake()
        {
            origin = transform.position;
            direction = transform.forward;
        }

        void Update()
        {
            if (followSpeed == 0f) return;
            distance += followSpeed * Time.deltaTime;
            if (distance < 0d) distance = 0d;
            if (distance > length) distance = length;
            Place();
        }

        /// <summary>Puts the object back at that share (0..1) of the path.</summary>
        public void Restart(double startPosition)
        {
            distance = startPosition * length;
            Place();
        }

        private void Place()
        {
            transform.position = origin + direction * (float)distance;
        }
    }
}
