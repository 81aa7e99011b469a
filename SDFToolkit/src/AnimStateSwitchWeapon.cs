/*
 * When the weapon-switch state is exited, reports SwitchWeaponFinish to the Player above the
 * animator, caching that lookup.
 */
using UnityEngine;

public class AnimStateSwitchWeapon : StateMachineBehaviour {
    Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(playerItem == null) {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.SwitchWeaponFinish();
    }
}
