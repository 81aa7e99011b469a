// Stand-in for Unity's CanvasGroup, written for this project: alpha and the interactable/raycast flags that the stand-in's clicks respect.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}
