// Stand-in for DOTween (DG.Tweening): the ease curves, position 0..1 in, eased position out.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        const double Back = 1.70158;
        const double BackInOut = Back * 1.525;

        internal static float Evaluate(Ease ease, float position)
        {
            if (position >= 1f)
            {
                return 1f;
            }
            double p = position;
            double q = 1 - p;
            switch (ease)
            {
                case Ease.Linear: return position;
                case Ease.InSine: return (float)(1 - Math.Cos(p * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
                case Ease.InQuad: return (float)(p * p);
                case Ease.InOutQuad: return (float)(p < 0.5 ? 2 * p * p : 1 - 2 * q * q);
                case Ease.InCubic: return (float)(p * p * p);
                case Ease.OutCubic: return (float)(1 - q * q * q);
                case Ease.InOutCubic: return (float)(p < 0.5 ? 4 * p * p * p : 1 - 4 * q * q * q);
                case Ease.InQuart: return (float)(p * p * p * p);
                case Ease.OutQuart: return (float)(1 - q * q * q * q);
                case Ease.InOutQuart: return (float)(p < 0.5 ? 8 * p * p * p * p : 1 - 8 * q * q * q * q);
                case Ease.InExpo: return p <= 0 ? 0f : (float)Math.Pow(2, 10 * p - 10);
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * p));
                case Ease.InOutExpo:
                    if (p <= 0)
                    {
                        return 0f;
                    }
                    return (float)(p < 0.5 ? Math.Pow(2, 20 * p - 10) / 2 : 1 - Math.Pow(2, -20 * p + 10) / 2);
                case Ease.InBack: return (float)(p * p * ((Back + 1) * p - Back));
                case Ease.OutBack: return (float)(1 - q * q * ((Back + 1) * q - Back));
                case Ease.InOutBack:
                    if (p < 0.5)
                    {
                        return (float)(2 * p * p * ((BackInOut + 1) * 2 * p - BackInOut));
                    }
                    return (float)(1 - 2 * q * q * ((BackInOut + 1) * 2 * q - BackInOut));
                default: return (float)(1 - q * q); // Unset and OutQuad: the default ease
            }
        }
    }
}
