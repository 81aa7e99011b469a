/*
 * World trigger that, unless disabled or already in use, marks itself Using, passes its home
 * interaction type to the player and hides its icon. The Using flag stays on after the call, so
 * repeat presses are ignored until something turns it off.
 */
using UnityEngine;

public class HomeTrigger : WorldTrigger
{
    [SerializeField] private Player.HomeInteractives interactiveType;

    public override void Interactive(Player player)
    {
        if(flag.Has(WorldTrigger.Flag.Disable)) { return; }
        if(flag.Has(WorldTrigger.Flag.Using)) { return; }
        flag.TurnOn(WorldTrigger.Flag.Using);

        player.HomeInteractive(interactiveType, this);
        interactiveIcon.Hide();
    }
}
