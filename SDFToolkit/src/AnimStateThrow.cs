/*
 * When the throw state is exited, finds the Player above the animator once, caches it, and tells
 * it that the throw has finished.
 */
using UnityEngine;

public class AnimStateThrow : StateMachineBehaviour
{
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (playerItem == null)
        {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.ThrowFinish();
    }
}
