/*
 * Stand-in of the DOTween plug-in (DG.Tweening): DOScale and DORotate tweens on a Transform. A tween
 * starts at once, is advanced by the frame loop with Time.deltaTime, applies the eased value and
 * calls OnComplete once at its end; a tween whose target was destroyed is dropped. DOKill stops a
 * target's tweens without completing them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InOutCirc
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal float Eased(float t)
        {
            float u = 2f - 2f * t;
            return ease == Ease.Linear ? t
                : ease == Ease.InOutCirc ? (t < 0.5f ? 1f - (float)Math.Sqrt(1f - 4f * t * t) : 1f + (float)Math.Sqrt(1f - u * u)) / 2f
                : t * (2f - t);                 // OutQuad, DOTween's default
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
                t.apply(t.Eased(k));
                if (k >= 1f)
                {
                    tweens.Remove(t);
                    if (t.onComplete != null)
                    {
                        Engine.Guard(() => t.onComplete());
                    }
                }
            }
        }

        internal static void Clear() => tweens.Clear();

        // Kills the target's tweens without completing them
        internal static void Kill(Transform target) => tweens.RemoveAll(t => t.target == target);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return DOTween.Add(target, duration, e => target.localScale = from + (to - from) * e);
        }

        // Fast takes the short way round each axis; FastBeyond360 turns the whole given angle.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.localEulerAngles;
            Vector3 turn = endValue - from;
            if (mode == RotateMode.Fast)
            {
                turn = new Vector3(Short(turn.x), Short(turn.y), Short(turn.z));
            }
            return DOTween.Add(target, duration, e => target.localEulerAngles = from + turn * e);
        }

        public static void DOKill(this Transform target)
        {
            DOTween.Kill(target);
        }

        private static float Short(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play from the start; kept for the callers.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
