using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Named sounds played through AudioSources on this GameObject. NoOverlaps does not restart a
/// sound still playing, Looping plays until stopped, OneShot overlaps itself.
/// </summary>
public class AudioLibrary : MonoBehaviour
{
    [Serializable]
    public class Sound
    {
        public string name;
        public AudioClip clip;
        public AudioType type;
        [Range(0f, 1f)] public float volume = 1f;
    }

    /// <summary>
    /// Play looks sounds up with Array.Find, so where two entries share a name only the first is
    /// ever played.
    /// </summary>
    [SerializeField] private Sound[] sounds = new Sound[0];

    /// <summary>
    /// One AudioSource per sound name, made on first play and reused after that; Stop only finds
    /// sounds played before.
    /// </summary>
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    public void Play(string name)
    {
        var sound = Array.Find(sounds, s => s.name == name);
        if (sound == null)
        {
            Debug.LogWarning($"{gameObject.name} has no sound named {name}");
            return;
        }

        var source = GetSource(sound);
        switch (sound.type)
        {
            case AudioType.NoOverlaps:
                // A call while the sound is still playing is ignored, not restarted.
                if (source.isPlaying) return;
                source.volume = sound.volume;
                source.Play();
                break;
            case AudioType.Looping:
                source.loop = true;
                source.volume = sound.volume;
                // The volume is updated even when the loop is already running, but the clip is not
                // restarted.
                if (!source.isPlaying) source.Play();
                break;
            case AudioType.OneShot:
                source.volume = sound.volume;
                // One-shots share one source, so this volume also applies to copies of the clip
                // that are still playing.
                source.PlayOneShot(sound.clip);
                break;
        }
    }

    /// <summary>
    /// Stops at once when asked, otherwise fades out over 0.2 s first.
    /// </summary>
    public void Stop(string name, bool immdiately = false)
    {
        if (!sources.TryGetValue(name, out var source) || !source.isPlaying) return;

        if (immdiately)
        {
            source.Stop();
            return;
        }
        // The fade leaves the volume at 0; the next Play sets the sound's volume again, so it is
        // heard.
        DOVirtual.Float(source.volume, 0, 0.2f, v => source.volume = v).onComplete += source.Stop;
    }

    private AudioSource GetSource(Sound sound)
    {
        // A destroyed AudioSource compares equal to null, so it gets replaced instead of reused.
        if (!sources.TryGetValue(sound.name, out var source) || source == null)
        {
            source = CreateSource();
            source.clip = sound.clip;
            sources[sound.name] = source;
        }
        return source;
    }

    protected virtual AudioSource CreateSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }
}
