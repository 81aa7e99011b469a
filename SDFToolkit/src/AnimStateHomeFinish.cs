/*
 * On leaving the state, passes the home interactive type set on this state to the Player above the
 * animator, caching that lookup after the first exit.
 */
using UnityEngine;

public class AnimStateHomeFinish : StateMachineBehaviour {
    private Player player;

    /// <summary>
    /// Set per animator state in the inspector, so one behaviour class can report several different
    /// home actions.
    /// </summary>
    public Player.HomeInteractives type;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(player == null) {
            player = animator.GetComponentInParent<Player>();
        }

        player.HomeInteractiveFinish(type);
    }
}
