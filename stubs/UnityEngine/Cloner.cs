// Stand-in for Unity's Instantiate, written for this project: clones a GameObject hierarchy (or a
// ScriptableObject) the way Unity's serializer does. Serialized fields (public or
// [SerializeField]) are copied, references to objects inside the cloned hierarchy point to their
// clones, lists, arrays and [Serializable] classes are copied by value, everything else keeps the
// value the new component's field initializer gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly standInAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            PlayerLoop.deferDepth++;
            try
            {
                foreach (var receiver in source.GetComponentsInChildren<ISerializationCallbackReceiver>(true))
                {
                    receiver.OnBeforeSerialize();
                }
                clone = CreateObjects(source, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component from) CopyComponent(from, (Component)pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, false);
                }
                else if (!StandIn.makingAssets)
                {
                    clone.sceneData = SceneManagement.SceneManager.activeSceneData;
                    clone.sceneData?.roots.Add(clone);
                }
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
                foreach (var receiver in clone.GetComponentsInChildren<ISerializationCallbackReceiver>(true))
                {
                    receiver.OnAfterDeserialize();
                }
            }
            finally
            {
                PlayerLoop.deferDepth--;
            }
            PlayerLoop.Sync(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CreateObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = GameObject.CreateDetached(source.name, source.transform is RectTransform);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components)
            {
                if (component is Transform || component.isDestroyed) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childClone = CreateObjects(child.gameObject, map);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform t)
            {
                var target = (Transform)to;
                target.localPosition = t.localPosition;
                target.localRotation = t.localRotation;
                target.localScale = t.localScale;
                if (t is RectTransform rt) ((RectTransform)target).sizeDelta = rt.sizeDelta;
                return;
            }
            CopyFields(from, to, map);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                if (ByValue(field.FieldType) || field.FieldType.IsPrimitive || field.FieldType.IsEnum
                    || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(to, Copy(field.GetValue(from), map, depth));
                }
            }
        }

        /// <summary>
        /// The fields Unity would serialize: public or [SerializeField], not static, readonly or
        /// [NonSerialized]. The stand-in's own components keep all their state fields.
        /// </summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool standIn = t.Assembly == standInAssembly;
                    if (standIn && (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject))) continue;
                    if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            cached = list.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        /// <summary>
        /// Lists, arrays, structs and [Serializable] classes of the game or the stand-in are
        /// copied by value; other classes (dictionaries, delegates, interfaces) are not serialized.
        /// </summary>
        private static bool ByValue(Type type)
        {
            // Arrays and lists count as by-value here at any depth, so a jagged array or a list of
            // lists is copied element by element, whereas Unity does not serialize nested
            // containers and the clone's field would keep what its initializer gives.
            if (type.IsArray) return true;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return true;
            // Interface fields are never copied in this stub, even with [SerializeReference];
            // Unity serializes such fields by reference and the clone gets a copy of the
            // referenced object.
            if (type.IsPrimitive || type.IsEnum || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return false;
            bool system = type.Namespace != null && type.Namespace.StartsWith("System");
            if (system) return type.IsValueType;
            // Any struct of the game counts as by-value here, with or without [Serializable];
            // Unity serializes custom structs only when they carry [Serializable], so a field of
            // an unmarked struct type is copied in this stub but not by Unity.
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == standInAssembly;
        }

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate _:
                    return null;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (depth > 10) return null;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType && type.Namespace != null && type.Namespace.StartsWith("System")) return value;
            if (ByValue(type))
            {
                var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return null;
        }
    }
}
