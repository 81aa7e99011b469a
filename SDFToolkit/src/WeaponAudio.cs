/*
 * Plays and stops three weapon sound channels, taking each clip from the passed GunSO at play
 * time. Shoot uses PlayOneShot so shots overlap, while reload and bolt assign their clip and
 * restart the source. Play matches a single action value, whereas Stop tests each bit, so one call
 * can stop several channels.
 */
using System;
using UnityEngine;

public class WeaponAudio : MonoBehaviour
{
    [Flags]
    public enum Action
    {
        Reload = (1 << 0),
        Shoot = (1 << 1), 
        PullBolt = (1 << 2)
    }

    [SerializeField] private AudioSource shootSource;
    [SerializeField] private AudioSource reloadSource;
    [SerializeField] private AudioSource pullBoltSource;

    public void Play(Action action, GunSO gun)
    {
        switch (action)
        {
            case Action.Reload:
            {
                reloadSource.clip = gun.reloadClip;   
                reloadSource.Play();
                break;
            }
            case Action.Shoot:
            {
                shootSource.PlayOneShot(gun.shootClip);
                break;
            }
            case Action.PullBolt:
            case Action.Reload | Action.Shoot:
            {
                pullBoltSource.clip = gun.pullBoltClip;
                pullBoltSource.Play();
                break;
            }
        }
    }
    
    public void Stop(Action action)
    {
        // or 연산 후 한 번에 멈추는 것도 방법
        if((action & Action.PullBolt) != 0)
        {
            pullBoltSource.Stop();
        }

        if ((action & Action.Reload) != 0)
        {
            reloadSource.Stop();
        }
        
        if((action & Action.Shoot) != 0)
        {
            shootSource.Stop();
        }
    }
}
