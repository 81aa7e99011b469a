using UnityEngine;

/// <summary>
/// Fails until FoundPlayer is set and while an attack is running. It succeeds when the horizontal
/// distance to the player lies inside attackRange, ends included. Otherwise it targets the nearer
/// of two spots 0.3 beyond the minimum range on either side of the player and returns Running.
/// </summary>
public class MoveToAttackRangeStrategy : IStrategy
{
   Player player;
    UtilMonster monster;
    Vector2 attackRange;

    public MoveToAttackRangeStrategy(Player player, UtilMonster monster, Vector2 attackRange)
    {
        this.player = player;
        this.monster = monster;
        this.attackRange = attackRange;
    }

    public Node.Status Process()
    {
        if (!monster.flags.Has(MonsterBase.Flags.FoundPlayer))
        {
            return Node.Status.Failure;
        }

        if (monster.flags.Has(MonsterBase.Flags.IsAttacking))
        {
            return Node.Status.Failure;
        }

        Vector2 playerPos = player.transform.position;
        Vector2 monsterPos = monster.transform.position;

        float dst = Mathf.Abs(playerPos.x - monsterPos.x);

        if (dst >= attackRange.x && dst <= attackRange.y)
        {
            return Node.Status.Success;
        }


        // Player at x=0, range.x=1: spots at 1.3 and -1.3; a monster at x=5 picks 1.3.
        Vector2 pos0 = playerPos + Vector2.right * (attackRange.x + 0.3f);
        Vector2 pos1 = playerPos + Vector2.left * (attackRange.x + 0.3f);

        float dst0 = Mathf.Abs(monsterPos.x - pos0.x);
        float dst1 = Mathf.Abs(monsterPos.x - pos1.x);

        monster.controller.SetNewTarget(dst0 < dst1 ? pos0 : pos1);

        return Node.Status.Running;
    }
}
