// Stand-in for Unity's UnityEngine.Pool.ObjectPool, written for this project: a real stack-based
// pool with the create/get/release/destroy callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive;
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet;
        private readonly Action<T> actionOnRelease;
        private readonly Action<T> actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            this.createFunc = createFunc ?? throw new ArgumentNullException(nameof(createFunc));
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
            inactive = new Stack<T>(defaultCapacity);
        }

        /// <summary>
        /// The last released item, or a new one; then actionOnGet.
        /// </summary>
        public T Get()
        {
            T element = inactive.Count > 0 ? inactive.Pop() : createFunc();
            actionOnGet?.Invoke(element);
            return element;
        }

        /// <summary>
        /// actionOnRelease, then kept; past maxSize items go to actionOnDestroy instead.
        /// </summary>
        public void Release(T element)
        {
            if (collectionCheck && inactive.Contains(element))
            {
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            }
            actionOnRelease?.Invoke(element);
            if (inactive.Count < maxSize) inactive.Push(element);
            else actionOnDestroy?.Invoke(element);
        }
    }
}
