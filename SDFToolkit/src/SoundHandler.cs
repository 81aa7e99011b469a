using UnityEngine;

/// <summary>
/// Plays a SoundSO through the source it was given.
/// </summary>
public class SoundHandler
{
    private readonly AudioSource source;

    public SoundHandler(AudioSource source)
    {
        this.source = source;
    }

    public void Play()
    {
        source.Play();
    }
}
