// Stand-in for Unity's player loop, written for this project: it sends the MonoBehaviour messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) like Unity does, found by
// name on the script's class and its bases, private ones too, and runs deferred destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static int nextOrder;

        /// <summary>
        /// While above zero (a scene or a clone is being put together), state changes send no
        /// messages; the builder syncs the whole result at the end, as Unity does after loading.
        /// </summary>
        internal static int deferDepth;

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            messageCache[(type, name)] = found;
            return found;
        }

        /// <summary>
        /// Sends a message to one script; an exception is logged and does not stop the loop.
        /// </summary>
        internal static bool Send(Component target, string message, object arg = null)
        {
            var method = FindMessage(target.GetType(), message);
            if (method == null) return false;
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
                object result = method.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>
        /// Sends a message to every script on the object, as SendMessage and animation events do.
        /// </summary>
        internal static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && !mb.isDestroyed) Send(mb, message, arg);
            }
        }

        internal static void Sync(GameObject go)
        {
            SyncMany(new[] { go });
        }

        /// <summary>
        /// Brings every script under the given objects in line with its object's state: Awake once
        /// the object is active in a scene, then OnEnable/OnDisable as it becomes enabled or not.
        /// All Awakes run before the OnEnables.
        /// </summary>
        internal static void SyncMany(IEnumerable<GameObject> roots)
        {
            if (deferDepth > 0) return;
            var list = new List<MonoBehaviour>();
            foreach (var root in roots)
            {
                if (root != null && !root.isDestroyed) Collect(root, list);
            }
            foreach (var mb in list)
            {
                if (!mb.awoken && !mb.isDestroyed && mb.owner.IsLive && mb.owner.activeInHierarchy)
                {
                    mb.awoken = true;
                    mb.order = ++nextOrder;
                    behaviours.Add(mb);
                    Send(mb, "Awake");
                }
            }
            foreach (var mb in list)
            {
                bool active = !mb.isDestroyed && mb.owner.IsLive && mb.owner.activeInHierarchy;
                bool want = mb.awoken && active && mb.enabled;
                if (want && !mb.onEnableCalled)
                {
                    mb.onEnableCalled = true;
                    Send(mb, "OnEnable");
                }
                else if (!want && mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    Send(mb, "OnDisable");
                }
                if (!active) Coroutines.StopAll(mb);
            }
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list);
            }
        }

        internal static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.started && mb.onEnableCalled && !mb.isDestroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void CallAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && mb.onEnableCalled && !mb.isDestroyed) Send(mb, message);
            }
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var mb in behaviours)
            {
                if (!mb.isDestroyed) yield return mb;
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        /// <summary>
        /// Runs at the end of the frame: OnDisable, OnDestroy, then the objects are gone.
        /// </summary>
        internal static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch)
                {
                    if (obj.isDestroyed) continue;
                    if (obj is GameObject go) DestroyNow(go);
                    else if (obj is Component c) DestroyComponentNow(c);
                }
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.isDestroyed) return;
            var list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (var mb in list)
            {
                if (mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (var mb in list)
            {
                Coroutines.StopAll(mb);
                if (mb.awoken && !mb.isDestroyed) Send(mb, "OnDestroy");
            }
            var parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            else go.sceneData?.roots.Remove(go);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.components)
            {
                if (c.isDestroyed) continue;
                c.OnRemoved();
                c.isDestroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            go.isDestroyed = true;
        }

        private static void DestroyComponentNow(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    Send(mb, "OnDisable");
                }
                Coroutines.StopAll(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.OnRemoved();
            c.isDestroyed = true;
            c.owner.components.Remove(c);
        }

        internal static void Reset()
        {
            behaviours.Clear();
            destroyQueue.Clear();
            deferDepth = 0;
        }
    }
}
