/*
 * On leaving its animator state, finds the parent M10 once, caches it, and calls WakeUpFinish.
 */
using UnityEngine;

public class M10AnimStateLand : StateMachineBehaviour {
    M10 m10;

    public override void OnStateExit(Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex) {
        if (m10 == null) {
            m10 = animator.GetComponentInParent<M10>();
        }

        m10.WakeUpFinish();
    }
}
