// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on transforms and UI/visual components.
// Each tween's target is its receiver, so DOKill on that component finds it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- value helpers ----

        /// <summary>A tween of a value: end(start, relative) gives the end value, lerp(start, end, position)
        /// the value at an eased position (which may leave 0..1).</summary>
        static Tweener ValueTween<T>(object target, Func<T> getter, Action<T> setter, float duration,
            Func<T, bool, T> end, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            T to = default(T);
            return new Tweener(target, duration, relative =>
            {
                from = getter();
                to = end(from, relative);
            }, p => setter(p >= 1f ? to : lerp(from, to, p)));
        }

        static Tweener FloatTween(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return ValueTween(target, getter, setter, duration, (from, relative) => relative ? from + end : end,
                (a, b, p) => a + (b - a) * p);
        }

        static Tweener Vector3Tween(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return ValueTween(target, getter, setter, duration, (from, relative) => relative ? from + end : end, Lerp);
        }

        static Tweener ColorTween(object target, Func<Color> getter, Action<Color> setter, Color end, float duration)
        {
            return ValueTween(target, getter, setter, duration, (from, relative) => relative ? from + end : end,
                (a, b, p) => a + (b - a) * p);
        }

        static Tweener AlphaTween(object target, Func<Color> getter, Action<Color> setter, float end, float duration)
        {
            return FloatTween(target, () => getter().a, v =>
            {
                Color c = getter();
                c.a = v;
                setter(c);
            }, end, duration);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return a + (b - a) * p;
        }

        // ---- Transform / RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here; in DOTween, true rounds the position to whole numbers as
            // it moves.
            return ValueTween(target, () => target.anchoredPosition, v => target.anchoredPosition = v, duration,
                (from, relative) => relative ? from + endValue : endValue, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here, unlike DOTween, which rounds the Y value to whole numbers
            // when it is true.
            return FloatTween(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.z, v =>
            {
                Vector3 p = target.localPosition;
                p.z = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>Relative adds the angles; otherwise the end angles are taken as they are.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored and each Euler angle is lerped on its own, so 350 to 10 turns 340
            // degrees backward; DOTween's Fast mode takes the short way, 20 degrees.
            return Vector3Tween(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // As in DORotate, mode is ignored and the local angles are lerped without taking the
            // shortest way.
            return Vector3Tween(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        /// <summary>Moves along straight segments at constant speed: from the position at start through the waypoints.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Sidescroller2D, int resolution = 10)
        {
            // pathType, pathMode and resolution are ignored and relative has no effect, so the
            // waypoints stay world positions; in DOTween, SetRelative makes them offsets from the
            // start.
            return ValueTween(target, () => target.position, v => target.position = v, duration,
                (from, relative) => path[path.Length - 1], (from, to, p) => PointOnPath(from, path, p));
        }

        static Vector3 PointOnPath(Vector3 start, Vector3[] points, float p)
        {
            float total = 0f;
            Vector3 previous = start;
            foreach (Vector3 point in points)
            {
                total += Vector3.Distance(previous, point);
                previous = point;
            }
            float left = total * Math.Min(Math.Max(p, 0f), 1f);
            previous = start;
            foreach (Vector3 point in points)
            {
                float length = Vector3.Distance(previous, point);
                if (left <= length && length > 0f)
                {
                    return Lerp(previous, point, left / length);
                }
                left -= length;
                previous = point;
            }
            return previous;
        }

        /// <summary>Shakes the scale by punch, vibrato half-swings that fade out, ending at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // elasticity is ignored and the swing is a sine that fades linearly; in DOTween,
            // elasticity sets how far the swings go past the start the other way.
            return ValueTween(target, () => target.localScale, v => target.localScale = v, duration,
                (from, relative) => from,
                (from, to, p) => from + punch * ((float)Math.Sin(p * Math.PI * vibrato) * (1f - p)));
        }

        // ---- any component ----

        /// <summary>Kills the tweens whose target is this component; complete = jump to the end first.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        // ---- colors and fades ----

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTween(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return FloatTween(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return FloatTween(target, () => target.horizontalNormalizedPosition,
                v => target.horizontalNormalizedPosition = v, endValue, duration);
        }
    }
}
