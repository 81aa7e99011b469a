// Stand-in for Eflatun.SceneReference's SceneReference, written for this project: a scene asset
// path and its name.
using System;

namespace Eflatun.SceneReference
{
    [Serializable]
    public class SceneReference
    {
        private string path;

        private SceneReference() { }

        /// <summary>
        /// For the host: an asset path such as "Assets/Scenes/GamePlay.unity".
        /// </summary>
        public SceneReference(string path) { this.path = path; }

        public string Path { get { return path; } }

        /// <summary>
        /// The file name without its extension, e.g. "GamePlay".
        /// </summary>
        public string Name { get { return System.IO.Path.GetFileNameWithoutExtension(path); } }
    }
}
