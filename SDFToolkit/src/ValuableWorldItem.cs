/*
 * A valuable pickup that, on interaction, hands its ValuableSO to the player once and marks itself
 * Used. While enabled it is registered with Saves. Save records the used state under its GUID in
 * the map's worldItems. Load hides the object if the player's inventory already holds the
 * valuable, or marks it used if the map data says so.
 */
using UnityEngine;
using DG.Tweening;

public class ValuableWorldItem : WorldTrigger , IMapDataSaver
{
    [SerializeField] private GUID guid;
    public ValuableSO valuableSO;

    protected override void OnEnable() 
    {
        base.OnEnable();
        Saves.AddSaver(this);
    }

    protected override void OnDisable() 
    {
        base.OnDisable();
        Saves.RemoveSaver(this);
    }

    public override void Interactive(Player player)
    {
        if (flag.Has(Flag.Used) || flag.Has(Flag.Disable)) return;

        Saves.Instance.Save(this, false);
        flag.TurnOn(Flag.Used);
        interactiveIcon.Hide();
        player.Pickup(valuableSO, true);
    }

    void IMapDataSaver.Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
        // The explicit interface member only forwards to the public Load.
        Load(save, mapData, playerData);    
    }

    public void Save(Saves save, ref MapData data)
    {
        if (!flag.Has(Flag.Used)) return;
        data.worldItems[guid.id] = true;
    }

    public void Load(Saves save, in MapData data, in PlayerData playerData)
    {
        // If the player already carries this valuable, the world copy is deactivated regardless of
        // what the map data holds.
        if (Engine.player.inventory.itemList.Contains(valuableSO))
        {
            gameObject.SetActive(false);
            return;
        }

        // With no entry for this GUID, the item keeps its scene state.
        if (!data.worldItems.ContainsKey(guid.id)) return;

        if (data.worldItems[guid.id])
        {
            flag.TurnOn(Flag.Used);
            interactiveIcon.Hide(true);
        }
    }
}
