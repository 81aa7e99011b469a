/*
 * Runs an attack in two phases tracked by hasStart. Before it starts, it needs an inclusive range
 * match and a ready cooldown. It turns toward the player either way, then starts the attack and
 * resets the chasing timer. Once started, it checks damage every tick until IsAttacking clears,
 * then succeeds. A false runCondition clears hasStart and fails.
 */
using UnityEngine;

public class StaticAttackStrategy : IStrategy
{
    Player player;
    UtilMonster monster;
    MonsterAttackSO so;

    System.Func<bool> runCondition;

    bool hasStart;
    bool resetVelocityWhenAttack;

    public StaticAttackStrategy(Player player, UtilMonster monster, MonsterAttackSO so, System.Func<bool> runCondition, bool resetVelocityWhenAttack = true)
    {
        this.player = player;
        this.monster = monster;
        this.runCondition = runCondition;
        this.so = so;
        this.resetVelocityWhenAttack = resetVelocityWhenAttack;
    }

    public Node.Status Process()
    {
        if (!runCondition())
        {
            if (hasStart)
            {
                hasStart = false;
            }


            return Node.Status.Failure;
        }

        if (!hasStart)
        {
            float dst = monster.DstToPlayer();
            bool dstOk = dst >= so.attackRange.x && dst <= so.attackRange.y;
            bool atkCdOk = monster.AttackCdOk();

            if (!dstOk || !atkCdOk)
            {
                // Turns toward the player even when the attack is refused, so the monster keeps
                // facing it while waiting.
                monster.SetFaceDir((int)monster.DirToPlayer());
                return Node.Status.Failure;
            }

            hasStart = true;
            monster.SetFaceDir((int)monster.DirToPlayer());
            monster.StartAttack(so, resetVelocityWhenAttack);

            monster.ResetChasingTimer();
        }
        else
        {   
            // Damage is checked every tick while started, before checking whether the attack has
            // ended.
            monster.CheckAttackDamage(so);

            if(!monster.flags.Has(MonsterBase.Flags.IsAttacking))
            {
                hasStart = false;
                return Node.Status.Success;
            }
        }

        return Node.Status.Running;
    }
}
