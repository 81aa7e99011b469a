/*
 * When its animator state exits, finds the SaveMachine above the animator and marks its turn-off
 * finished. The null check skips the call if no SaveMachine parent exists.
 */
using UnityEngine;

public class MachineAnimTurningOff : StateMachineBehaviour
{
    SaveMachine machine;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!machine)
        {
            machine = animator.GetComponentInParent<SaveMachine>();
        }

        if (machine != null)
        {
            machine.TurnOffFinish();
        }
    }
}
