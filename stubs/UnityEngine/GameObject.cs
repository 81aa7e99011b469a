// Stand-in for Unity's GameObject, written for this project: name, tag, layer, active state,
// components and the scene it lives in. A GameObject whose root has no scene is an asset (a
// prefab the host made): it receives no messages until it is instantiated.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal SceneData sceneData;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        /// <summary>
        /// Like Unity: a new object joins the active scene (or is an asset while the host makes
        /// assets). Passing typeof(RectTransform) gives it a RectTransform in place of a Transform.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, !StandIn.makingAssets)
        {
            foreach (var type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
            }
        }

        private GameObject(string name, bool rect, bool joinScene)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            if (joinScene)
            {
                sceneData = SceneManager.activeSceneData;
                sceneData?.roots.Add(this);
            }
        }

        /// <summary>
        /// An object in no scene yet, for Instantiate to fill before it places it.
        /// </summary>
        internal static GameObject CreateDetached(string name, bool rect) { return new GameObject(name, rect, false); }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform.parent;
                return activeSelfValue && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public Scene scene { get { return new Scene(Root.sceneData); } }

        internal GameObject Root
        {
            get
            {
                var t = transform;
                while (t.parent != null) t = t.parent;
                return t.gameObject;
            }
        }

        /// <summary>
        /// True when the object is in a loaded scene, i.e. not an asset.
        /// </summary>
        internal bool IsLive { get { return !isDestroyed && Root.sceneData != null; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            PlayerLoop.Sync(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Adds the components it requires first, as Unity does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.type) == null) AddComponent(require.type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            PlayerLoop.Sync(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            component.OnAttached();
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (!c.isDestroyed && c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (!c.isDestroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Searches this object, then its children depth first; inactive ones only when asked.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (!c.isDestroyed && c is T t) list.Add(t);
            }
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        /// <summary>
        /// Searches this object and then its parents, as Unity does.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal override bool IsAlive() { return !isDestroyed; }
    }
}
