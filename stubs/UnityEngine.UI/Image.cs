// Stand-in for Unity's UI Image, written for this project: keeps its sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
