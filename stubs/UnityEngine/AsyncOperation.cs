// Stand-in for Unity's AsyncOperation, written for this project: the progress of a scene load or
// unload, moved on by SceneManager each frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get { return progress >= 1; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}
