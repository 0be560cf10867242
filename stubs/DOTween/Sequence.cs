// Stand-in for DOTween (DG.Tweening): a timeline of tweens, intervals and callbacks. Its tweens are
// driven by it, not by the runner; its time runs linearly.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A looping sequence does not replay its inner tweens: they only move forward and stay at
    /// their end. DOTween replays them on each loop.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal double at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        readonly List<Item> items = new List<Item>();
        double length;
        double lastStart;

        internal Sequence()
        {
            DOTween.Register(this);
        }

        internal override float Duration
        {
            get { return (float)length; }
        }

        public Sequence Append(Tween tween)
        {
            lastStart = length;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add(new Item { at = lastStart, tween = tween });
            length = Math.Max(length, lastStart + tween.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = length;
            length += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            lastStart = length;
            items.Add(new Item { at = length, callback = callback });
            return this;
        }

        internal override void Goto(double time)
        {
            foreach (Item item in items)
            {
                if (time + Epsilon < item.at)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.AdvanceTo(Math.Max(time - item.at, 0));
                }
                else if (!item.fired)
                {
                    // A callback fires only once, even on later loops, unlike DOTween.
                    item.fired = true;
                    Fire(item.callback);
                }
            }
        }
    }
}
