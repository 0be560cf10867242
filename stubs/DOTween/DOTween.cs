// Stand-in for DOTween (DG.Tweening): the list of live tweens and the hidden runner that advances
// them once a frame. A tween starts on the first update after the frame it was made in.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Register(Tween tween)
        {
            if (runner == null)
            {
                GameObject host = new GameObject("[DOTween]");
                host.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<DOTweenRunner>();
            }
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
        }

        /// <summary>Hands a tween over to a sequence, which drives it from then on.</summary>
        internal static void Adopt(Tween tween, Sequence sequence)
        {
            tween.sequence = sequence;
            tweens.Remove(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequence == null && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequence == null && tween.createdFrame != Time.frameCount)
                {
                    tween.Advance(tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// <summary>Hidden behaviour that advances every live tween in its Update.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}
