/*
 * Strategy whose Process returns Failure on every call.
 */
using UnityEngine;

public class MonsterDeadStrategy : IStrategy
{
    UtilMonster monster;

    public Node.Status Process()
    {
        return Node.Status.Failure;
    }
}
