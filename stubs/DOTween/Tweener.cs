// Stand-in for DOTween (DG.Tweening): a tween of one value, eased between a start read when it
// starts and an end value.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float Duration
        {
            get { return duration; }
        }

        /// <summary>Sets the value for an eased position (exactly the end value at 1).</summary>
        internal abstract void Apply(float position);

        internal override void Goto(double time)
        {
            float position = duration > 0 ? (float)(time / duration) : 1f;
            if (position > 1f || time + Epsilon >= duration)
            {
                position = 1f;
            }
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                position = 1f - position;
            }
            Apply(position >= 1f ? 1f : position <= 0f ? 0f : EaseCurves.Evaluate(ease, position));
        }
    }
}
