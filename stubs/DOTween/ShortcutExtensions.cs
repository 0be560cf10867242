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

        static float LerpFloat(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        static Vector2 LerpVector2(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p);
        }

        static Vector3 LerpVector3(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        static Color LerpColor(Color a, Color b, float p)
        {
            return new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
        }

        static float EndFloat(float from, float end, bool relative)
        {
            return relative ? from + end : end;
        }

        static Vector2 EndVector2(Vector2 from, Vector2 end, bool relative)
        {
            return relative ? new Vector2(from.x + end.x, from.y + end.y) : end;
        }

        static Vector3 EndVector3(Vector3 from, Vector3 end, bool relative)
        {
            return relative ? new Vector3(from.x + end.x, from.y + end.y, from.z + end.z) : end;
        }

        static Color EndColor(Color from, Color end, bool relative)
        {
            return relative ? new Color(from.r + end.r, from.g + end.g, from.b + end.b, from.a + end.a) : end;
        }

        static Tweener FloatTween(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return new ValueTweener<float>(target, getter, setter, end, duration, LerpFloat, EndFloat);
        }

        static Tweener Vector3Tween(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return new ValueTweener<Vector3>(target, getter, setter, end, duration, LerpVector3, EndVector3);
        }

        static Tweener ColorTween(object target, Func<Color> getter, Action<Color> setter, Color end, float duration)
        {
            return new ValueTweener<Color>(target, getter, setter, end, duration, LerpColor, EndColor);
        }

        static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        /// <summary>Euler end for a rotation: relative adds; Fast takes the short way round.</summary>
        static ValueTweener<Vector3>.ResolveEnd RotationEnd(RotateMode mode)
        {
            return (from, end, relative) =>
            {
                if (relative || mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                {
                    return EndVector3(from, end, true);
                }
                if (mode == RotateMode.FastBeyond360)
                {
                    return end;
                }
                return new Vector3(from.x + ShortAngle(end.x - from.x), from.y + ShortAngle(end.y - from.y),
                    from.z + ShortAngle(end.z - from.z));
            };
        }

        static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        // ---- Transform / RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)),
                endValue, duration, LerpVector2, EndVector2);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(Snap(v, snapping), target.anchoredPosition.y),
                endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(Snap(v, snapping), p.y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, Snap(v, snapping), p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.z, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, p.y, Snap(v, snapping));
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

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration, LerpVector3, RotationEnd(mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
                endValue, duration, LerpVector3, RotationEnd(mode));
        }

        /// <summary>Moves along straight segments at constant speed: from the position at start through the waypoints.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] points = (Vector3[])path.Clone();
            Vector3 last = points.Length > 0 ? points[points.Length - 1] : new Vector3(0f, 0f, 0f);
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, last, duration,
                (from, to, p) => PointOnPath(from, points, p),
                (from, end, relative) => points.Length > 0 ? end : from);
        }

        static Vector3 PointOnPath(Vector3 start, Vector3[] points, float p)
        {
            float total = 0f;
            Vector3 previous = start;
            foreach (Vector3 point in points)
            {
                total += Distance(previous, point);
                previous = point;
            }
            float left = total * Math.Min(Math.Max(p, 0f), 1f);
            previous = start;
            foreach (Vector3 point in points)
            {
                float length = Distance(previous, point);
                if (left <= length && length > 0f)
                {
                    return LerpVector3(previous, point, left / length);
                }
                left -= length;
                previous = point;
            }
            return previous;
        }

        static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x;
            float y = b.y - a.y;
            float z = b.z - a.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>Shakes the scale by punch, vibrato half-swings that fade out, ending at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, punch, duration,
                (from, to, p) =>
                {
                    float swing = (float)Math.Sin(p * Math.PI * Math.Max(vibrato, 1)) * (1f - p);
                    if (swing < 0f)
                    {
                        swing *= elasticity;
                    }
                    return new Vector3(from.x + punch.x * swing, from.y + punch.y * swing, from.z + punch.z * swing);
                },
                (from, end, relative) => from);
        }

        // ---- any component ----

        /// <summary>Kills the tweens whose target is this component; complete = jump to the end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // ---- colors and fades ----

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, v =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, v);
            }, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, v =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, v);
            }, endValue, duration);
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

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.horizontalNormalizedPosition,
                v => target.horizontalNormalizedPosition = Snap(v, snapping), endValue, duration);
        }
    }
}
