/*
 * On leaving the injection state, tells the Player above the animator that the injection is
 * finished; the Player lookup runs once and is then cached.
 */
using UnityEngine;

public class AnimStateInjection : StateMachineBehaviour {
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (playerItem == null) {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.InjectionFinish();
    }
}
