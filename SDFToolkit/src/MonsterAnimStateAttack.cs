/*
 * When its attack state is exited, calls FinishAttack on the UtilMonster found in parents, looked
 * up once and cached.
 */
using UnityEngine;

public class MonsterAnimStateAttack : StateMachineBehaviour {
    UtilMonster monster;

    public override void OnStateExit(Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex) {
        if (monster == null) {
            monster = animator.GetComponentInParent<UtilMonster>();
        }

        monster.FinishAttack();
    }
}
