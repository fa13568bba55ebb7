// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject;
// a MonoBehaviour gets Unity's messages (Awake, OnEnable, Start, Update...) and runs coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && !destroyed && go.activeInHierarchy)
                {
                    if (value) mb.Wake();
                    else mb.Disable();
                }
            }
        }
        public bool isActiveAndEnabled => enabledFlag && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started;

        // Awake once, then OnEnable if enabled (the object is active in the hierarchy).
        internal void Wake()
        {
            if (!awoken) { awoken = true; Engine.Send(this, "Awake", null, false); }
            if (enabledFlag && !enableSent && !destroyed && go.activeInHierarchy) { enableSent = true; Engine.Send(this, "OnEnable", null, false); }
        }
        internal void Disable()
        {
            if (!enableSent) return;
            enableSent = false;
            Engine.Send(this, "OnDisable", null, false);
        }

        // Runs the routine at once up to its first yield; null if the object is inactive.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
        }
    }
}
