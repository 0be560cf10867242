// Stand-in for DOTween (DG.Tweening): DOVirtual.DelayedCall, a callback after a delay.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
        }
    }
}
