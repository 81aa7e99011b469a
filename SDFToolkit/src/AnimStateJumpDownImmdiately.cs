/*
 * Plays the same jumpDown sound as the entry variant, but only when the state is exited, caching
 * the AudioLibrary above the animator.
 */
using UnityEngine;

public class AnimStateJumpDownImmdiately : StateMachineBehaviour {
    private AudioLibrary audio;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (audio == null) {
            audio = animator.GetComponentInParent<AudioLibrary>();
        }

        audio.Play("jumpDown");
    }
}
