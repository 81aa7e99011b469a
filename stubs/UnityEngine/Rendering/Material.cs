// Stand-in for Unity's Material, written for this project: keeps its shader, float properties
// (by name or Shader.PropertyToID id, which are the same property) and keywords; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private string[] keywords = Array.Empty<string>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            if ((object)shader == null) throw new ArgumentNullException(nameof(shader));
            this.shader = shader;
        }

        /// <summary>
        /// A copy, as Renderer.material makes for its renderer.
        /// </summary>
        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name + " (Instance)";
            keywords = (string[])source.keywords.Clone();
            foreach (var pair in source.floats) floats[pair.Key] = pair.Value;
        }

        public string[] shaderKeywords
        {
            get { return (string[])keywords.Clone(); }
            set { keywords = value == null ? Array.Empty<string>() : (string[])value.Clone(); }
        }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float v) ? v : 0f; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }
}
