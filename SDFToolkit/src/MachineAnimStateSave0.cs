/*
 * When its animator state exits, plays the "save1" clip from the parent Machine's audio library,
 * caching the Machine after the first lookup.
 */
using UnityEngine;

public class MachineAnimStateSave0 : StateMachineBehaviour
{
    Machine machine;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (machine == null)
        {
            machine = animator.GetComponentInParent<Machine>();
        }

        machine.audioLibrary.Play("save1");
    }
}
