// Stand-in for the DOTween tweening library (DG.Tweening): local move, rotate, scale and fade
// tweens that run over frames with their ease, loops and completion callback. Settings called on a
// null tweener do nothing, as they are extension methods.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutCubic, OutBack }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Transform m_target;
        internal Action<float> m_apply;
        internal float m_duration;
        internal float m_elapsed;
        internal Ease m_ease;
        internal int m_loops = 1;
        internal TweenCallback m_onComplete;

        /// <summary>Eases t in 0..1; Unset is the default ease, OutQuad.</summary>
        internal float Eased(float t)
        {
            switch (m_ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutBack:
                    return 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (t - 1) * (t - 1);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    /// <summary>Runs the tweens, from a component that it adds to the scene.</summary>
    public class DOTween : MonoBehaviour
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();
        private static DOTween s_runner;

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            if (s_runner == null)
            {
                s_runner = new GameObject("[DOTween]").AddComponent<DOTween>();
            }
            Tweener t = new Tweener { m_target = target, m_duration = duration, m_apply = apply };
            s_tweens.Add(t);
            return t;
        }

        private void Update()
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.m_target == null)
                {
                    s_tweens.Remove(t);
                    continue;
                }
                t.m_elapsed += Time.deltaTime;
                float k = t.m_duration <= 0 ? 1 : Mathf.Clamp01(t.m_elapsed / t.m_duration);
                t.m_apply(t.Eased(k));
                if (k < 1)
                {
                    continue;
                }
                if (--t.m_loops > 0)
                {
                    t.m_elapsed = 0;
                    continue;
                }
                s_tweens.Remove(t);
                if (t.m_onComplete != null)
                {
                    t.m_onComplete();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, k =>
            {
                Vector3 v = start + (endValue - start) * k;
                target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            });
        }

        /// <summary>Every mode takes the shortest path here.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = target.localRotation;
            // DOTween's FastBeyond360 and axis-add modes turn by the full Euler amount, so 360 on
            // y spins once. Here the quaternions for 0 and 360 are the same, so Slerp leaves the
            // object still.
            Quaternion end = Quaternion.Euler(endValue);
            return DOTween.Add(target, duration, k => target.localRotation = Quaternion.Slerp(start, end, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, k => target.localScale = start + (endValue - start) * k);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTween.Add(target.transform, duration, k => target.alpha = start + (endValue - start) * k);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target.transform, duration, k => target.color.a = start + (endValue - start) * k);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.m_ease = ease;
            }
            return t;
        }

        /// <summary>Loops below 1 play once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
            {
                // DOTween treats -1 as endless looping. Here -1 is raised to 1, so such a tween
                // plays once and then completes.
                t.m_loops = Math.Max(1, loops);
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_onComplete = action;
            }
            return t;
        }

        /// <summary>A tween plays from its creation, so Play has nothing left to start.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}
