// Stand-in for DOTween (DG.Tweening): a Tweener over a getter/setter pair, used by the shortcuts.
using System;

namespace DG.Tweening
{
    internal sealed class ValueTweener<T> : Tweener
    {
        /// <summary>Interpolates start → end at an eased position (may leave 0..1).</summary>
        internal delegate T Lerp(T from, T to, float position);

        /// <summary>Final value from the start value, the given end value and the relative flag.</summary>
        internal delegate T ResolveEnd(T from, T endValue, bool relative);

        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T endValue;
        readonly Lerp lerp;
        readonly ResolveEnd resolveEnd;
        T from;
        T to;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Lerp lerp, ResolveEnd resolveEnd)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.resolveEnd = resolveEnd;
            DOTween.Register(this);
        }

        internal override void Startup()
        {
            from = getter();
            to = resolveEnd(from, endValue, relative);
        }

        internal override void Apply(float position)
        {
            setter(position >= 1f ? to : lerp(from, to, position));
        }
    }
}
