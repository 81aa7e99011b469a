/*
 * When the animator leaves this state, finds the Player above the animator once, caches it, and
 * tells it that close combat has finished.
 */
using UnityEngine;

public class AnimStateCloseCombat : StateMachineBehaviour
{
    private Player playerItem;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (playerItem == null)
        {
            playerItem = animator.GetComponentInParent<Player>();
        }
        playerItem.CombatFinish();
    }
}
