// Stand-in for DOTween (DG.Tweening): the tweens the scripts start, moving their values over time and calling their completions.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, OutElastic }

    public enum UpdateType { Normal, Late, Fixed }

    public class Tween
    {
        public TweenCallback onComplete;

        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool unscaled, started, killed;
        internal Action begin;
        internal Action<float> apply;

        internal void Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(t >= 1f ? 1f : Eased(t));
            if (t < 1f) return;
            killed = true;
            onComplete?.Invoke();
        }

        float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.OutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Called by the player loop: Normal tweens each frame (unscaled ones in real time), Fixed ones each fixed step.</summary>
        internal static void Tick(UpdateType type, float dt, float unscaledDt)
        {
            foreach (var tween in tweens.ToArray())
            {
                // Any type other than Fixed, including Late, runs on the per-frame tick here. Real
                // DOTween updates Late tweens in LateUpdate instead.
                if (tween.killed || (type == UpdateType.Fixed) != (tween.updateType == UpdateType.Fixed)) continue;
                // Safe mode: a tween whose target is gone ends without its callbacks.
                if (tween.target is UnityEngine.Object o && o == null) tween.killed = true;
                else tween.Advance(tween.unscaled ? unscaledDt : dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, Func<T, float, T> blend, float duration)
        {
            var tween = new Tweener { target = target, duration = duration };
            T from = default(T);
            tween.begin = () => from = getter();
            tween.apply = t => setter(blend(from, t));
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener Float(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return To(target, getter, setter, (from, t) => from + (end - from) * t, duration);
        }

        internal static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return To(target, getter, setter, (from, t) => Vector3.LerpUnclamped(from, end, t), duration);
        }

        internal static Tweener Colour(object target, Func<Color> getter, Action<Color> setter, Color end, float duration)
        {
            return To(target, getter, setter, (from, t) => from + (end - from) * t, duration);
        }

        internal static void Kill(object target)
        {
            foreach (var tween in tweens) if (ReferenceEquals(tween.target, target)) tween.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType type) where T : Tween { t.updateType = type; return t; }

        /// <summary>Replaces the completion callback; callers add more with onComplete +=.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(Vector3.one * end, duration); }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return DOTween.Vector(t, () => t.position, v => t.position = v, end, duration);
        }

        public static Tweener DOMoveX(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end, duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
        {
            return DOTween.Vector(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration);
        }

        /// <summary>Shakes around where it began, less and less, and ends there.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // In this stub, randomness, snapping and fadeOut are ignored: the shake follows a
            // fixed sine, x against -y, always fading over time. Real DOTween shakes in random
            // directions governed by randomness and only fades when fadeOut is true.
            var tween = DOTween.To(t, () => t.position, v => t.position = v, (from, k) =>
            {
                if (k >= 1f) return from;
                float wave = (float)Math.Sin(k * vibrato * Math.PI) * (1 - k);
                return from + Vector3.Scale(strength, new Vector3(wave, -wave, 0));
            }, duration);
            tween.SetEase(Ease.Linear);
            return tween;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration)
        {
            return DOTween.Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
        }

        public static Tweener DOColor(this Graphic g, Color end, float duration)
        {
            return DOTween.Colour(g, () => g.color, c => g.color = c, end, duration);
        }

        public static Tweener DOColor(this Material m, Color end, float duration)
        {
            return DOTween.Colour(m, () => m.color, c => m.color = c, end, duration);
        }

        public static Tweener DOColor(this Camera cam, Color end, float duration)
        {
            return DOTween.Colour(cam, () => cam.backgroundColor, c => cam.backgroundColor = c, end, duration);
        }

        public static Tweener DOMoveX(this Rigidbody body, float end, float duration)
        {
            return DOTween.Float(body, () => body.position.x, x => body.MovePosition(new Vector3(x, body.position.y, body.position.z)), end, duration);
        }

        public static Tweener DOTime(this TrailRenderer trail, float end, float duration)
        {
            return DOTween.Float(trail, () => trail.time, v => trail.time = v, end, duration);
        }

        public static void DOKill(this Component target) { DOTween.Kill(target); }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Only the namespace is used (a using in RewardedVideoManager).</summary>
    internal static class PluginsNamespace { }
}
