// Stand-in for Dreamteck Splines' SplineFollower: moves its object along a path at followSpeed.
using System.Collections.Generic;
using UnityEngine;

namespace Dreamteck.Splines
{
    /// <summary>
    /// The path is the points the scene gives (the spline the Unity scene holds), in world space,
    /// closed when `closed` is set; without points it is a straight line of `length` units along
    /// the object's forward direction, starting where the object was made. Each frame the object
    /// moves followSpeed units per second along it (backwards for a negative speed); it stops at
    /// either end, or on a closed path goes round again.
    /// </summary>
    public class SplineFollower : MonoBehaviour
    {
        public float followSpeed;
        /// <summary>Length of the straight path in world units.</summary>
        public float length = 100f;
        /// <summary>The path's points; null: the straight path.</summary>
        public List<Vector3> points;
        /// <summary>Whether the path goes on from its last point back to its first.</summary>
        public bool closed;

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
            double total = Length();
            if (points != null && closed) distance = (distance % total + total) % total;
            if (distance < 0d) distance = 0d;
            if (distance > total) distance = total;
            Place();
        }

        /// <summary>Puts the object back at that share (0..1) of the path.</summary>
        public void Restart(double startPosition)
        {
            distance = startPosition * Length();
            Place();
        }

        // The path's corners in order, the first again at the end of a closed path.
        private List<Vector3> Corners()
        {
            var corners = new List<Vector3>(points);
            if (closed) corners.Add(points[0]);
            return corners;
        }

        private double Length()
        {
            if (points == null) return length;
            List<Vector3> corners = Corners();
            double total = 0d;
            for (int i = 1; i < corners.Count; i++) total += Vector3.Distance(corners[i - 1], corners[i]);
            return total;
        }

        private void Place()
        {
            if (points == null)
            {
                transform.position = origin + direction * (float)distance;
                return;
            }
            List<Vector3> corners = Corners();
            double left = distance;
            for (int i = 1; i < corners.Count; i++)
            {
                float segment = Vector3.Distance(corners[i - 1], corners[i]);
                if (left <= segment || i == corners.Count - 1)
                {
                    transform.position = Vector3.Lerp(corners[i - 1], corners[i], segment > 0f ? (float)(left / segment) : 0f);
                    return;
                }
                left -= segment;
            }
            transform.position = corners[0];
        }
    }
}
