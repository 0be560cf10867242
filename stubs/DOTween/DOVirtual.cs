// Stand-in for DOTween (DG.Tweening): DOVirtual.DelayedCall, a callback after a delay.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.ignoreTimeScale = ignoreTimeScale;
            sequence.AppendInterval(delay);
            sequence.AppendCallback(callback);
            return sequence;
        }
    }
}
