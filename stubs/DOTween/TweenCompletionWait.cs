// Stand-in for DOTween (DG.Tweening): the yield instruction of Tween.WaitForCompletion().
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenCompletionWait : CustomYieldInstruction
    {
        readonly Tween tween;

        internal TweenCompletionWait(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween.active && !tween.isComplete; }
        }
    }
}
