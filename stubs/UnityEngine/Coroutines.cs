// Stand-in for Unity's coroutine scheduler, written for this project: a coroutine runs to its
// first yield at once, then resumes after Update (null, WaitForSeconds, nested routines) or at
// the end of the frame (WaitForEndOfFrame). Deactivating or destroying its object stops it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null) co.done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running)
            {
                if (co.owner == (object)owner) co.done = true;
            }
        }

        private static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object current = co.routine.Current;
            co.waitFrame = Time.frameCount;
            if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            if (current is IEnumerator nested && !(current is CustomYieldInstruction))
            {
                current = Start(co.owner, nested);
            }
            co.waitingOn = current;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= co.resumeAt;
                case Coroutine other:
                    return !endOfFrame && other.done;
                case CustomYieldInstruction custom:
                    return !endOfFrame && !custom.keepWaiting;
                default:
                    return !endOfFrame && co.waitFrame < Time.frameCount;
            }
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
        /// </summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Reset()
        {
            running.Clear();
        }
    }
}
