// Stand-in for Unity's Renderer and MeshRenderer, written for this project: keep their enabled
// flag, material and property block; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        [NonSerialized] private bool instanced;
        [NonSerialized] private MaterialPropertyBlock block;

        /// <summary>
        /// Like Unity, the first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        /// <summary>
        /// Keeps a copy of the block; later changes to the block need another call, as in Unity.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block ??= new MaterialPropertyBlock();
            block.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer { }
}
