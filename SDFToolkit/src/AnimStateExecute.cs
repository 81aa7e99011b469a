/*
 * Animator state behaviour that reads the state's normalizedTime on every OnStateUpdate callback
 * of its state.
 */
using UnityEngine;

public class AnimStateExecute : StateMachineBehaviour {
    public override void OnStateUpdate(Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex) {
        var normalizedTime = stateInfo.normalizedTime;
    }
}
