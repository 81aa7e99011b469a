using UnityEngine;

public class AnimStateShoot : StateMachineBehaviour {
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // The base call here is to OnStateEnter, though this method is OnStateExit.
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (playerItem == null) {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.ShootFinish();
    }
}
