/*
 * When the turn-on animator state exits, finds the parent Machine once and sets its state to
 * Running.
 */
using UnityEngine;

public class MachineAnimTurningOn : StateMachineBehaviour
{
    Machine machine;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!machine)
        {
            machine = animator.GetComponentInParent<Machine>();
        }

        machine.TurnOnFinish();
    }
}
