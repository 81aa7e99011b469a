// Stand-in for Unity's UI Selectable, written for this project: the interactable flag that clicks respect.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Nothing shows selection in the stand-in.
        /// </summary>
        public virtual void Select() { }
    }
}
