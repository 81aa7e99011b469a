// Stand-in for Unity's UnityEngine.Object, written for this project: names, identity, the
// "destroyed equals null" comparison, Instantiate and the deferred Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        private readonly int instanceId = ++nextInstanceId;
        private string objectName;
        internal bool isDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName ?? ""; }
        internal virtual void SetName(string value) { objectName = value; }

        /// <summary>
        /// A destroyed object still exists as a C# object but compares equal to null, as in Unity.
        /// </summary>
        internal virtual bool IsAlive() { return !isDestroyed; }

        public int GetInstanceID() { return instanceId; }

        private static bool Alive(Object o) { return (object)o != null && o.IsAlive(); }

        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            if (!ax || !ay) return ax == ay;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return Alive(exists); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && !IsAlive();
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return $"{name} ({GetType().Name})"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, null, null);
        }

        /// <summary>
        /// Takes effect at the end of the current frame, as in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject || obj is Component)
            {
                PlayerLoop.QueueDestroy(obj);
            }
            else if ((object)obj != null)
            {
                obj.isDestroyed = true;
            }
        }
    }
}
