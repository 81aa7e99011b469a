/*
 * When its animator state exits, finds the TransportMachine_Home above the animator and caches it
 * after the first lookup.
 */
using UnityEngine;

public class TransportMachineAnimStateSave1 : StateMachineBehaviour
{
    TransportMachine_Home transportMachine;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!transportMachine)
        {
            transportMachine = animator.GetComponentInParent<TransportMachine_Home>();
        }

    }
}
