// Stand-in for Unity's renderers (UnityEngine: Renderer, MeshRenderer, LineRenderer, TextMesh,
// Skybox): they keep what they would draw (materials, line points, text); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        // The materials as set in the Inspector (shared with other renderers until read through
        // material/materials, which give this renderer its own copies).
        Material[] mats = new Material[0];

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return mats.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) Own(i);
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; }
        }

        // Replaces slot i by this renderer's own copy, made once, and returns it.
        Material Own(int i)
        {
            if (mats[i] != null && !ReferenceEquals(mats[i].owner, this))
            {
                Material copy = new Material(mats[i]);
                copy.name = mats[i].name + " (Instance)";
                copy.owner = this;
                mats[i] = copy;
            }
            return mats[i];
        }

        // Seen by a camera: enabled, on an active object, its position inside an enabled camera's view.
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy && Camera.AnySees(transform.position); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }

        public Vector3 GetPosition(int index) { return points[index]; }

        // Sets the first positionCount points (the count is set beforehand, as in Unity).
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }
}
