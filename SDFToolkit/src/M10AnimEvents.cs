/*
 * Animation event receiver for M10: the generic attack window toggles all four blades after the
 * base flag change, and each per-blade event toggles one blade. Unity calls these private methods
 * by name.
 */
using UnityEngine;

public class M10AnimEvents : MonsterAnimEvents {
    /// <summary>
    /// Assigned in the inspector, unlike the base class's monster, which Awake finds in parents.
    /// </summary>
    [SerializeField] M10 m10;

    protected override void AttackBegin() {
        base.AttackBegin();
        m10.TurnOnBlade(true, true, true, true);
    }

    protected override void AttackEnd() {
        base.AttackEnd();
        m10.TurnOffBlade(true, true, true, true);
    }

    private void Blade0Begin() {
        m10.TurnOnBlade(true);
    }

    private void Blade0End() {
        m10.TurnOffBlade(true);
    }

    private void Blade1Begin() {
        m10.TurnOnBlade(false, true);
    }

    private void Blade1End() {
        m10.TurnOffBlade(false, true);
    }

    private void Blade2Begin() {
        m10.TurnOnBlade(false, false, true);
    }

    private void Blade2End() {
        m10.TurnOffBlade(false, false, true);
    }

    private void Blade3Begin() {
        m10.TurnOnBlade(false, false, false, true);
    }

    private void Blade3End() {
        m10.TurnOffBlade(false, false, false, true);
    }


    private void WakeUpFinish() {
        m10.WakeUpFinish();
    }

    private void OnDead() {
        m10.OnDead();
    }
}
