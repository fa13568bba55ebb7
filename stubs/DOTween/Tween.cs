// Stand-in for DOTween (DG.Tweening): the transform tweens the scripts start, with OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Called once when a tween reaches its end.</summary>
    public delegate void TweenCallback();

    /// <summary>
    /// A running tween: every frame (EngineHost.FrameTick) it moves its value linearly from where
    /// it started to the end value over the duration, lands exactly on the end value and then
    /// calls OnComplete once. A tween whose target is destroyed is dropped without completing.
    /// </summary>
    public class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            EngineHost.FrameTick += Advance;
        }

        private readonly Transform target;
        private readonly float duration;
        private readonly System.Action<float> apply;
        private float elapsed;
        private TweenCallback onComplete;

        /// <param name="apply">sets the target's value for a share of the way from 0 to 1</param>
        internal Tween(Transform target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        private static void Advance(float deltaTime)
        {
            // A copy, because a completion callback may start new tweens.
            foreach (Tween tween in running.ToArray())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                if (tween.elapsed < tween.duration)
                {
                    tween.apply(tween.elapsed / tween.duration);
                    continue;
                }
                tween.apply(1f);
                running.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, System.Action<float> apply)
            : base(target, duration, apply)
        {
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position to endValue in duration seconds.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, delegate (float t)
            {
                target.position = t >= 1f ? endValue : Vector3.Lerp(start, endValue, t);
            });
        }

        /// <summary>Moves the local x to endValue in duration seconds; local y and z are left as they are.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.x;
            return new Tweener(target, duration, delegate (float t)
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(t >= 1f ? endValue : start + (endValue - start) * t, p.y, p.z);
            });
        }
    }
}
