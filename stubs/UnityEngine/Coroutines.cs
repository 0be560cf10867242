// Stand-in for Unity's engine core (UnityEngine): coroutines and the things they wait on. Plain: run by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Only isDone and progress; Unity's completed event and allowSceneActivation are absent, so a
    /// load cannot be held back.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private int resumeFrame;
        private double resumeTime;
        internal bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // True when what the coroutine waits on (other than the end of frame) is over.
        internal bool Ready
        {
            get
            {
                if (waitingOn is CustomYieldInstruction custom)
                {
                    return !custom.keepWaiting;
                }
                if (waitingOn is AsyncOperation operation)
                {
                    return operation.isDone;
                }
                if (waitingOn is Coroutine other)
                {
                    return other.done;
                }
                return Time.frameCount >= resumeFrame && Time.now >= resumeTime - 1e-6;
            }
        }

        // Runs the coroutine until it yields something to wait on, or ends.
        internal void Advance()
        {
            waitingOn = null;
            atEndOfFrame = false;
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy || stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("exception: " + e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0;
                if (yielded is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting)
                    {
                        continue;
                    }
                    waitingOn = custom;
                }
                else if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                else if (yielded is WaitForSeconds wait)
                {
                    resumeTime = Time.now + wait.seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    atEndOfFrame = true;
                    resumeFrame = EngineHost.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (yielded is AsyncOperation operation)
                {
                    if (operation.isDone)
                    {
                        continue;
                    }
                    waitingOn = operation;
                }
                else if (yielded is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    waitingOn = other;
                }
                return;
            }
        }
    }
}
