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
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal bool ignoreTimeScale;
        internal TweenCallback onStart;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal Sequence sequence;
        internal int createdFrame;
        internal bool active = true;
        internal bool isComplete;
        internal int completedLoops;

        double elapsed;
        bool started;

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract float Duration { get; }

        /// <summary>Reads the start values (when the tween starts, after its delay).</summary>
        internal abstract void Startup();

        /// <summary>Puts the tween at a time position inside the current loop.</summary>
        internal abstract void Goto(double time);

        /// <summary>Delay plus every loop (an infinite loop counts once).</summary>
        internal double FullDuration
        {
            get { return delay + Duration * Math.Max(loops, 1); }
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                if (loops > 0)
                {
                    completedLoops = loops - 1;
                }
                Goto(Duration);
                isComplete = true;
                Fire(onComplete);
            }
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new TweenCompletionWait(this);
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
                if (!active)
                {
                    return; // killed by a callback of its own sequence
                }
                completedLoops++;
                if (duration <= 0 || (loops >= 0 && completedLoops >= Math.Max(loops, 1)))
                {
                    active = false;
                    isComplete = true;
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
    }
}
