/*
 * Same tree as in M1: while not Dead, chase the player, then try execute, a static attack0 attack
 * or moving into attack0's range, in that order.
 */
using UnityEngine;

#nullable enable

public class M14 : UtilMonster {
    [SerializeField] private MonsterAttackSO attack0 = default!;

    void Start() {
        tree = new BehaviourTree();
        var s1 = new Sequence(tree);
        var l0_0 = new Leaf(new Condition(() => !flags.Has(Flags.Dead)));
        var l0_1 = new Leaf(new ChasingStrategy(Entity.Player, this,
            so,
            true));
        var s2 = new Selector();
        var l1_0 = new Leaf(new MoveToAndExecuteStrategy(Entity.Player, this));
        // The run condition stops the static attack when the monster is Dead or Injured.
        var l1_1 = new Leaf(new StaticAttackStrategy(Entity.Player, this,
            attack0, () => !flags.Has(MonsterBase.Flags.Dead) && !flags.Has(MonsterBase.Flags.Injured),
            true));
        var l1_2 = new Leaf(new MoveToAttackRangeStrategy(Entity.Player, this, attack0.attackRange));

        s2.AddChild(l1_0);
        s2.AddChild(l1_1);
        s2.AddChild(l1_2);
        s1.AddChild(l0_0);
        s1.AddChild(l0_1);
        s1.AddChild(s2);
        tree.AddChild(s1);
    }
}
