/*
 * Contract for objects that write their state into MapData and restore it; RemoveDrops has an
 * empty default body, so implementers may leave it out.
 */
using System.Xml.Serialization;

public interface IMapDataSaver
{
    public void Save(Saves save, ref MapData mapData);
    public void Load(Saves save, in MapData mapData, in PlayerData playerData);
    public void RemoveDrops(Saves save, ref MapData mapData) {}
}
