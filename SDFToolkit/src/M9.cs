/*
 * M9's tree checks death and finding the player, then runs one leaf that chases and kills on
 * contact. While the monster is not already executing, that leaf retargets the player every tick.
 * When the checkArea collider can hit a player who is not rolling, it raises onPlayerDead with the
 * monster's kill card and enters execute. After that it stays Running until the monster has the
 * Dead flag.
 */
using UnityEngine;

public class MoveToPlayerAndExecuteStrategy : IStrategy
{
    Player player; UtilMonster monster; Collider2D coll;

    bool hasStart;
    public MoveToPlayerAndExecuteStrategy(Player player, UtilMonster monster, Collider2D coll)
    {
        this.player = player;
        this.monster = monster;
        this.coll = coll;
    }

    public Node.Status Process()
    {
        if (monster.flags.Has(MonsterBase.Flags.Dead))
        {
            hasStart = false;
            return Node.Status.Failure;
        }

        if (!monster.flags.Has(MonsterBase.Flags.DoingExecute))
        {
            Vector2 playerPos = player.transform.position;

            monster.controller.SetNewTarget(playerPos, true);

            // A rolling player is spared even when inside the collider.
            if (player.CanBeHitBy(coll) && !player.actionFlag.Has(ActionFlag.Roll))
            {
                Events.onPlayerDead?.Invoke(new Player.DeadInfo(DamageType.MonsterAttack, monster.so.killCard));
                monster.EnterExecute();
            }

            return Node.Status.Running;
        }

        return Node.Status.Running;
    }

}
public class M9 : UtilMonster
{
    [SerializeField] Collider2D checkArea;


    private void Start()
    {
        tree = new BehaviourTree("behaviour Tree");

        Sequence seq = new Sequence(tree);

        seq.AddChild(CheckDeadStrategy());
        seq.AddChild(FoundPlayerStrategy(false));

        Selector selectFindOrDead = new();

        Leaf condition = new Leaf(new MoveToPlayerAndExecuteStrategy(Entity.Player, this, checkArea));

        selectFindOrDead.AddChild(condition);

        seq.AddChild(selectFindOrDead);

        tree.AddChild(seq);

    }
}
