// Stand-in for DOTween (DG.Tweening): a tween moves its value frame by frame over its duration.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public class Tween
    {
        /// <summary>
        /// Tweens are Linear by default in this stub, whereas DOTween's default ease is OutQuad.
        /// Only Linear and OutBack are defined here.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Component target;

        internal float Eased(float t)
        {
            if (ease == Ease.Linear) return t;
            const float s = 1.70158f;
            t -= 1;
            return t * t * ((s + 1) * t + s) + 1;
        }
    }

    /// <summary>
    /// Runs the tweens each frame from a hidden object kept across scenes.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Start(Component target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                // Every tween advances by the fixed Time.deltaTime each frame, with no other
                // clock.
                tween.elapsed += Time.deltaTime;
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                float t = tween.duration <= 0 ? 1 : Mathf.Clamp(tween.elapsed / tween.duration, 0, 1);
                tween.apply(tween.Eased(t));
                if (t >= 1) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            float start = target.color.a;
            return TweenRunner.Start(target, duration, t =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * t;
                target.color = color;
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return TweenRunner.Start(target, duration, t => target.alpha = start + (endValue - start) * t);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return TweenRunner.Start(target, duration, t => target.localPosition.y = start + (endValue - start) * t);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return TweenRunner.Start(target, duration, t =>
            {
                Vector3 position = start + (endValue - start) * t;
                target.localPosition = snapping ? new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z)) : position;
            });
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }
}
