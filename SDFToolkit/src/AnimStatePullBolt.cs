/*
 * Brackets the bolt-pull animation state: entering it calls PullBoltStart and leaving it calls
 * PullBoltFinish on the Player above the animator.
 */
using UnityEngine;

public class AnimStatePullBolt : StateMachineBehaviour {
    private Player playerInteractive;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (playerInteractive == null) {
            playerInteractive = animator.GetComponentInParent<Player>();
        }

        playerInteractive.PullBoltStart();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Both callbacks share one cached field, so whichever one runs first fills it.
        if(playerInteractive == null) {
            playerInteractive = animator.GetComponentInParent<Player>();
        }

        playerInteractive.PullBoltFinish();
    }
}
