/*
 * Base trap that checks every frame whether an armed hit collider touches the player. On a hit it
 * starts the execution: sound, Execute animation, and the player-death and execute-focus events.
 */
using UnityEngine;

public class Trap : Entity
{
    public BoxCollider2D[] hitColliders;
    /// <summary>
    /// While false, no hit is checked; TrapAnimEvents turns it on and off during attack animations.
    /// </summary>
    public bool doTrapCheck;
    public Sprite killCard;

    protected void CheckDamage()
    {
        Player player = Engine.player;

        if (player == null)
        {
            return;
        }

        // Dead, dying or hidden players cannot be hit.
        if (player.actionFlag.Has(ActionFlag.Dead) || player.actionFlag.Has(ActionFlag.IsDying) || player.actionFlag.Has(ActionFlag.Hide))
        {
            return;
        }

        if (!doTrapCheck) return;

        void EnterExecute()
        {
            audioLibrary.Play(MAKeys.Audio_Execute);
            animator.SetTrigger(MAKeys.Execute);

            Events.onPlayerDead?.Invoke(new Player.DeadInfo(DamageType.Trap, killCard));
            // The focus point sits defaultFocusHeight above the trap's position.
            Events.onPlayerEnterExecute?.Invoke(transform.position + Vector3.up * GameCameraOld.defaultFocusHeight);
        }

        // The first matching collider fires the execute events; the others are not checked.
        foreach (var hitCollider in hitColliders)
        {
            //if other body hit trap body
            if (player.CanBeHitBy(hitCollider) == true)
            {
                EnterExecute();
                break;
            }
        }
    }

    protected virtual void Update()
    {
        CheckDamage();
    }


}
