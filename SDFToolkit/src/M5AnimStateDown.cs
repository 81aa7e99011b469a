/*
 * On leaving its animator state, caches the parent M5 on first use and calls its WakeUpFinish.
 */
using UnityEngine;

public class M5AnimStateDown : StateMachineBehaviour {
    M5 m5;

    public override void OnStateExit(Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex) {
        if (!m5) {
            m5 = animator.GetComponentInParent<M5>();
        }

        m5.WakeUpFinish();
    }
}
