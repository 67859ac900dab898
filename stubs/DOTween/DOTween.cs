// Stand-in for DOTween (DG.Tweening): tweens of alpha, colour, position, scale and volume, moved by
// Engine once a frame in game time. The start value is read when the tween is made; a zero
// duration sets the end value at once; a tween whose target is destroyed or unloaded stops.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
    }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();

        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;

        internal static void StepAll(float deltaTime)
        {
            foreach (var tween in all.ToList())
            {
                if (!tween.target || !tween.target.gameObject || tween.target.gameObject.scene != Engine.Active)
                {
                    all.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                float t = Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(tween.ease switch
                {
                    Ease.Linear => t,
                    Ease.OutCubic => 1 - (1 - t) * (1 - t) * (1 - t),
                    _ => 1 - (1 - t) * (1 - t),
                });
                if (t >= 1)
                    all.Remove(tween);
            }
        }
    }

    public class Tweener : Tween
    {
        internal static Tweener Make(Component target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            if (duration <= 0)
                apply(1);
            else
                all.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        static Color Between(Color a, Color b, float t) =>
            new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));

        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return Tweener.Make(target, duration, t => target.color = WithAlpha(target.color, Lerp(start, endValue, t)));
        }

        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration) =>
            DOFade((Graphic)target, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = target.color.a;
            return Tweener.Make(target, duration, t => target.color = WithAlpha(target.color, Lerp(start, endValue, t)));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var start = target.color;
            return Tweener.Make(target, duration, t => target.color = Between(start, endValue, t));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = target.volume;
            return Tweener.Make(target, duration, t => target.volume = Lerp(start, endValue, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return Tweener.Make(target, duration, t => target.position = start + (endValue - start) * t);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return Tweener.Make(target, duration, t =>
            {
                var p = target.position;
                target.position = new Vector3(p.x, Lerp(start, endValue, t), p.z);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var start = target.localScale;
            return Tweener.Make(target, duration, t => target.localScale = start + (Vector3.one * endValue - start) * t);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float start = target.localScale.x;
            return Tweener.Make(target, duration, t => target.localScale = new Vector3(Lerp(start, endValue, t), target.localScale.y, target.localScale.z));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float start = target.localScale.y;
            return Tweener.Make(target, duration, t => target.localScale = new Vector3(target.localScale.x, Lerp(start, endValue, t), target.localScale.z));
        }
    }
}
