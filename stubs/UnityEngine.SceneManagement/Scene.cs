// Stand-in for Unity's Scene, written for this project: a handle on a loaded scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public int handle { get { return data?.handle ?? 0; } }

        public bool IsValid() { return data != null; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
