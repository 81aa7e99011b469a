/*
 * Plays the jumpDown sound from the AudioLibrary above the animator each time the state is
 * entered, caching the library after the first lookup.
 */
using UnityEngine;

public class AnimStateJumpDown : StateMachineBehaviour {
    private AudioLibrary audio;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (audio == null) {
            audio = animator.GetComponentInParent<AudioLibrary>();
        }

        audio.Play("jumpDown");
    }
}
