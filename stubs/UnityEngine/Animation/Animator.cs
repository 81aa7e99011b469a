// Stand-in for Unity's Animator, written for this project: runs the states of its controller
// (RuntimeAnimatorController data) from its parameters, with state behaviours and animation events.
using System;
using System.Collections.Generic;
using Op = UnityEngine.RuntimeAnimatorController.Op;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly List<Animator> all = new List<Animator>();

        private RuntimeAnimatorController controller;
        private List<int> parameterIds = new List<int>();
        private List<float> parameterValues = new List<float>();
        private List<float> layerWeights = new List<float>();

        /// <summary>
        /// Current state and time in it per layer; null until the Animator (re)starts from the
        /// default states.
        /// </summary>
        [NonSerialized] private int[] states;
        [NonSerialized] private float[] times;
        [NonSerialized] private StateMachineBehaviour[][][] behaviours;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                states = null;
                behaviours = null;
            }
        }

        /// <summary>
        /// FNV-1a of the name: stable, so a name and its hash address the same parameter.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        public void SetTrigger(int id) { parameterValues[Index(id)] = 1; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetBool(int id, bool value) { parameterValues[Index(id)] = value ? 1 : 0; }
        public void SetFloat(int id, float value) { parameterValues[Index(id)] = value; }
        public void SetInteger(int id, int value) { parameterValues[Index(id)] = value; }

        /// <summary>
        /// Kept only: every layer runs whatever its weight.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight)
        {
            while (layerWeights.Count <= layerIndex) layerWeights.Add(0);
            layerWeights[layerIndex] = weight;
        }

        /// <summary>
        /// Any id not yet known is added with value 0, so every setter and condition works on a
        /// parameter the controller never declared, and a bool, float or int may be written under
        /// the same id. Unity instead warns that the parameter does not exist, or does not match
        /// the setter's type, and changes nothing.
        /// </summary>
        private int Index(int id)
        {
            int i = parameterIds.IndexOf(id);
            if (i >= 0) return i;
            parameterIds.Add(id);
            parameterValues.Add(0);
            return parameterIds.Count - 1;
        }

        internal override void OnAttached() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }

        internal static void Reset() { all.Clear(); }

        /// <summary>
        /// Once a frame after Update: every enabled, active, live Animator with a controller takes
        /// its transitions, advances its states and fires their events. One that does not count
        /// starts again from its default states when it counts again.
        /// </summary>
        internal static void UpdateAll(float dt)
        {
            foreach (var animator in all.ToArray())
            {
                if (animator.isDestroyed) continue;
                if (!animator.enabled || !animator.gameObject.activeInHierarchy || !animator.gameObject.IsLive || animator.controller == null)
                {
                    animator.states = null;
                    continue;
                }
                try
                {
                    animator.Step(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void Step(float dt)
        {
            var layers = controller.layers;
            if (states == null)
            {
                if (behaviours == null)
                {
                    var created = new StateMachineBehaviour[layers.Length][][];
                    for (int i = 0; i < layers.Length; i++)
                    {
                        created[i] = new StateMachineBehaviour[layers[i].states.Length][];
                        for (int s = 0; s < created[i].Length; s++) created[i][s] = layers[i].states[s].CreateBehaviours();
                    }
                    behaviours = created;
                }
                states = new int[layers.Length];
                times = new float[layers.Length];
                for (int i = 0; i < layers.Length && states != null; i++)
                {
                    states[i] = layers[i].defaultState;
                    Call(i, states[i], 0, 0);
                }
            }
            for (int i = 0; i < layers.Length && states != null; i++)
            {
                var layer = layers[i];
                var transition = FindTransition(layer, states[i]);
                if (transition != null)
                {
                    foreach (var c in transition.conditions)
                    {
                        if (c.op == Op.Trigger) parameterValues[Index(c.id)] = 0;
                    }
                    ChangeState(i, transition.to);
                    if (states == null) return;
                }
                int current = states[i];
                var state = layer.states[current];
                float before = times[i];
                float now = times[i] += dt;
                Call(i, current, 1, Normalized(state, now));
                float length = state.loop && state.length > 0 ? state.length : float.MaxValue;
                for (int loop = (int)(before / length); loop <= (int)(now / length); loop++)
                {
                    foreach (var e in state.events)
                    {
                        float at = e.time + loop * length;
                        if (states == null || states[i] != current || isDestroyed) return;
                        if (at > before && at <= now || at == 0 && before == 0) PlayerLoop.SendToObject(gameObject, e.function, e.arg);
                    }
                }
                if (states == null) return;
                if (!state.loop && now >= state.length) ChangeState(i, state.next);
            }
        }

        private RuntimeAnimatorController.Transition FindTransition(RuntimeAnimatorController.Layer layer, int current)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var t in layer.transitions)
                {
                    bool from = pass == 0 ? t.from == -1 && (t.to != current || t.self) : t.from == current;
                    if (from && Holds(t.conditions)) return t;
                }
            }
            return null;
        }

        private bool Holds(RuntimeAnimatorController.Condition[] conditions)
        {
            foreach (var c in conditions)
            {
                float v = parameterValues[Index(c.id)];
                bool holds = c.op switch
                {
                    Op.Trigger or Op.True => v != 0,
                    Op.False => v == 0,
                    Op.Greater => v > c.value,
                    Op.Less => v < c.value,
                    Op.Equal => v == c.value,
                    _ => v != c.value,
                };
                if (!holds) return false;
            }
            return true;
        }

        /// <summary>
        /// An instant transition, in Unity's order: the new state's OnStateEnter, then the old
        /// state's OnStateExit.
        /// </summary>
        private void ChangeState(int layer, int to)
        {
            int from = states[layer];
            float exitTime = Normalized(controller.layers[layer].states[from], times[layer]);
            states[layer] = to;
            times[layer] = 0;
            Call(layer, to, 0, 0);
            if (states != null) Call(layer, from, 2, exitTime);
        }

        private static float Normalized(RuntimeAnimatorController.State state, float time)
        {
            return state.length > 0 ? time / state.length : 1;
        }

        /// <summary>
        /// Sends OnStateEnter (0), OnStateUpdate (1) or OnStateExit (2) to a state's behaviours.
        /// </summary>
        private void Call(int layer, int state, int callback, float normalizedTime)
        {
            var info = new AnimatorStateInfo { normalizedTime = normalizedTime };
            foreach (var b in behaviours[layer][state])
            {
                try
                {
                    if (callback == 0) b.OnStateEnter(this, info, layer);
                    else if (callback == 1) b.OnStateUpdate(this, info, layer);
                    else b.OnStateExit(this, info, layer);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
