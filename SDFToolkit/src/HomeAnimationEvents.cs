/*
 * Animation event handlers called by name: one plays the home footstep sound, the other forwards
 * SleepFinish to the player.
 */
using UnityEngine;

public class HomeAnimationEvents : MonoBehaviour
{
    [SerializeField]
    private AudioLibrary audio;
    [SerializeField]
    private Player player;

    private void Footsteps()
    {
        audio.Play("homeStep");
    }

    private void SleepFinish()
    {
        player.SleepFinish();
    }
}
