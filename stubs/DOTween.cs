// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement that the
// engine stand-in's frames update. Only the calls the game's scripts make are here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, InBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    /// <summary>Moves a vector of floats from where it was to an end value over its duration.</summary>
    public class Tween
    {
        internal object target;
        internal float[] start, change;
        internal Action<float[]> apply;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;

        /// <summary>Advances the tween; returns false once it has completed.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            int loop = duration <= 0f ? loops : (int)(elapsed / duration);
            bool done = loops != -1 && loop >= loops;
            float t = done ? 1f : (elapsed - loop * duration) / duration;
            int whole = done ? loops - 1 : loop;
            float e = Eased(t);
            // LoopType.Yoyo plays like Restart in this stub, with each loop running forward again,
            // unlike DOTween, where every other loop of a Yoyo tween runs backward.
            apply(start.Select((s, i) => s + change[i] * (loopType == LoopType.Incremental ? whole + e : e)).ToArray());
            if (done) onComplete?.Invoke();
            return !done;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                default: return t * (2f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(object target, float[] from, float[] to, Action<float[]> apply, float duration)
        {
            var t = new Tweener { target = target, start = from, change = to.Select((v, i) => v - from[i]).ToArray(), apply = apply, duration = duration };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(null, new[] { getter() }, new[] { endValue }, v => setter(v[0]), duration);

        /// <summary>Stops the tweens of target without completing them.</summary>
        public static int Kill(object target)
        {
            var hit = tweens.Where(t => Equals(t.target, target)).ToList();
            foreach (var t in hit) t.killed = true;
            tweens.RemoveAll(t => t.killed);
            return hit.Count;
        }

        internal static void KillAll() { tweens.Clear(); }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) t.killed = true;
                else if (!t.Advance(dt)) t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Add(target, new[] { target.anchoredPosition.x, target.anchoredPosition.y }, new[] { endValue.x, endValue.y },
                v => target.anchoredPosition = new Vector2(v[0], v[1]), duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, Floats(target.localPosition), Floats(endValue), v => target.localPosition = new Vector3(v[0], v[1], v[2]), duration);

        /// <summary>
        /// The mode is ignored and the Euler angles are interpolated one by one, unlike DOTween,
        /// whose Fast mode turns by the shortest rotation.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Add(target, Floats(target.localEulerAngles), Floats(endValue), v => target.localEulerAngles = new Vector3(v[0], v[1], v[2]), duration);

        public static int DOKill(this Component target) => DOTween.Kill(target);

        static float[] Floats(Vector3 v) => new[] { v.x, v.y, v.z };
    }
}
