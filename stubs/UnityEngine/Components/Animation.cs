// Stand-in for Unity's Animator and ParticleSystem (UnityEngine): they keep their state
// (parameters; playing and alive flags); nothing is animated or emitted.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The bool parameters set so far (lists, so that a copy made by Instantiate has its own).
        List<string> boolNames = new List<string>();
        List<bool> boolValues = new List<bool>();

        public void SetBool(string name, bool value)
        {
            int i = boolNames.IndexOf(name);
            if (i < 0) { boolNames.Add(name); boolValues.Add(value); }
            else boolValues[i] = value;
        }

        public bool GetBool(string name)
        {
            int i = boolNames.IndexOf(name);
            return i >= 0 && boolValues[i];
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        bool alive;

        public bool isPlaying { get { return playing; } }

        public bool isStopped { get { return !IsAlive(); } }

        // Whether it has particles: while it plays, and after Stop until Clear.
        public bool IsAlive() { return playing || alive; }

        public void Play()
        {
            playing = true;
            alive = true;
        }

        // Stops emitting; particles already out stay until Clear.
        public void Stop() { playing = false; }

        public void Clear() { alive = false; }
    }
}
