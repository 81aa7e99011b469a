/*
 * Runs a timed pounce: percent is -1 when idle and 0 to 1 while the pounce moves. A false
 * exitCondition aborts it and fails. An idle call starts a pounce only when the player is strictly
 * inside attackRange and 0.5 seconds have passed since the last finish. A pounce ends with Success
 * at percent 1.
 */
using UnityEngine;

public class PounceAttackStrategy : IStrategy
{

    Player player;
    UtilMonster monster;

    AnimationCurve curve;
    MonsterPounceAttackSO so;
    float duration;
    float dst;
    Vector2 attackRange;

    float percent;

    bool start = false;

    System.Func<bool> exitCondition;

    float lastAttackTime = -100;

    public PounceAttackStrategy(Player player, UtilMonster monster, MonsterPounceAttackSO attackSO, System.Func<bool> exitCondition)
    {
        this.player = player;
        this.monster = monster;

        this.curve = attackSO.curve;
        this.duration = attackSO.duration;
        this.dst = attackSO.dst;
        this.attackRange = attackSO.attackRange;
        this.exitCondition = exitCondition;

        this.so = attackSO;

        this.percent = -1;
    }

    public Node.Status Process()
    {
        bool finished = percent == -1;
        if (!exitCondition())
        {
            if (!finished)
            {
                percent = -1;                
                // Setting this to -10 clears the cooldown, so the next allowed run can pounce at
                // once.
                lastAttackTime = -10;
            }
            return Node.Status.Failure;
        }

        if (finished)
        {
            Vector2 target = player.transform.position;
            Vector2 pos = monster.transform.position;


            float distance = Mathf.Abs(target.x - pos.x);

            bool inRange = distance > attackRange.x && distance < attackRange.y;

            float coolDown = 0.5f;

            bool coolDownOk = Time.time > lastAttackTime + coolDown;

            if (!inRange || !coolDownOk)
            {
                return Node.Status.Failure;
            }

            // Starting falls through to the movement below, so the first step happens in this same
            // tick.
            percent = 0;
            monster.SetFaceDir((int)monster.DirToPlayer());
            monster.StartAttack(so, true);

            monster.controller.StartPounce();

            Debug.Log("start");
        }


        float prevDst = curve.Evaluate(percent) * dst;

        percent += Time.deltaTime / duration;
        percent = Mathf.Clamp01(percent);


        // Speed is the curve distance covered this frame divided by deltaTime. Example: dst 4,
        // duration 0.5, deltaTime 0.1 moves percent 0 to 0.2; with the curve going 0 to 0.3, that
        // is 1.2 units, or speed 12.
        float speed = (curve.Evaluate(percent) * dst - prevDst) / Time.deltaTime;

        monster.controller.Velocity.x = speed * monster.faceDir;


        monster.CheckAttackDamage(so);

        // Clamp01 makes percent reach exactly 1, so this equality ends the pounce.
        if (percent == 1)
        {
            percent = -1;
            lastAttackTime = Time.time;

            monster.controller.FinishPounce();
            Debug.Log("Finish!");

            monster.SetFaceDir((int)monster.DirToPlayer());
            
            return Node.Status.Success;
        }

        return Node.Status.Running;
    }
}
