/*
 * When interacted with, displays its sprite with no text and sets Using, so later calls return
 * early while Using or Disable is set.
 */
using UnityEngine;

public class MouseTrigger : WorldTrigger
{
    public Sprite sprite;

    public override void Interactive(Player player)
    {
        if (flag.Has(Flag.Using) || flag.Has(Flag.Disable)) return;

        flag.TurnOn(Flag.Using);

        player.SetInteractiveTrigger(this);

        GameUI.Instance.itemDisplayPage.DisplayImmdiately(sprite, "");

        interactiveIcon.Hide();
    }
}
