// Stand-in for DOTween (DG.Tweening): tweens move their values linearly, frame by frame. A driver
// object of the stand-in's own in the scene runs them, so a scene reload drops them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed, delay;
        int loops = 1;
        bool yoyo, unscaled;
        Action onComplete;
        internal bool killed;

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        public void Kill() => killed = true;

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        // Every tween here is linear.
        public Tween SetEase(Ease ease) => this;

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal void Step()
        {
            var dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0)
            {
                delay -= dt;
                return;
            }
            elapsed += dt;
            var loop = (int)(elapsed / duration);
            // -1 loops forever.
            var done = loops >= 0 && loop >= loops;
            if (done) loop = loops - 1;
            var t = done ? 1 : elapsed / duration - loop;
            apply(yoyo && loop % 2 == 1 ? 1 - t : t);
            if (!done) return;
            killed = true;
            onComplete?.Invoke();
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (current == null) current = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            current.tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.killed) tween.Step();
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class DOTween
    {
        public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            var from = getter();
            return new Tween(duration, t => setter(new Color(from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t)));
        }

        public static Tween ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            var to = getter();
            to.a = endValue;
            return To(getter, setter, to, duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return new Tween(duration, t => target.localScale = from + (endValue - from) * t);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var from = target.localPosition.y;
            return new Tween(duration, t =>
            {
                var p = target.localPosition;
                p.y = from + (endValue - from) * t;
                target.localPosition = p;
            });
        }
    }
}
