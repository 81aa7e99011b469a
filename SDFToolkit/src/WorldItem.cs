/*
 * A base world object that implements the map-save interface with empty Save and Load, and only
 * logs an error when the player interacts with it.
 */
using UnityEngine;

/// <summary>
/// <para>世界中的物件，比如可拾取性质，可收集的物品</para>
/// </summary>
[SelectionBase]
public class WorldItem : WorldTrigger, IMapDataSaver
{
    public override void Interactive(Player playerInteractive)
    {
        Debug.LogError("Interactive with world item");
    }
    
    void IMapDataSaver.Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
        Load(save, mapData, playerData);    
    }

    public void Save(Saves save, ref MapData mapData)
    {
    }

    public void Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
    }
}
