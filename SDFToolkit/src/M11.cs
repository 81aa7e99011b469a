/*
 * Builds a tree named "M11": dead check, found-player check, then execute or a random attack from
 * attackHandlers. Each attack phase picks one collider of handler 0 through SwitchToAttack, and
 * CheckAttackDamage tests only that collider while DamageChecking is on.
 */
using UnityEngine;

#nullable enable

public class M11 : UtilMonster {
    private Collider2D checkColl = default!;

    void Start() {
        tree = new BehaviourTree("M11");
        Sequence sequence = new Sequence();
        sequence.AddChild(CheckDeadStrategy());
        sequence.AddChild(FoundPlayerStrategy(true));
        Selector selector = new Selector();
        selector.AddChild(this.MoveToAndExecuteStrategy());
        selector.AddChild(new Leaf(new RandMutiAttacksStrategy(Entity.Player, this,
            () => !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured),
            currentAttack => {
                //随机选择攻击
                var index = Random.Range(0, attackHandlers.Length);
                return attackHandlers[index].so;
            }

        )));
        sequence.AddChild(selector);
        tree.AddChild(sequence);
    }

    /// <summary>
    /// index chooses from attackHandlers[0].colliders; the animation events pass 1, 0 and 1.
    /// </summary>
    public void SwitchToAttack(int index) {
        Debug.Log("Switch to attack ");
        flags.TurnOn(Flags.DamageChecking);
        flags.TurnOff(Flags.HasAttackedPlayer);
        checkColl = attackHandlers[0].colliders[index];
    }

    public override void CheckAttackDamage(MonsterAttackSO so) {
        if (!flags.Has(MonsterBase.Flags.DamageChecking)) {
            return;
        }

        CheckHitPlayer(so, checkColl);
    }
}
