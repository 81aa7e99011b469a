/*
 * When the reload state is exited, finds the Player above the animator once, caches it, and calls
 * ReloadFinish on it.
 */
using UnityEngine;

public class AnimStateReload : StateMachineBehaviour {
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if(playerItem == null) {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.ReloadFinish();
    }
}
