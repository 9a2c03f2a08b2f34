// Stand-in for DOTween (DG.Tweening): tweens run on the Unity stand-in's player loop clock (PlayerLoop.OnFrame,
// Time.deltaTime). Values move linearly (easing is ignored); after delay + duration the end value is applied and
// OnComplete fires. A tween whose target was destroyed stops without completing, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InCubic, OutCubic, InBack, OutBack, InElastic, OutElastic, InOutQuart, InOutQuint, OutCirc, OutSine }
    public enum PathType { CatmullRom }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        // A callback that throws is logged, and the other tweens go on.
        static Tweener() => PlayerLoop.OnFrame += () => { foreach (Tweener t in running.ToArray()) PlayerLoop.Call(t.Step); };

        internal float delay, elapsed;
        internal TweenCallback onComplete;
        float duration;
        UnityEngine.Object target;
        Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        void Step()
        {
            if (!target) { running.Remove(this); return; }
            elapsed += Time.deltaTime;
            if (elapsed < delay) return;
            apply ??= begin();
            float k = duration > 0 ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            apply(k);
            if (k < 1f) return;
            running.Remove(this);
            onComplete?.Invoke();
        }

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float k) => new Vector2(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k));
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tweener { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener => t;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub and in the shortcuts below, so values are never rounded
        /// to whole numbers as DOTween does when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { var s = target.position; return k => target.position = Tweener.Lerp(s, endValue, k); });

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { float s = target.position.x; return k => { var p = target.position; p.x = Tweener.Lerp(s, endValue, k); target.position = p; }; });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { float s = target.position.y; return k => { var p = target.position; p.y = Tweener.Lerp(s, endValue, k); target.position = p; }; });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { float s = target.localPosition.y; return k => { var p = target.localPosition; p.y = Tweener.Lerp(s, endValue, k); target.localPosition = p; }; });

        // Moves through the waypoints one after another, each leg taking an equal share of the time.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType) =>
            new Tweener(target, duration, () =>
            {
                var s = target.localPosition;
                return k =>
                {
                    // Legs are straight lines here, unlike CatmullRom's curve. With 4 waypoints
                    // and k = 0.6, f = 2.4 and i = 2, so the point sits 0.4 of the way from
                    // path[1] to path[2]; at k = 1, i is clamped to 3, landing on path[3].
                    float f = k * path.Length;
                    int i = Math.Min((int)f, path.Length - 1);
                    target.localPosition = Tweener.Lerp(i == 0 ? s : path[i - 1], path[i], f - i);
                };
            });

        /// <summary>
        /// mode is ignored and each Euler angle is lerped on its own, so going from 350 to 10
        /// degrees sweeps back 340 degrees where DOTween's Fast mode turns 20.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(target, duration, () => { var s = target.eulerAngles; return k => target.eulerAngles = Tweener.Lerp(s, endValue, k); });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => { var s = target.localScale; return k => target.localScale = Tweener.Lerp(s, new Vector3(endValue, endValue, endValue), k); });
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { var s = target.anchoredPosition; return k => target.anchoredPosition = Tweener.Lerp(s, endValue, k); });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => { float s = target.anchoredPosition.y; return k => { var p = target.anchoredPosition; p.y = Tweener.Lerp(s, endValue, k); target.anchoredPosition = p; }; });

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping) =>
            new Tweener(target, duration, () => { var s = target.sizeDelta; return k => target.sizeDelta = Tweener.Lerp(s, endValue, k); });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(target, duration, () => { float s = target.alpha; return k => target.alpha = Tweener.Lerp(s, endValue, k); });

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new Tweener(target, duration, () => { float s = target.color.a; return k => { var c = target.color; c.a = Tweener.Lerp(s, endValue, k); target.color = c; }; });

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping) =>
            new Tweener(target, duration, () => { float s = target.horizontalNormalizedPosition; return k => target.horizontalNormalizedPosition = Tweener.Lerp(s, endValue, k); });
    }
}
