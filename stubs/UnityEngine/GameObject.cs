// Stand-in for UnityEngine.GameObject: a node of the scene tree with its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        internal bool asset;   // a root that is not in the scene (prefab): never active in hierarchy
        internal bool keep;    // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        // A detached object is made outside the scene (a prefab or a copy still being built).
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            asset = detached;
            if (!detached) Engine.roots.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (tr.parentT != null ? tr.parentT.go.activeInHierarchy : !asset);
        // activeSelf up the chain, ignoring whether the root is in the scene (prefabs too).
        internal bool ActiveTree => active && (tr.parentT == null || tr.parentT.go.ActiveTree);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Engine.NewComponent(this, type);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (T t in InChildren<T>(includeInactive)) return t;
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => new List<T>(InChildren<T>(includeInactive)).ToArray();
        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !ActiveTree) yield break;
            foreach (Component c in comps.ToArray()) if (!c.destroyed && c is T t) yield return t;
            foreach (Transform ch in tr.children.ToArray())
                foreach (T t in ch.go.InChildren<T>(includeInactive)) yield return t;
        }

        // Calls the method on every MonoBehaviour of this object (private ones too). Inactive
        // objects get nothing, like Unity.
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Engine.Send(mb, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // The first active object with that name; "a/b" follows a path ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in Engine.ActiveObjects())
            {
                if (g.name != parts[0] || (name.StartsWith("/") && g.tr.parentT != null)) continue;
                Transform t = g.tr;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform ch in t.children) if (ch.go.name == parts[i] && ch.go.activeSelf) { next = ch; break; }
                    t = next;
                }
                if (t != null) return t.go;
            }
            return null;
        }
    }
}
