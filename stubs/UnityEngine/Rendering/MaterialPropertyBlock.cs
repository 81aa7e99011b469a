// Stand-in for Unity's MaterialPropertyBlock, written for this project: per-renderer float
// overrides, kept by Shader.PropertyToID id.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float v) ? v : 0f; }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            floats.Clear();
            if (other == null) return;
            foreach (var pair in other.floats) floats[pair.Key] = pair.Value;
        }
    }
}
