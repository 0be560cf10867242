// Stand-in for DOTween (DG.Tweening): the tween base. Time, delay, loops and callbacks live here;
// Tweener (one value) and Sequence (a timeline of tweens and callbacks) say what a time position means.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const double Epsilon = 1e-6;

        internal object target;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal TweenCallback onStart;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal int createdFrame;
        internal bool active = true;

        double elapsed;
        bool started;
        int completedLoops;

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract float Duration { get; }

        /// <summary>Reads the start values (when the tween starts, after its delay).</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Puts the tween at a time position inside the current loop.</summary>
        internal abstract void Goto(double time);

        /// <summary>Delay plus every loop (an infinite loop counts once).</summary>
        internal double FullDuration
        {
            get { return delay + Duration * Math.Max(loops, 1); }
        }

        internal void Kill(bool complete)
        {
            active = false;
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                Goto(Duration);
                Fire(onComplete);
            }
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new CompletionWait { tween = this };
        }

        /// <summary>Moves the tween's own clock to a time (used by the sequence that owns it).</summary>
        internal void AdvanceTo(double time)
        {
            if (time >= elapsed)
            {
                Advance(time - elapsed);
            }
        }

        /// <summary>Moves the tween's own clock by dt seconds, firing what it crosses.</summary>
        internal void Advance(double dt)
        {
            if (!active)
            {
                return;
            }
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                active = false;
                return;
            }
            elapsed += dt;
            if (elapsed + Epsilon < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
                if (!active)
                {
                    return;
                }
            }
            double duration = Duration;
            double time = elapsed - delay;
            while (true)
            {
                double cycleStart = duration * completedLoops;
                if (duration > 0 && time + Epsilon < cycleStart + duration)
                {
                    Goto(Math.Max(time - cycleStart, 0));
                    return;
                }
                Goto(duration);
                completedLoops++;
                if (duration <= 0 || completedLoops == loops)
                {
                    active = false;
                    Fire(onStepComplete);
                    Fire(onComplete);
                    return;
                }
                Fire(onStepComplete);
                if (!active)
                {
                    return;
                }
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: a tween callback threw: " + e);
            }
        }

        /// <summary>The yield instruction of WaitForCompletion: waits while the tween is live.</summary>
        sealed class CompletionWait : CustomYieldInstruction
        {
            internal Tween tween;

            public override bool keepWaiting
            {
                get { return tween.active; }
            }
        }
    }
}
