/*
 * Base for 2D trigger zones the player can interact with. Entering with the Player tag registers
 * the trigger with the player and shows its icon, and leaving unregisters it and hides the icon. A
 * bit-flag field tracks whether the player is inside and whether the trigger is disabled, in use
 * or used. Subclasses supply Interactive. UsingFinishCallback clears Using after a delay and
 * brings the icon back if the player is still inside.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class WorldTrigger : MonoBehaviour 
{
    [System.Flags]
    public enum Flag 
    {
        None = 0,
        Disable = 1 << 0,
        PlayerStay = 1 << 1,
        Using = 1 << 2,
        Used = 1 << 3,
    }

    public Flag flag;
    public TriggerType triggerType;
    public InteractiveIcon interactiveIcon;

    public abstract void Interactive(Player playerInteractive);

    protected void Awake() 
    {
        interactiveIcon.Hide(true);
    }

    protected virtual void OnEnable() 
    {
        Events.onPlayerDead += OnPlayerDead;
    }

    protected virtual void OnDisable() 
    {
        Events.onPlayerDead -= OnPlayerDead;
    }

    /// <summary>
    /// Player death hides the icon but leaves the flags as they are.
    /// </summary>
    protected virtual void OnPlayerDead(Player.DeadInfo info) 
    {
        interactiveIcon.Hide();
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        // A used trigger never registers with the player again.
        if (flag.Has(Flag.Used)) return;

        other.GetComponent<Player>().AddTrigger(this);
        flag.TurnOn(Flag.PlayerStay);
                
        // The icon appears only when none of Disable, Using or Used is set, though PlayerStay is
        // recorded either way.
        if (!flag.Has(Flag.Disable) && !flag.Has(Flag.Using) && !flag.Has(Flag.Used)) {
            interactiveIcon.Show();
        }
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        // Exit does not check Used, so a trigger used while the player stands in it is still
        // removed from the player.
        other.GetComponent<Player>().RemoveTrigger(this);

        flag.TurnOff(Flag.PlayerStay);
        interactiveIcon.Hide();
    }

    public void UsingFinishCallback (float delay = Values.interactiveDelayTime) {
        // The flags are read when the delay ends, not when the call is made, so a trigger used or
        // disabled in the meantime keeps its icon hidden.
        DOVirtual.DelayedCall(delay, () => 
        {
            flag.TurnOff(Flag.Using);
            if (flag.Has(Flag.PlayerStay) && !flag.Has(Flag.Used) && !flag.Has(Flag.Disable)) 
            {
                interactiveIcon.Show();
            }
        });
    }
}
