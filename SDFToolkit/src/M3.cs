/*
 * Tree of dead check, player-found check, then execute, a static attack with handler 0, or moving
 * into its range. Damage checks test one collider of handler 0, chosen by SwitchToAttack.
 */
using UnityEngine;

#nullable enable

public class M3 : UtilMonster {
    private Collider2D checkColl = default!;

    void Start() {
        tree = new BehaviourTree();
        Sequence sequence = new Sequence(tree);
        sequence.AddChild(CheckDeadStrategy());
        sequence.AddChild(FoundPlayerStrategy(false));

        Selector selector = new Selector();
        selector.AddChild(this.MoveToAndExecuteStrategy());
        selector.AddChild(this.StaticAttackStrategy(attackHandlers[0].so, true));
        selector.AddChild(this.MoveToAttackRangeStrategy(attackHandlers[0].so));
        sequence.AddChild(selector);
        tree.AddChild(sequence);
    }

    /// <summary>
    /// Tests only the collider last chosen by SwitchToAttack.
    /// </summary>
    public override void CheckAttackDamage(MonsterAttackSO so) {
        if (!flags.Has(MonsterBase.Flags.DamageChecking)) {
            return;
        }

        CheckHitPlayer(so, checkColl);
    }

    /// <summary>
    /// Opens a damage window and clears HasAttackedPlayer; index must be below
    /// attackHandlers[0].colliders' length.
    /// </summary>
    public void SwitchToAttack(int index) {
        Debug.Log("Switch to attack ");
        flags.TurnOn(Flags.DamageChecking);
        flags.TurnOff(Flags.HasAttackedPlayer);
        checkColl = attackHandlers[0].colliders[index];
    }
}
