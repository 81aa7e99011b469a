/*
 * Receives M11's animation events: attack starts pick a collider through SwitchToAttack, AttackEnd
 * closes the damage window, Footsteps plays "step"; both components are found in parents at Awake.
 */
using UnityEngine;

public class M11AnimationEvents : MonoBehaviour {
    M11 m11;
    SyncPositionAudioLibrary audioLibrary;

    void Awake() {
        m11 = GetComponentInParent<M11>();
        audioLibrary = GetComponentInParent<SyncPositionAudioLibrary>();
    }

    void AttackEnd() {
        m11.flags.TurnOff(MonsterBase.Flags.DamageChecking);
    }

    void Attack0Begin() {
        m11.SwitchToAttack(1);
    }

    void Attack1FirstBegin() {
        m11.SwitchToAttack(0);
    }

    void Attack1SecondBegin() {
        m11.SwitchToAttack(1);
    }

    void Footsteps() {
        audioLibrary.Play("step");
    }
}
