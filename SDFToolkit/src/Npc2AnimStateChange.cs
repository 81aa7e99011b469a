/*
 * When the animator state exits, looks up and caches the parent Npc2 component once.
 */
using UnityEngine;

public class Npc2AnimStateChange : StateMachineBehaviour
{
    Npc2 npc2;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (npc2 == null)
        {
            npc2 = animator.GetComponentInParent<Npc2>();
        }
    }
}
