/*
 * When its animator state exits, finds the parent TransportMachine_Level once and calls
 * ChargeFinish on it.
 */
using UnityEngine;

public class ReturnMachineAnimStartUp : StateMachineBehaviour
{
    TransportMachine_Level returnMachine;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!returnMachine)
        {
            returnMachine = animator.GetComponentInParent<TransportMachine_Level>();
        }

        returnMachine.ChargeFinish();
    }
}
