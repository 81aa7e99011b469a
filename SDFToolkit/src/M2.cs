/*
 * Behaviour tree for a monster that, after the dead check and a chase, runs either the execute
 * strategy or a randomly picked attack from attackHandlers.
 */
using UnityEngine;

#nullable enable
public class M2 : UtilMonster {
    void Start() {
        tree = new BehaviourTree();
        var s1 = new Sequence(tree);
        s1.AddChild(CheckDeadStrategy());
        var l0 = new Leaf(new ChasingStrategy(Entity.Player, this,
            so,
            true));

        var s2 = new Selector();
        s2.AddChild(this.MoveToAndExecuteStrategy());
        s2.AddChild(new Leaf(new RandMutiAttacksStrategy(Entity.Player, this,
            () => !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured),
            currentAttack => {
                //随机选择攻击
                var index = Random.Range(0, attackHandlers.Length);
                return attackHandlers[index].so;
            }

        )));
        // Added after the dead check, so the chase runs second though it was built after it.
        s1.AddChild(l0);
        s1.AddChild(s2);
        tree.AddChild(s1);
    }
}
