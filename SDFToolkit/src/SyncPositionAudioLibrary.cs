using UnityEngine;

/// <summary>
/// An AudioLibrary whose sources sit on a holder object that follows this GameObject, so a sound
/// keeps playing when this object is turned off.
/// </summary>
public class SyncPositionAudioLibrary : AudioLibrary
{
    private GameObject holder;

    protected override AudioSource CreateSource()
    {
        if (holder == null)
        {
            holder = new GameObject(gameObject.name + " Audio");
            holder.transform.position = transform.position;
        }
        return holder.AddComponent<AudioSource>();
    }

    private void LateUpdate()
    {
        if (holder != null)
        {
            holder.transform.position = transform.position;
        }
    }

    private void OnDestroy()
    {
        if (holder != null)
        {
            Destroy(holder);
        }
    }
}
