// Stand-in for Unity's Sprite, written for this project: a blank placeholder with a name.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite() { }

        /// <summary>
        /// Stand-in only: a blank sprite for the host's placeholder art.
        /// </summary>
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }
}
