/*
 * Tells the Player on or above the animator that shooting has finished whenever this animator
 * state exits.
 */
using UnityEngine;

public class AnimStateShoot : StateMachineBehaviour {
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        base.OnStateExit(animator, stateInfo, layerIndex);
        // The Player lookup is cached after the first exit.
        if (playerItem == null) {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.ShootFinish();
    }
}
