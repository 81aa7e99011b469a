/*
 * Tree strategy that chooses an attack through pickUpAttack, walks the monster into that attack's
 * range and starts it once the cooldown allows. hasStart splits each tick: before the start it
 * keeps picking and positioning and returns Running; after it, damage is checked every tick until
 * IsAttacking clears, then Success. Pounce attacks also drive the controller's velocity along the
 * attack's curve. Failure comes only from runCondition.
 */
using System;
using UnityEngine;

public class RandMutiAttacksStrategy : IStrategy {
    readonly Player player;
    readonly UtilMonster monster;

    /// <summary>
    /// Checked every tick; false clears hasStart and fails the node.
    /// </summary>
    readonly Func<bool> runCondition;
    /// <summary>
    /// Gets the attack held so far and returns the one to use next.
    /// </summary>
    readonly Func<MonsterAttackSO, MonsterAttackSO> pickUpAttack;

    bool hasStart;

    MonsterAttackSO currentAttack;
    float lastPickUpTime = -1;

    MonsterPounceAttackSO currentPounceAttack;
    float percent = -1;

    public RandMutiAttacksStrategy(Player player, UtilMonster monster, Func<bool> runCondition,
        Func<MonsterAttackSO, MonsterAttackSO> pickUpAttack) {
        this.player = player;
        this.monster = monster;
        this.runCondition = runCondition;
        this.pickUpAttack = pickUpAttack;
    }


    public Node.Status Process() {
        if (!runCondition.Invoke()) {
            if (hasStart) {
                hasStart = false;
            }

            return Node.Status.Failure;
        }

        if (!hasStart) {
            // With no attack held, faces the player and picks one, caching the pounce form when
            // its type is Pounce.
            if (!currentAttack) {
                monster.SetFaceDir((int) monster.DirToPlayer());
                lastPickUpTime = Time.time;
                currentAttack = pickUpAttack(currentAttack);
                if (currentAttack.attackType == AttackType.Pounce) {
                    currentPounceAttack = currentAttack as MonsterPounceAttackSO;
                }
            }

            // While still approaching, re-picks every 1.5 s: picked at t=10 and not yet in range,
            // a new attack is drawn at t=11.5.
            if (lastPickUpTime + 1.5f <= Time.time) {
                lastPickUpTime = Time.time;
                currentAttack = pickUpAttack(currentAttack);
                currentPounceAttack = currentAttack.attackType == AttackType.Pounce
                    ? currentAttack as MonsterPounceAttackSO
                    : null;
            }

            // Out of range, MoveToBestAttackPos sets a move target and the tick stays Running.
            if (MoveToBestAttackPos()) {
                // The attack starts only when the cooldown allows.
                if (monster.AttackCdOk()) {
                    monster.SetFaceDir((int) monster.DirToPlayer());
                    hasStart = true;
                    monster.StartAttack(currentAttack, true); //启动状态机
                    if (currentPounceAttack != null) {
                        // percent 0 starts the curve; StartPounce stops the controller steering,
                        // so the velocity written below is kept.
                        percent = 0;
                        monster.controller.StartPounce();
                    }
                }
            }
        } else {
            if (currentAttack.attackType == AttackType.Pounce) {
                // curve maps elapsed fraction to fraction of dst, and v is that step over
                // deltaTime: linear curve, dst 4, duration 0.5, 0.02 s frame gives percent 0 to
                // 0.04, 0 to 0.16 units, v = 8.
                var worldDst1 = currentPounceAttack.curve.Evaluate(percent) * currentPounceAttack.dst;
                percent += Time.deltaTime / currentPounceAttack.duration;
                // Clamping lets percent reach exactly 1, which ends the pounce.
                percent = Mathf.Clamp01(percent);
                var worldDst2 = currentPounceAttack.curve.Evaluate(percent) * currentPounceAttack.dst;

                var v = (worldDst2 - worldDst1) / Time.deltaTime;

                monster.controller.Velocity.x = v * monster.faceDir;
                monster.CheckAttackDamage(currentPounceAttack);

                if (percent == 1) {
                    //结束
                    percent = -1;
                    monster.controller.FinishPounce();
                    Debug.Log("Finish!");
                    monster.SetFaceDir((int) monster.DirToPlayer());
                    hasStart = false;
                    currentAttack = null;
                    currentPounceAttack = null;
                    return Node.Status.Success;
                }
            }

            monster.CheckAttackDamage(currentAttack);

            // This class never clears IsAttacking; its absence ends the started attack with
            // Success.
            if (!monster.flags.Has(MonsterBase.Flags.IsAttacking)) {
                hasStart = false;
                currentAttack = null;
                // A pounce cut short by the attack's end is finished here.
                if (currentPounceAttack != null) {
                    percent = -1;
                    monster.controller.FinishPounce();
                    currentPounceAttack = null;
                }

                return Node.Status.Success;
            }
        }

        return Node.Status.Running;
    }

    bool MoveToBestAttackPos() {
        var playerPos = (Vector2) player.transform.position;
        var monsterPos = (Vector2) monster.transform.position;
        var dst = monster.DstToPlayer();

        monster.SetFaceDir((int) monster.DirToPlayer());

        // In range means dst between attackRange.x and attackRange.y, both ends included.
        if (dst >= currentAttack.attackRange.x && dst <= currentAttack.attackRange.y) {
            return true;
        }


        // Aims 0.3 past the range's near edge on the side closer to the monster: player x 10,
        // range 2 to 4, monster x 3 gives 12.3 and 7.7, distances 9.3 and 4.7, so 7.7.
        var rightPos = playerPos + Vector2.right * (currentAttack.attackRange.x + 0.3f);
        var leftPos = playerPos + Vector2.left * (currentAttack.attackRange.x + 0.3f);

        var dstRight = Mathf.Abs(monsterPos.x - rightPos.x);
        var dstLeft = Mathf.Abs(monsterPos.x - leftPos.x);

        monster.controller.SetNewTarget(dstRight < dstLeft ? rightPos : leftPos);

        return false;
    }
}
