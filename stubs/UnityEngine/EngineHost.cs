// Stand-in for the Unity player loop: the host's entry. The host builds objects, then runs frames:
//   EngineHost.Frames(n, dt)  each frame: Time advances by dt*timeScale; pending Awake/Start;
//   FixedUpdate and the physics step (per fixedDeltaTime of scaled time); Update; coroutines; FrameTick; LateUpdate;
//   end-of-frame destroys; OnBecameInvisible (rendering's part); input "down"/"up" flags cleared.
// Prefabs outside the scene: EngineHost.MakeAsset(new GameObject("X")) takes an object (and its
// children) out of the scene without messages; add components after, so no Awake runs. Such an
// asset is never active, not found by Find/FindObjectOfType; Instantiate makes live copies.
// Engine state is static: one scene, one thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static bool quit;

        // Raised every frame after Update (and coroutines) with Time.deltaTime.
        public static event Action<float> FrameTick;
        public static string SceneName { get; set; } = "";
        public static Dictionary<string, Action> SceneBuilders => builders;
        public static bool QuitRequested => quit;
        public static IEnumerable<GameObject> Roots => Engine.roots.ToArray();

        public static void Frames(int n, float dt = 0.02f)
        {
            for (int i = 0; i < n; i++) Engine.Frame(dt, FrameTick);
        }

        public static GameObject MakeAsset(GameObject go)
        {
            go.tr.Detach();
            go.tr.parentT = null;
            go.asset = true;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) { mb.enableSent = false; mb.StopAllCoroutines(); }
            return go;
        }

        // Destroys everything (DontDestroyOnLoad too) and resets Time, Input, the scene name,
        // the Resources cache and the quit flag. FrameTick handlers stay.
        public static void Reset()
        {
            foreach (GameObject g in Engine.roots.ToArray()) Engine.DestroyNow(g);
            foreach (GameObject g in Engine.roots.ToArray()) Engine.MarkDestroyed(g);   // made by OnDestroy handlers
            Engine.roots.Clear(); Engine.behaviours.Clear(); Engine.coroutines.Clear(); Engine.destroyQueue.Clear();
            Time.Reset(); Input.Reset(); Resources.Reset(); Engine.fixedTime = 0;
            SceneName = "";
            quit = false;
        }
    }

    // The scene and the player loop behind EngineHost.
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();

        internal static void Frame(float dt, Action<float> tick)
        {
            Time.Advance(dt);
            RunStarts();
            double fixedStep = Time.fixedDeltaTime;
            while (fixedStep > 0 && fixedTime + fixedStep <= Time.now + 1e-6)
            {
                fixedTime += fixedStep;
                Time.inFixed = true;
                try { Each("FixedUpdate"); Rigidbody.Step((float)fixedStep); } finally { Time.inFixed = false; }
            }
            RunStarts();
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray()) if (c.Ready()) c.Step();
            tick?.Invoke(Time.deltaTime);
            Each("LateUpdate");
            while (true)
            {
                var due = destroyQueue.FindAll(d => d.due <= Time.time);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
            BecameInvisible();
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }
        internal static double fixedTime;

        // The renderers (on objects with scripts) that a camera saw at the end of the last frame.
        static HashSet<Renderer> seen = new HashSet<Renderer>();

        // OnBecameInvisible to the scripts of an object whose renderer a camera saw at the end of
        // the last frame and sees no more, once per change, as Unity does when it renders.
        static void BecameInvisible()
        {
            var now = new HashSet<Renderer>();
            foreach (GameObject g in new List<GameObject>(ActiveObjects()))
                foreach (Component c in g.comps.ToArray())
                {
                    if (!(c is Renderer r) || r.destroyed || !g.comps.Exists(s => s is MonoBehaviour)) continue;
                    if (r.isVisible) now.Add(r);
                    else if (seen.Contains(r)) g.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
            seen = now;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start", null, false); }
        }
        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, message, null, false);
        }

        internal static Component NewComponent(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.comps.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }

        // Active objects of the scene, depth first in sibling order.
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].tr);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.go.destroyed || !t.go.activeSelf) continue;
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in ActiveObjects())
            {
                if (type.IsInstanceOfType(g)) yield return g;
                else foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // After a change of activeSelf or parent: the messages for a change of activeInHierarchy.
        internal static void ActiveChanged(GameObject g, bool before)
        {
            bool after = g.activeInHierarchy;
            if (!before && after) Activated(g);
            else if (before && !after) Deactivated(g);
        }
        static void Activated(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Wake();
            }
            foreach (Transform ch in g.tr.children.ToArray())
                if (ch.parentT == g.tr && ch.go.activeInHierarchy) Activated(ch.go);
        }
        static void Deactivated(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) { mb.Disable(); mb.StopAllCoroutines(); }
            foreach (Transform ch in g.tr.children.ToArray())
                if (ch.go.activeSelf) Deactivated(ch.go);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                SendDestroy(g);
                if (g.destroyed) return;
                g.tr.Detach();
                MarkDestroyed(g);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the game object instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Disable();
                    mb.StopAllCoroutines();
                    if (mb.awoken) Send(mb, "OnDestroy", null, false);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        static void SendDestroy(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { mb.StopAllCoroutines(); if (mb.awoken) Send(mb, "OnDestroy", null, false); }
            foreach (Transform ch in g.tr.children.ToArray()) SendDestroy(ch.go);
        }
        internal static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
            foreach (Transform ch in g.tr.children) MarkDestroyed(ch.go);
            roots.Remove(g);
        }

        // Messages: methods of the script's own classes (private too), with no parameter or one.
        static readonly Dictionary<(Type, string), (MethodInfo m, Type param)[]> methods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
        static (MethodInfo m, Type param)[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<(MethodInfo, Type)>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition) list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
                }
            return methods[(type, name)] = list.ToArray();
        }
        // Calls the message on mb; hasArg: value is offered to a one-parameter method (a method
        // without parameters takes it too). An IEnumerator result runs as a coroutine. Exceptions are logged.
        internal static bool Send(MonoBehaviour mb, string name, object value, bool hasArg)
        {
            MethodInfo one = null, zero = null;
            foreach (var (m, param) in Methods(mb.GetType(), name))
            {
                if (param == null) zero ??= m;
                else if (hasArg && one == null && (value == null ? !param.IsValueType : param.IsInstanceOfType(value))) one = m;
            }
            MethodInfo pick = value != null ? one ?? zero : zero ?? one;
            if (pick == null) return false;
            try
            {
                object r = pick.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, pick == one ? new[] { value } : null, null);
                if (r is IEnumerator e && !mb.destroyed && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        // Instantiate: copies an object with its children and components; references inside the
        // copied tree point to the copies.
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return original.ShallowCopy();
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.tr;
            t.parentT = parent;
            copy.asset = false;
            if (parent != null) parent.children.Add(t); else roots.Add(copy);
            if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent == null || worldStays)
            {
                t.position = src.tr.position; t.rotation = src.tr.rotation;
                Vector3 ws = src.tr.lossyScale, ps = parent == null ? Vector3.one : parent.lossyScale;
                t.localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            if (copy.activeInHierarchy) Activated(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer };
            g.active = s.active;
            map[s] = g; map[s.tr] = g.tr;
            g.tr.localPosition = s.tr.localPosition; g.tr.localRotation = s.tr.localRotation; g.tr.localScale = s.tr.localScale;
            foreach (Component c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = NewComponent(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
            }
            foreach (Transform ch in s.tr.children)
            {
                GameObject cg = CopyTree(ch.go, map);
                cg.tr.parentT = g.tr; cg.asset = false;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        // What Unity serializes: a script's public or [SerializeField] fields of serializable types;
        // for the engine's own components (this assembly) every field, their stored state.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!engine && (!Serialized(f) || !SerializableType(f.FieldType))) continue;
                    object v = f.GetValue(from);
                    if (v is Delegate) continue;
                    f.SetValue(to, Convert(v, map));
                }
        }
        static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)
                || (t.IsValueType && !t.IsGenericType) || UserSerializable(t);
        }
        // A [Serializable] class of the program's own (not a .NET collection).
        static bool UserSerializable(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        static object Convert(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Events.UnityEventBase _: return Activator.CreateInstance(v.GetType(), true);   // runtime listeners are not copied
                case Array a:
                    {
                        var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) n.SetValue(Convert(a.GetValue(i), map), i);
                        return n;
                    }
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var n = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) n.Add(Convert(e, map));
                        return n;
                    }
            }
            Type t = v.GetType();
            // [Serializable] classes and the engine's own (Dropdown.OptionData) are copied field by field.
            if (t.IsValueType || !(UserSerializable(t) || t.Assembly == typeof(Object).Assembly)) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Convert(f.GetValue(v), map));
            return copy;
        }
    }
}
