/*
 * Moves a monster horizontally toward a target x and applies gravity through CharacterCollision.
 * Each Update feeds the animator last frame's speed, steers velocity.x, then moves. During a
 * pounce MoveToTarget stops steering, so a strategy can write Velocity through the ref property
 * and PerFrameMove still applies it. The monster's WaitForArrive, ReturnToInitPos, Injured and
 * Dead flags change how it stops.
 */
using System;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CharacterCollision))]
public class MonsterController : MonoBehaviour {
    [SerializeField] private Animator animator;
    [SerializeField] private UtilMonster monster;
    [SerializeField] private CharacterCollision collision;

    [SerializeField] private bool drawDebugLine = true;

    private Vector2 velocity;

    private float moveSpeed = 3;
    private float acc = 30;

    public Vector2? targetPos;

    public MoveState moveState;

    public ref Vector2 Velocity => ref velocity;

    private void Awake() {
        // Speed and acceleration come from the monster's data, replacing the field defaults.
        moveSpeed = monster.so.moveSpeed;
        acc = monster.so.GetAcc();
    }

    private void Update() {
        animator.SetFloat(MAKeys.Speed, Mathf.Abs(velocity.x));
        MoveToTarget();
        PerFrameMove();
    }

    public void SetNewTarget(Vector2 targetPos, bool setFaceDir = true) {
        if (this.targetPos.HasValue) {
            // With a target already set, a new x within 0.05 of the monster's own position is
            // ignored.
            if (Mathf.Abs(targetPos.x - transform.position.x) < 0.05f) {
                return;
            }
        }

        if (monster.flags.Has(MonsterBase.Flags.Dead)) {
            return;
        }

        moveState = MoveState.MoveToTarget;
        this.targetPos = targetPos;

        if (setFaceDir) {
            // Mathf.Sign gives 1 for zero, so a target at the same x faces right.
            var newFaceDir = (int) Mathf.Sign(targetPos.x - transform.position.x);
            monster.SetFaceDir(newFaceDir);
        }
    }

    public float DstToTarget() {
        if (!targetPos.HasValue) {
            // -1 marks that no target has been set, since real distances are never negative.
            return -1;
        }

        return Mathf.Abs(targetPos.Value.x - transform.position.x);
    }

    public void ResetAll() {
        velocity = default;
        targetPos = default;
        moveState = MoveState.None;
    }

    private void MoveToTarget() {
        if (!targetPos.HasValue) {
            return;
        }

        if (moveState != MoveState.MoveToTarget) {
            return;
        }

        var distance = Mathf.Abs(targetPos.Value.x - transform.position.x);

        float newSpeed;
        // WaitForArrive latches a stop: once set by closeness or Injured, the target speed stays 0
        // until velocity.x reaches zero.
        if (distance < 0.1f || monster.flags.Has(MonsterBase.Flags.Injured)
                            || monster.flags.Has(MonsterBase.Flags.WaitForArrive)) {
            monster.flags.TurnOn(MonsterBase.Flags.WaitForArrive);
            newSpeed = 0;
        } else {
            // Direction follows faceDir, not the side the target is on.
            newSpeed = distance < moveSpeed * Time.deltaTime
                ? distance * monster.faceDir
                : monster.faceDir * moveSpeed;
        }


        // acc caps the change per frame: with acc 30 and a 0.02 s frame, velocity.x moves 0.6, so
        // reaching 3 takes five frames.
        velocity.x = Mathf.MoveTowards(velocity.x, newSpeed, acc * Time.deltaTime);

        // Only an exact zero ends the move; a return to the start position ends facing left.
        if (velocity.x == 0) {
            moveState = MoveState.None;
            monster.flags.TurnOff(MonsterBase.Flags.WaitForArrive);
            if (monster.flags.Has(MonsterBase.Flags.ReturnToInitPos)) {
                monster.flags.TurnOff(MonsterBase.Flags.ReturnToInitPos);
                monster.SetFaceDir(-1);
            }
        }
    }

    private void PerFrameMove() {
        if (monster.flags.Has(MonsterBase.Flags.Dead)) {
            return;
        }

        velocity.y += Values.Gravity * Time.deltaTime;
        collision.Move(velocity * Time.deltaTime, false, true);

        // Vertical speed resets on ground or ceiling contact so gravity does not build up.
        if (collision.collisionInfo.below || collision.collisionInfo.above) {
            velocity.y = 0;
        }
    }

    public void StartPounce() {
        moveState = MoveState.Pounce;
    }

    public void FinishPounce() {
        moveState = MoveState.None;
    }

    public enum MoveState {
        None,
        MoveToTarget,
        Pounce
    }

    private void OnDrawGizmos() {
        void DrawCross(Vector3 pos) {
            var distance = 1.8f;
            var newPos = pos + Vector3.down * distance;
            Gizmos.DrawLine(pos, newPos);
            Gizmos.DrawLine(newPos, transform.position);
        }

        if (targetPos.HasValue) {
            var v2 = targetPos.Value + Vector2.up * 0.5f;
            var leftPos = v2 + Vector2.left * 0.5f;
            var rightPos = v2 + Vector2.right * 0.5f;
            var up = v2 + Vector2.up * 0.5f;
            var down = v2 + Vector2.down * 0.5f;
        }

        var monsterPos = transform.position;

        Gizmos.color = Color.red;
        // The view point lies viewDst ahead of the monster along its facing.
        var monsterViewPoint =
            (Vector2) (monsterPos + Vector3.right * monster.so.viewDst * monster.faceDir);

        DrawCross(monsterViewPoint);
    }
}
