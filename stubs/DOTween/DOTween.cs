// Stand-in for DOTween (DG.Tweening): the list of live tweens and the hidden runner that advances
// them once a frame. A tween starts on the first update after the frame it was made in.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens the runner drives (a sequence takes its own tweens out).</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();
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

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.target == target)
                {
                    tween.Kill(complete);
                }
            }
        }
    }

    /// <summary>Hidden behaviour that advances every live tween in its Update.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (tween.createdFrame != Time.frameCount)
                {
                    tween.Advance(Time.deltaTime);
                }
            }
            DOTween.tweens.RemoveAll(t => !t.active);
        }
    }
}
