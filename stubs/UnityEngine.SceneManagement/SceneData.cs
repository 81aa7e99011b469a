// Stand-in for a loaded Unity scene's contents, written for this project: its name and its root
// objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        private static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded;

        internal SceneData(string name) { this.name = name; }
    }
}
