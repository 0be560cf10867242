// Stand-in for DOTween (DG.Tweening): the callback delegate and the option values the scripts name.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        InOutQuad,
        OutCubic,
        OutQuart,
        OutExpo,
        InBack,
        OutBack
    }

    public enum RotateMode
    {
        Fast
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Sidescroller2D
    }
}
