// Stand-in for Unity's RuntimeAnimatorController, written for this project: an animator
// controller read from JSON data (layers, states, transitions, behaviours, animation events).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal Layer[] layers;

        internal sealed class Layer
        {
            internal int defaultState;
            internal State[] states;
            internal Transition[] transitions;
        }

        internal sealed class State
        {
            internal string name;
            internal float length;
            internal bool loop;
            internal int next;
            internal string[] behaviourNames;
            internal JsonElement[] behaviourFields;
            internal Type[] behaviourTypes;
            internal AnimEvent[] events;

            /// <summary>
            /// New behaviour instances for one Animator, their fields set from the data.
            /// </summary>
            internal StateMachineBehaviour[] CreateBehaviours()
            {
                if (behaviourTypes == null)
                {
                    behaviourTypes = new Type[behaviourNames.Length];
                    for (int i = 0; i < behaviourNames.Length; i++)
                    {
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            behaviourTypes[i] ??= assembly.GetType(behaviourNames[i]);
                        }
                        if (behaviourTypes[i] == null) Debug.LogError("Animator: no StateMachineBehaviour " + behaviourNames[i]);
                    }
                }
                var list = new List<StateMachineBehaviour>();
                for (int i = 0; i < behaviourTypes.Length; i++)
                {
                    if (behaviourTypes[i] == null) continue;
                    var behaviour = (StateMachineBehaviour)ScriptableObject.CreateInstance(behaviourTypes[i]);
                    if (behaviourFields[i].ValueKind == JsonValueKind.Object)
                    {
                        foreach (var f in behaviourFields[i].EnumerateObject())
                        {
                            var field = behaviourTypes[i].GetField(f.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (field == null) throw new FormatException($"Animator: {behaviourNames[i]} has no field {f.Name}");
                            field.SetValue(behaviour, Value(f.Value, field.FieldType));
                        }
                    }
                    list.Add(behaviour);
                }
                return list.ToArray();
            }

            private static object Value(JsonElement v, Type type)
            {
                if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
                if (v.ValueKind == JsonValueKind.String) return v.GetString();
                if (v.ValueKind == JsonValueKind.Number) return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
                return v.GetBoolean();
            }
        }

        internal struct AnimEvent
        {
            internal float time;
            internal string function;
            internal object arg;
        }

        internal sealed class Transition
        {
            internal int from;
            internal int to;
            internal bool self;
            internal Condition[] conditions;
        }

        internal enum Op { Trigger, True, False, Greater, Less, Equal, NotEqual }

        internal struct Condition
        {
            internal int id;
            internal Op op;
            internal float value;
        }

        /// <summary>
        /// Reads a controller. Format (all names are case-sensitive):
        /// <code>
        /// { "name": "Player",
        ///   "layers": [ { "name": "Base", "default": "Idle",      // default: the first state
        ///     "states": [
        ///       { "name": "Idle", "length": 1, "loop": true },     // length in seconds, 1 if not given
        ///       { "name": "Reload", "length": 1.2, "next": "Idle",  // next: else the default state
        ///         "behaviours": [ "AnimStateReload",                // StateMachineBehaviour class names
        ///                         { "type": "AnimStateHomeFinish", "fields": { "type": "Toilet" } } ],
        ///         "events": [ { "time": 0.6, "function": "Reload0" },
        ///                     { "time": 0.1, "function": "Footsteps", "string": "x" } ] } ],
        ///     "transitions": [
        ///       { "from": "Any", "to": "Reload", "when": [ "Reload" ] },
        ///       { "from": "Idle", "to": "Walk", "when": [ "Speed > 0.1" ] },
        ///       { "from": "Any", "to": "Dead", "when": [ "IsDead == true" ], "self": false } ] } ] }
        /// </code>
        /// A state without "loop": true goes to "next" (else the layer's default state) when its
        /// length has run. Behaviour classes are found by name in the loaded assemblies; "fields"
        /// sets their fields (enums by name, numbers, bools, strings). An event calls the method
        /// "function" on the scripts of the Animator's GameObject when the state's time passes
        /// "time" (seconds; again each loop), with the argument "string", "int" or "float" if one
        /// is given. Conditions, all of which must hold: "Name" (trigger set; the transition
        /// consumes it), "Name == true|false" (bool), "Name &gt; n", "Name &lt; n" (float),
        /// "Name == n", "Name != n" (int). Parameters are addressed by name or
        /// Animator.StringToHash(name). Transitions from "Any" are checked before the current
        /// state's own and do not go to the state they are in unless "self": true.
        /// </summary>
        public static RuntimeAnimatorController FromJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            var controller = new RuntimeAnimatorController();
            controller.name = Str(root, "name") ?? "Controller";
            var layers = new List<Layer>();
            foreach (var l in root.GetProperty("layers").EnumerateArray())
            {
                var states = new List<State>();
                var index = new Dictionary<string, int>();
                var nexts = new List<string>();
                foreach (var s in l.GetProperty("states").EnumerateArray())
                {
                    var state = new State { name = Str(s, "name"), length = Num(s, "length", 1) };
                    state.loop = s.TryGetProperty("loop", out var loop) && loop.GetBoolean();
                    var names = new List<string>();
                    var fields = new List<JsonElement>();
                    foreach (var b in Items(s, "behaviours"))
                    {
                        bool plain = b.ValueKind == JsonValueKind.String;
                        names.Add(plain ? b.GetString() : Str(b, "type"));
                        fields.Add(!plain && b.TryGetProperty("fields", out var f) ? f.Clone() : default);
                    }
                    state.behaviourNames = names.ToArray();
                    state.behaviourFields = fields.ToArray();
                    var events = new List<AnimEvent>();
                    foreach (var e in Items(s, "events"))
                    {
                        object arg = null;
                        if (e.TryGetProperty("string", out var a)) arg = a.GetString();
                        else if (e.TryGetProperty("int", out a)) arg = a.GetInt32();
                        else if (e.TryGetProperty("float", out a)) arg = a.GetSingle();
                        events.Add(new AnimEvent { time = Num(e, "time", 0), function = Str(e, "function"), arg = arg });
                    }
                    state.events = events.ToArray();
                    nexts.Add(Str(s, "next"));
                    index[state.name] = states.Count;
                    states.Add(state);
                }
                var layer = new Layer { states = states.ToArray() };
                layer.defaultState = Find(index, Str(l, "default"), 0);
                for (int i = 0; i < states.Count; i++) states[i].next = Find(index, nexts[i], layer.defaultState);
                var transitions = new List<Transition>();
                foreach (var t in Items(l, "transitions"))
                {
                    string from = Str(t, "from");
                    var transition = new Transition
                    {
                        from = from == "Any" ? -1 : Find(index, from, -2),
                        to = Find(index, Str(t, "to"), -2),
                        self = t.TryGetProperty("self", out var self) && self.GetBoolean(),
                    };
                    var conditions = new List<Condition>();
                    foreach (var c in Items(t, "when")) conditions.Add(ParseCondition(c.GetString()));
                    transition.conditions = conditions.ToArray();
                    transitions.Add(transition);
                }
                layer.transitions = transitions.ToArray();
                layers.Add(layer);
            }
            controller.layers = layers.ToArray();
            return controller;
        }

        private static Condition ParseCondition(string text)
        {
            var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var c = new Condition { id = Animator.StringToHash(parts[0]) };
            if (parts.Length == 1) return c;
            if (parts.Length != 3) throw new FormatException("Animator condition: " + text);
            string v = parts[2];
            if (parts[1] == "==" && (v == "true" || v == "false"))
            {
                c.op = v == "true" ? Op.True : Op.False;
                return c;
            }
            c.value = float.Parse(v, CultureInfo.InvariantCulture);
            switch (parts[1])
            {
                case ">": c.op = Op.Greater; break;
                case "<": c.op = Op.Less; break;
                case "==": c.op = Op.Equal; break;
                case "!=": c.op = Op.NotEqual; break;
                default: throw new FormatException("Animator condition: " + text);
            }
            return c;
        }

        private static int Find(Dictionary<string, int> index, string name, int fallback)
        {
            if (name == null) return fallback;
            if (index.TryGetValue(name, out int i)) return i;
            throw new FormatException("Animator controller: no state " + name);
        }

        private static string Str(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out var v) ? v.GetString() : null;
        }

        private static float Num(JsonElement e, string key, float fallback)
        {
            return e.TryGetProperty(key, out var v) ? v.GetSingle() : fallback;
        }

        private static IEnumerable<JsonElement> Items(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out var v) ? v.EnumerateArray() : new JsonElement[0];
        }
    }
}
