/*
 * Loads every asset from JSON into one name-keyed dictionary and answers lookups by name and type.
 * Load reads the layers, string tables and asset lists from the top-level files, then the animator
 * controllers. It fills the ScriptableObjects' fields only after all objects exist, so a field may
 * name an asset from any file whatever the reading order. Value turns each JSON value into the
 * field's type, recursing through arrays, lists and nested objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Eflatun.SceneReference;
using UnityEngine;
using UnityEngine.Localization.Settings;
using Object = UnityEngine.Object;

/// <summary>
/// The project's assets, read from the JSON files under SDFToolkit/Assets: ScriptableObjects
/// by name ({"class": "GunSO", "name": "Pistol", field: value, ...}; a string names another asset,
/// and names no asset has become blank placeholder sprites and clips), animator controllers
/// (Animators/NAME.json), the string tables ("strings": {table: {key: [one value per language]}})
/// and the layer names ("layers").
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// ScriptableObjects and animator controllers share this dictionary, so a name must be unique
    /// across both; Dictionary.Add throws on a repeat.
    /// </summary>
    private static readonly Dictionary<string, Object> all = new Dictionary<string, Object>();
    /// <summary>
    /// Class names in the JSON are resolved in the assembly that defines Player, and GetType with
    /// true throws when a name is not found there.
    /// </summary>
    private static readonly System.Reflection.Assembly gameAssembly = typeof(Player).Assembly;

    public static string Folder => Path.Combine(AppContext.BaseDirectory, "Assets");

    public static void Load()
    {
        // Once any asset is stored, later calls return at once, so a second Load reads nothing.
        if (all.Count > 0) return;
        var assets = new List<(Object, JsonElement)>();
        foreach (var file in Directory.GetFiles(Folder, "*.json"))
        {
            var root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (root.TryGetProperty("layers", out var layers))
            {
                StandIn.SetLayerNames(layers.EnumerateArray().Select(l => l.GetString()).ToArray());
            }
            if (root.TryGetProperty("strings", out var tables))
            {
                foreach (var table in tables.EnumerateObject())
                {
                    foreach (var entry in table.Value.EnumerateObject())
                    {
                        LocalizationSettings.AddStringTableEntry(table.Name, entry.Name, entry.Value.EnumerateArray().Select(v => v.GetString()).ToArray());
                    }
                }
            }
            if (root.TryGetProperty("assets", out var list))
            {
                foreach (var e in list.EnumerateArray())
                {
                    var so = ScriptableObject.CreateInstance(gameAssembly.GetType(e.GetProperty("class").GetString(), true));
                    so.name = e.GetProperty("name").GetString();
                    all.Add(so.name, so);
                    assets.Add((so, e));
                }
            }
        }
        foreach (var file in Directory.GetFiles(Path.Combine(Folder, "Animators"), "*.json"))
        {
            var controller = RuntimeAnimatorController.FromJson(File.ReadAllText(file));
            controller.name = Path.GetFileNameWithoutExtension(file);
            all.Add(controller.name, controller);
        }
        // Fields are filled last so that a reference to an asset defined later, or to an animator,
        // already resolves.
        foreach (var (so, e) in assets) SetFields(so, e);
    }

    public static T Get<T>(string name) where T : Object
    {
        return (T)Find(name, typeof(T));
    }

    public static IEnumerable<T> All<T>() where T : Object
    {
        return all.Values.OfType<T>();
    }

    private static Object Find(string name, Type type)
    {
        // A stored object is returned whatever its type, so Get with a name that belongs to
        // another type fails at the cast.
        if (all.TryGetValue(name, out var found)) return found;
        // An unknown sprite or clip name produces a new object on each call, and that object is
        // not stored in the dictionary.
        if (type == typeof(Sprite)) return Sprite.Create(name);
        if (type == typeof(AudioClip)) return AudioClip.Create(name, 1);
        throw new KeyNotFoundException($"no asset named {name}");
    }

    private static void SetFields(object target, JsonElement e)
    {
        foreach (var p in e.EnumerateObject())
        {
            if (p.Name == "class" || p.Name == "name") continue;
            var field = Build.Field(target.GetType(), p.Name);
            field.SetValue(target, Value(p.Value, field.FieldType));
        }
    }

    private static object Value(JsonElement e, Type type)
    {
        if (e.ValueKind == JsonValueKind.Null) return null;
        if (type == typeof(string)) return e.GetString();
        if (type.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt32()) : Enum.Parse(type, e.GetString());
        if (type == typeof(bool)) return e.GetBoolean();
        // Numbers pass through double: an int field given 3 receives 3, and given 2.5 receives 2,
        // because Convert rounds halves to even.
        if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type);
        if (typeof(Object).IsAssignableFrom(type)) return Find(e.GetString(), type);
        if (type == typeof(SceneReference)) return new SceneReference(e.GetString());
        // Vectors, curves, arrays and lists need a JSON array here; any other kind of value leaves
        // numbers null.
        var numbers = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().ToArray() : null;
        if (type == typeof(Vector2)) return new Vector2(numbers[0].GetSingle(), numbers[1].GetSingle());
        if (type == typeof(Vector3)) return new Vector3(numbers[0].GetSingle(), numbers[1].GetSingle(), numbers[2].GetSingle());
        if (type == typeof(AnimationCurve))
        {
            // Each key is a two-element [time, value] array, so [[0,0],[1,2]] gives a curve rising
            // from 0 to 2 over one unit of time.
            return new AnimationCurve(numbers.Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
        }
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType(), numbers.Length);
            for (int i = 0; i < numbers.Length; i++) array.SetValue(Value(numbers[i], type.GetElementType()), i);
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in numbers) list.Add(Value(item, type.GetGenericArguments()[0]));
            return list;
        }
        // Any other type is created with its parameterless constructor and filled from a JSON
        // object by SetFields, field by field.
        var value = Activator.CreateInstance(type);
        SetFields(value, e);
        return value;
    }
}
