// Stand-in for UnityEngine.Transform: the pose (local position, rotation, scale) and the place in
// the tree; world values are composed up the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Local point of this transform to world.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = (parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition;
            q = Quaternion.Inverse(localRotation) * q;
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        // Moves along this transform's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;
        // Turns about an axis given in this transform's own axes.
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException from the list here, unlike Unity, which
        /// throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        // The children (as they are now).
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Moves this object under p (null: the scene root); worldPositionStays keeps the world pose.
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT) && (p != null || !go.asset)) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool before = go.activeInHierarchy;
            Detach();
            parentT = p;
            if (p == null) go.asset = false;
            Attach();
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            Engine.ActiveChanged(go, before);
        }

        internal void Detach() { if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go); }
        void Attach() { if (parentT != null) parentT.children.Add(this); else if (!go.asset) Engine.roots.Add(go); }

        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.roots.IndexOf(go);
        public void SetSiblingIndex(int index)
        {
            if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this); }
            else if (Engine.roots.Remove(go)) Engine.roots.Insert(Mathf.Clamp(index, 0, Engine.roots.Count), go);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // A child by name, or a path of names "a/b" (inactive children too).
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in t.children) if (ch.go.name == part) { next = ch; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }
    }
}
