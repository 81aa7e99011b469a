using UnityEngine;

/// <summary>
/// One sound asset that objects play where they stand.
/// </summary>
[CreateAssetMenu(menuName = "RRR Assets/Sound")]
public class SoundSO : ScriptableObject
{
    public AudioClip clip;
    [Range(0f, 1f)] public float volume = 1f;

    /// <summary>
    /// The sound gets one holder object under the parent, reused on later calls.
    /// </summary>
    public SoundHandler GetAudioHandler(Transform parent)
    {
        var holder = parent.Find(name);
        if (holder == null)
        {
            holder = new GameObject(name).transform;
            holder.SetParent(parent, false);
            holder.gameObject.AddComponent<AudioSource>();
        }

        var source = holder.GetComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        return new SoundHandler(source);
    }
}
