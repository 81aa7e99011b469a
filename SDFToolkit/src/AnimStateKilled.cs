/*
 * Overrides the per-frame state update with an empty body, so it does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class AnimStateKilled : StateMachineBehaviour
{
    private Player player;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
