/*
 * Fails unless the monster has the Execute flag. Until DoingExecute is set, it retargets the
 * player each tick and enters execute once the horizontal gap is under 0.1. While executing, it
 * returns Running without moving.
 */
using UnityEngine;

public class MoveToAndExecuteStrategy : IStrategy
{

    Player player;
    UtilMonster monster;


    public MoveToAndExecuteStrategy(Player player, UtilMonster monster)
    {
        this.player = player;
        this.monster = monster;
    }

    public Node.Status Process()
    {
        if (!monster.flags.Has(MonsterBase.Flags.Execute))
        {
            return Node.Status.Failure;
        }

        Vector2 playerPos = player.transform.position;
        Vector2 monsterPos = monster.transform.position;

        // Measured before retargeting, from this tick's positions.
        float dst = Mathf.Abs(playerPos.x - monsterPos.x);


        if(!monster.flags.Has(MonsterBase.Flags.DoingExecute))
            monster.controller.SetNewTarget(playerPos);
        else
        {
            return Node.Status.Running;
        }

        if (dst < 0.1f)
        {
            // EnterExecute
            monster.EnterExecute();
        }

        return Node.Status.Running;
    }
}
