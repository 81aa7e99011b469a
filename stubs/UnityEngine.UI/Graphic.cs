// Stand-in for Unity's UI Graphic, written for this project: color and material of a UI element; draws nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        private Material m_Material;

        /// <summary>
        /// The material set, or else one made for this graphic (UI/Default) on first use, so each
        /// graphic's shader values are its own.
        /// </summary>
        public virtual Material material
        {
            get { return m_Material ??= new Material(Shader.Find("UI/Default")); }
            set { m_Material = value; }
        }
    }
}
