// Stand-in for Unity's coroutines and yield instructions (Unity engine), run on the frame clock.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction {}

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {}

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() {}
    }

    /// <summary>Something a coroutine can wait on until it is done (loads, downloads).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen;
        /// <summary>
        /// An operation with no done-condition set counts as done at once. Unity's AsyncOperation
        /// also has progress, priority and allowSceneActivation, which this stub does not have.
        /// </summary>
        public bool isDone { get { return doneWhen == null || doneWhen(); } }
        public event Action<AsyncOperation> completed;
        internal void Complete() { completed?.Invoke(this); }
    }

    /// <summary>A running coroutine: stepped once a frame, after Update (from the frame after it yielded).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool finished;
        readonly Coroutine parent;
        Coroutine waitingOn;
        float waitUntil = -1f;
        object waitObject;
        bool endOfFrame;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            this.owner = owner;
            this.routine = routine;
            this.parent = parent;
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        internal bool Waiting(bool atEndOfFrame)
        {
            if (finished) return true;
            if (atEndOfFrame != endOfFrame) return true;
            if (!endOfFrame && steppedFrame == Time.frameCount) return true;
            if (waitingOn != null && !waitingOn.finished) return true;
            if (waitUntil >= 0f && Time.time < waitUntil) return true;
            if (waitObject is AsyncOperation op && !op.isDone) return true;
            if (waitObject is IEnumerator e && e.MoveNext()) return true;
            return false;
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            steppedFrame = Time.frameCount;
            waitingOn = null;
            waitUntil = -1f;
            waitObject = null;
            endOfFrame = false;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (finished) return;
            if (!more)
            {
                Stop();
                return;
            }
            object current = routine.Current;
            switch (current)
            {
                case WaitForSeconds w:
                    waitUntil = Time.time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    break;
                case Coroutine c:
                    waitingOn = c;
                    break;
                case CustomYieldInstruction custom:
                    waitObject = custom;
                    break;
                case IEnumerator nested:
                    waitingOn = owner.StartCoroutine(nested);
                    break;
                case AsyncOperation op:
                    waitObject = op;
                    break;
            }
        }
    }
}
