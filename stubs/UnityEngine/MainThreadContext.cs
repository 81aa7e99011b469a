// Stand-in for Unity's UnitySynchronizationContext, written for this project: async code that
// awaits on the main loop (Task.Yield, Task.Delay, tweens) continues there, once a frame.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal sealed class MainThreadContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        internal int mainThreadId;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Enqueue((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() { return this; }

        /// <summary>
        /// Runs what was posted before this call; what those post in turn waits for the next frame.
        /// </summary>
        internal void Pump()
        {
            int count = queue.Count;
            for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
            {
                try
                {
                    item.Item1(item.Item2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal bool HasWork { get { return !queue.IsEmpty; } }

        internal void Clear()
        {
            while (queue.TryDequeue(out _)) { }
        }
    }
}
