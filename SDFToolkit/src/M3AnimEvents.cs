/*
 * Routes M3's animation events: the two attack phases pick colliders 0 and 1, and AttackEnd closes
 * the damage window.
 */
using UnityEngine;

public class M3AnimEvents : MonoBehaviour {
    M3 m3;

    void Awake() {
        m3 = GetComponentInParent<M3>();
    }

    void AttackFirstBegin() {
        m3.SwitchToAttack(0);
    }

    void AttackSecondBegin() {
        m3.SwitchToAttack(1);
    }

    void AttackEnd() {
        m3.flags.TurnOff(MonsterBase.Flags.DamageChecking);
    }
}
