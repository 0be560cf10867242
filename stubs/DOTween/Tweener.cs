// Stand-in for DOTween (DG.Tweening): a tween of one value, eased between a start read when it
// starts and an end value. The shortcuts give it how to read the start and set a position.
using System;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        const double Back = 1.70158;

        readonly float duration;
        readonly Action<bool> startup;
        readonly Action<float> apply;

        /// <summary>startup(relative) reads the start value; apply(position) sets the value for an eased
        /// position, exactly the end value at 1.</summary>
        internal Tweener(object target, float duration, Action<bool> startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Register(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Startup()
        {
            startup(relative);
        }

        internal override void Goto(double time)
        {
            float position = time + Epsilon >= duration ? 1f : (float)(time / duration);
            apply(position >= 1f ? 1f : position <= 0f ? 0f : Eased(position));
        }

        float Eased(double p)
        {
            double q = 1 - p;
            switch (ease)
            {
                case Ease.InOutQuad: return (float)(p < 0.5 ? 2 * p * p : 1 - 2 * q * q);
                case Ease.OutCubic: return (float)(1 - q * q * q);
                case Ease.OutQuart: return (float)(1 - q * q * q * q);
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * p));
                case Ease.InBack: return (float)(p * p * ((Back + 1) * p - Back));
                case Ease.OutBack: return (float)(1 - q * q * ((Back + 1) * q - Back));
                default: return (float)(1 - q * q); // OutQuad, the default ease
            }
        }
    }
}
