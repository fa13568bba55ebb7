using System;
using System.Collections.Generic;
using UnityEngine;

namespace tg42
{
    /// <summary>
    /// Runs timer events: each fires its callback every `interval` seconds, `repeat` times, then
    /// is removed. Callers pass repeat 1 for once and uint.MaxValue for "as long as it runs", so
    /// repeat is a plain count (0 would fire once, like 1). The object argument (callers pass null)
    /// is user data handed to the callback in Timer.userData. The bool is ignoreTimeScale: false
    /// (what callers pass) counts Time.deltaTime, so timers stop while Time.timeScale is 0; true
    /// counts Time.unscaledDeltaTime. A timer whose owner is destroyed is dropped. At most one
    /// firing per timer per frame.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        public static TimerManager inst;

        private readonly List<Timer> timers = new List<Timer>();
        private int nextId = 1;

        private void Awake()
        {
            inst = this;
        }

        public int AddTimerEvent(GameObject owner, float interval, object userData, Action<Timer> callBack,
            uint repeat, bool ignoreTimeScale)
        {
            Timer timer = new Timer();
            timer.id = nextId++;
            timer.owner = owner;
            timer.interval = interval;
            timer.userData = userData;
            timer.callBack = callBack;
            timer.repeat = repeat;
            timer.ignoreTimeScale = ignoreTimeScale;
            timers.Add(timer);
            return timer.id;
        }

        /// <summary>
        /// Like AddTimerEvent; a running timer of the same name is removed first, so a name runs once.
        /// </summary>
        public int AddNamedTimerEvent(GameObject owner, string name, float time, object userData,
            Action<Timer> callBack, uint repeat, bool ignoreTimeScale)
        {
            timers.RemoveAll(t => t.name == name);
            int id = AddTimerEvent(owner, time, userData, callBack, repeat, ignoreTimeScale);
            timers[timers.Count - 1].name = name;
            return id;
        }

        public void RemoveTimerEvent(int id)
        {
            timers.RemoveAll(t => t.id == id);
        }

        void Update()
        {
            // A copy, so callbacks may add or remove timers.
            foreach (Timer timer in timers.ToArray())
            {
                if (!timers.Contains(timer))
                    continue;
                if (timer.owner == null)
                {
                    timers.Remove(timer);
                    continue;
                }
                timer.elapsed += timer.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (timer.elapsed < timer.interval)
                    continue;
                timer.elapsed -= timer.interval;
                timer.count++;
                if (timer.count >= timer.repeat)
                    timers.Remove(timer);
                timer.callBack(timer);
            }
        }
    }
}
