/*
 * M6 and M7 build the same tree: a dead check, a found-player check, then a selector with children
 * in the order execute, pounce attack, and approach to the pounce attack's range.
 * AroundPlayerStrategy keeps steering a monster just past the player while its run condition
 * holds. M8 uses it in a Parallel node next to a static attack, so the monster keeps moving around
 * the player while attacking.
 */
using UnityEngine;

public class M6 : UtilMonster
{
    [SerializeField] MonsterPounceAttackSO attack0;


    void Start()
    {
        tree = new BehaviourTree("behaviour Tree");

        Sequence seq = new(tree);

        seq.AddChild(CheckDeadStrategy());
        seq.AddChild(FoundPlayerStrategy(true));

        Selector selectFindOrDead = new();

        selectFindOrDead.AddChild(MoveToAndExecuteStrategy());
        selectFindOrDead.AddChild(PounceAttackStrategy(attack0));
        selectFindOrDead.AddChild(MoveToAttackRangeStrategy(attack0));

        seq.AddChild(selectFindOrDead);

        tree.AddChild(seq);
    }
}
public class M7 : UtilMonster
{
    [SerializeField] MonsterPounceAttackSO attack0;

    void Start()
    {
        tree = new BehaviourTree("behaviour Tree");

        Sequence seq = new(tree);

        Selector selectFindOrDead = new();

        selectFindOrDead.AddChild(MoveToAndExecuteStrategy());
        selectFindOrDead.AddChild(PounceAttackStrategy(attack0));
        selectFindOrDead.AddChild(MoveToAttackRangeStrategy(attack0));

        seq.AddChild(CheckDeadStrategy());
        seq.AddChild(FoundPlayerStrategy(true));
        seq.AddChild(selectFindOrDead);

        tree.AddChild(seq);
    }
}

public class AroundPlayerStrategy : IStrategy
{
    Player player; UtilMonster monster; MonsterAttackSO so;

    System.Func<bool> runCondition; float nextSetTargetPosTime = -100;

    public AroundPlayerStrategy(Player player, UtilMonster monster, MonsterAttackSO attackSO, System.Func<bool> runCondition)
    {
        this.player = player;
        this.monster = monster;
        this.so = attackSO;
        this.runCondition = runCondition;
    }

    public Node.Status Process()
    {
        if (!runCondition())
            return Node.Status.Failure;


        Vector2 target = player.transform.position;
        Vector2 pos = monster.transform.position;

        float dst = monster.DstToPlayer();

        bool dstOk = dst >= so.attackRange.x && dst <= so.attackRange.y;
        bool atkCdOk = monster.AttackCdOk();

        // The sign is +1 when the player is to the right, -1 when to the left (0 when both x are
        // equal).
        int dir = (int)Mathf.Sign(target.x - pos.x);

        float stoppingDst = monster.controller.DstToTarget();

        // The target lies 0.5 beyond the player along the approach: monster at x=3, player at x=8
        // gives dir=+1 and target x=8.5.
        monster.controller.SetNewTarget(target + dir * Vector2.right * 0.5f, true);


        // Never succeeds; it stays Running until runCondition turns false.
        return Node.Status.Running;
    }

    bool CanSetTargetPos()
    {
        return nextSetTargetPosTime <= Time.time;
    }
}
public class M8 : UtilMonster
{
    [SerializeField] MonsterAttackSO attack0;


    private void Start()
    {
        tree = new BehaviourTree("behaviour Tree");

        Sequence seq = new Sequence(tree);

        seq.AddChild(CheckDeadStrategy());
        seq.AddChild(FoundPlayerStrategy(false));

        Selector selectFindOrDead = new();

        selectFindOrDead.AddChild(MoveToAndExecuteStrategy());


        Parallel parallel = new Parallel();
        parallel.AddChild(StaticAttackStrategy(attack0, false));
        // The circling leaf stops when the monster is executing, dead or injured.
        parallel.AddChild(new Leaf(new AroundPlayerStrategy(Entity.Player, this, attack0,
            () => !flags.Has(Flags.Execute) && !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured))));


        selectFindOrDead.AddChild(parallel);

        seq.AddChild(selectFindOrDead);

        tree.AddChild(seq);
    }
}
