/*
 * Monster without a tree that kills the player on contact: a Player-tagged collider entering its
 * trigger sets DoingExecute, plays the execute animation and sound, reports the player's death
 * with the monster's kill card and sends the camera focus point. Death and reset switch body
 * parts, flags and checkCollider.
 */
using UnityEngine;

#nullable enable

public class M4 : MonsterBase {
    [SerializeField] private BoxCollider2D checkCollider = default!;

    /// <summary>
    /// Where the camera looks during the execute, 1.5 units above the monster.
    /// </summary>
    private Vector2 focusPos => transform.position + Vector3.up * GameCameraOld.defaultFocusHeight;

    void OnTriggerEnter2D(Collider2D other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        flags.TurnOn(Flags.DoingExecute);
        animator.SetTrigger(MAKeys.Execute);
        audioLibrary.Play(MAKeys.Audio_Execute);
        Events.onPlayerDead?.Invoke(new Player.DeadInfo(DamageType.MonsterAttack, so.killCard));
        Events.onPlayerEnterExecute?.Invoke(focusPos);
    }


    public override void SetDead(MonsterBodyPart.PartType partType, DamageType damageType, bool explodeFlag) {
        EnableBodyParts(false);
        // Clear followed by TurnOn leaves Dead as the only flag set.
        flags.Clear();
        flags.TurnOn(Flags.Dead);
        animator.SetTrigger(MAKeys.BodyDead);
        audioLibrary.Play(MAKeys.Audio_BodyDead);
        checkCollider.enabled = false;
    }

    protected override void SetInjured(float slowDownPercent) {
        audioLibrary.Play(MAKeys.Audio_HitCover);
        flags.TurnOn(Flags.Injured);
        animator.SetTrigger(MAKeys.Injured);
    }

    [ContextMenu("Reset This Monster")]
    public virtual void ResetAll() {
        animator.SetTrigger("Idle");
        EnableBodyParts(true);
        flags.Clear();
        hp = so.maxHp;
        checkCollider.enabled = true;
    }
}
