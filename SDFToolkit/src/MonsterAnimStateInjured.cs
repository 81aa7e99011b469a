/*
 * When its injured state is exited, calls OnInjuredFinish on the UtilMonster found in parents,
 * looked up once and cached.
 */
using UnityEngine;

public class MonsterAnimStateInjured : StateMachineBehaviour {
    UtilMonster monster;

    public override void OnStateExit(Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex) {
        if (monster == null) {
            monster = animator.GetComponentInParent<UtilMonster>();
        }

        monster.OnInjuredFinish();
    }
}
