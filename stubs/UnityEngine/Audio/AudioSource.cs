// Stand-in for Unity's AudioSource and AudioListener, written for this project: a source keeps
// its clip, volume and whether it is playing (on the game clock); nothing is heard or printed.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        /// <summary>
        /// True from Play until the clip's length has passed (forever when looping), false after Stop.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// Plays over whatever is playing; changes neither clip nor isPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }
}
