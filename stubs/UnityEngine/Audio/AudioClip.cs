// Stand-in for Unity's AudioClip, written for this project: a blank placeholder with a name and a length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float length { get; private set; }

        /// <summary>
        /// Stand-in only: blank placeholder audio of the given length, for the host.
        /// </summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }
}
