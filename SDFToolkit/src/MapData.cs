/*
 * Holds the saved state of one map: the player's stats, position, weapons and medicine, plus
 * tables of doors, world items, elevators, NPCs and dropped weapons keyed by name. InitData builds
 * a fresh state and ClearMapData resets an existing one in place to the same starting values.
 * Serialize writes one block of comma-joined lines between START_FLAG and END_FLAG: a single
 * CONFIG line, then one tagged line per weapon and per table entry. Deserialize reads such lines
 * back by their first field, and GameData stores each block in the slot named by the block's own
 * mapIndex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 记录地图中发生的具体事件
/// </summary>
public class MapData
{
    /// <summary>
    /// On load this value picks the slot in GameData's map array, so it must stay within that
    /// array's four entries.
    /// </summary>
    public MapIndex mapIndex;
    /// <summary>
    /// Saved as its integer value, so the numeric values of the flag bits must not change between
    /// saves.
    /// </summary>
    public MapFlag mapFlag;

    public float hp;
    public float bodyFluid;
    public float energy;
    public Vector3 playerPos;
    public int playerWeaponSlotIndex;
    public int medicineCount;

    public List<WeaponData> weaponDatas;

    public Dictionary<string, bool> autoDoors;
    public Dictionary<string, bool> worldItems;
    public Dictionary<string, int> elevators;
    public Dictionary<NpcType, int> npcs;
    public Dictionary<string, DropWeaponData> drops;


    /// <summary>
    /// New map state starts with 10 hp, 1 energy, 3 medicines and only the pistol. ClearMapData
    /// must reset to the same values.
    /// </summary>
    public static MapData InitData(MapIndex mapIndex)
    {
        var data = new MapData
        {
            mapIndex = mapIndex,
            mapFlag = MapFlag.None,
            playerPos = Vector3.zero,
            autoDoors = new(),
            hp = 10,
            bodyFluid = 0,
            energy = 1,
            playerWeaponSlotIndex = 0,
            medicineCount = 3,
            weaponDatas = new() { Values.pistol }
        };
        data.worldItems = new();
        data.elevators = new();
        data.npcs = new();
        data.drops = new();
        return data;
    }

    public void ClearMapData()
    {
        playerPos = Vector3.zero;
        playerWeaponSlotIndex = 0;
        hp = 10;
        bodyFluid = 0;
        energy = 1;
        // The list is cleared and then given the pistol, so afterwards it holds only the pistol,
        // as a new InitData list does.
        weaponDatas.Clear();
        medicineCount = 3;
        weaponDatas.Add(Values.pistol);
        // Only the HasPlayed bit is cleared. Any other map flags persist through a reset.
        mapFlag.TurnOff(MapFlag.HasPlayed);
        autoDoors.Clear();
        worldItems.Clear();
        elevators.Clear();
        npcs.Clear();
        drops.Clear();
    }

    #region 本地存储
    public static readonly string START_FLAG = "MAP_DATA_START";
    public static readonly string END_FLAG = "MAP_DATA_END";
    static readonly string CONFIG_FLAG = "CONFIG";
    static readonly string AUTO_DOOR_FLAG = "AUTO_DOOR";
    static readonly string ITEM_FLAG = "ITEM";
    /// <summary>
    /// The stored tag text is what the save files contain. Changing the spelling would make old
    /// elevator lines unreadable.
    /// </summary>
    static readonly string ELEVATOR_FLAG = "ELEAVTOR";
    static readonly string NPC_FLAG = "NPC";
    static readonly string WEAPON_FLAG = "WEAPON";
    static readonly string DROP_WEAPON_FLAG = "DROP_WEAPON";


    public List<string> Serialize()
    {
        List<string> lines = new();
        lines.Add(START_FLAG);

        //CONFIG IndexName IndexId mapFlagId
        string configLine = string.Join(',', new object[]
        {
            CONFIG_FLAG,
            "mapIndex", mapIndex,
            "mapFlag", (int)mapFlag,
            "playerStatus", hp.ToString(CultureInfo.InvariantCulture), bodyFluid.ToString(CultureInfo.InvariantCulture), energy.ToString(CultureInfo.InvariantCulture),
            "playerPos", playerPos.x.ToString(CultureInfo.InvariantCulture), playerPos.y.ToString(CultureInfo.InvariantCulture), playerPos.z.ToString(CultureInfo.InvariantCulture),
            "playerWeapon", playerWeaponSlotIndex,
            medicineCount
        });
        // Field positions in the CONFIG line are: 0 tag, 2 mapIndex by name, 4 mapFlag as an
        // integer, 6 to 8 hp, bodyFluid and energy, 10 to 12 position, 14 weapon slot, and 15
        // medicineCount with no name field before it. For example, hp = 10 lands at index 6, which
        // is the index Deserialize parses.
        lines.Add(configLine);

        if (weaponDatas.Count > 0)
        {
            foreach (var w in weaponDatas)
            {
                // Fields are tag, weapon type as an integer, clip, reserve and needPullBolt. The
                // bool is written as True or False, which bool.Parse reads back.
                lines.Add(string.Join(',', new object[]
                {
                    WEAPON_FLAG, (int)w.uniqueType, w.bulletInfo.clip, w.bulletInfo.reserve, w.needPullBolt
                }));
            }
        }

        if (autoDoors.Count > 0)
        {
            foreach (var key in autoDoors.Keys)
            {
                // Keys are joined with commas, so a key containing a comma would shift the fields
                // on reload.
                lines.Add(string.Join(',', new object[] { AUTO_DOOR_FLAG, key, autoDoors[key] }));
            }
        }

        if (worldItems.Count > 0)
        {
            foreach (var key in worldItems.Keys)
            {
                lines.Add(string.Join(',', new object[] { ITEM_FLAG, key, worldItems[key] }));
            }
        }

        if (elevators.Count > 0)
        {
            foreach (var key in elevators.Keys)
            {
                lines.Add(string.Join(',', new object[] { ELEVATOR_FLAG, key, elevators[key] }));
            }
        }


        if (npcs.Count > 0)
        {
            foreach (var key in npcs.Keys)
            {
                // The NPC key is an enum, so the join writes its name rather than its number.
                lines.Add(string.Join(',', new object[] { NPC_FLAG, key, npcs[key] }));
            }
        }

        if (drops.Count > 0)
        {
            foreach (var key in drops.Keys)
            {
                var dropWeapon = drops[key];
                // Dropped weapons store the type by name, not by number as the WEAPON lines do,
                // and save only x and y of the position.
                lines.Add(string.Join(',', new object[]
                {
                    DROP_WEAPON_FLAG, key,
                    dropWeapon.position.x.ToString(CultureInfo.InvariantCulture), dropWeapon.position.y.ToString(CultureInfo.InvariantCulture),
                    dropWeapon.weaponData.uniqueType.ToString(),
                    dropWeapon.weaponData.bulletInfo.clip, dropWeapon.weaponData.bulletInfo.reserve,
                    dropWeapon.weaponData.needPullBolt
                }));
            }
        }

        // GameData passes this block to Deserialize with the start flag included and the end flag
        // left out. Both are ignored there because neither matches a tag.
        lines.Add(END_FLAG);
        return lines;
    }


    /// <summary>
    /// The version parameter is not read. Lines whose tag matches nothing, including the start and
    /// end flags, are ignored.
    /// </summary>
    public static MapData Deserialize(List<string> lines, int version = 0)
    {
        // Every collection is created up front, so a block with no entries of a kind still yields
        // an empty collection rather than null. If no CONFIG line is present, the stats and
        // mapIndex keep their default values.
        var data = new MapData
        {
            autoDoors = new Dictionary<string, bool>(),
            worldItems = new Dictionary<string, bool>(),
            elevators = new Dictionary<string, int>(),
            npcs = new Dictionary<NpcType, int>(),
            drops = new Dictionary<string, DropWeaponData>(),
            weaponDatas = new List<WeaponData>()
        };

        foreach (var line in lines)
        {
            // Empty lines are skipped. A line with too few fields throws on indexing.
            if (String.IsNullOrEmpty(line))
                continue;
            var info = line.Split(',');

            // Each CONFIG line overwrites the fields, so if a block has more than one, the last
            // one wins.
            if (info[0] == CONFIG_FLAG)
            {
                // mapIndex was written by name, and Enum.Parse accepts that name.
                data.mapIndex = Enum.Parse<MapIndex>(info[2]);
                data.mapFlag = (MapFlag)int.Parse(info[4]);
                data.hp = float.Parse(info[6], CultureInfo.InvariantCulture);
                data.bodyFluid = float.Parse(info[7], CultureInfo.InvariantCulture);
                data.energy = float.Parse(info[8], CultureInfo.InvariantCulture);
                data.playerPos = new Vector3(float.Parse(info[10], CultureInfo.InvariantCulture), float.Parse(info[11], CultureInfo.InvariantCulture), float.Parse(info[12], CultureInfo.InvariantCulture));
                data.playerWeaponSlotIndex = int.Parse(info[14]);
                data.medicineCount = int.Parse(info[15]);
            }
            else if (info[0] == WEAPON_FLAG)
            {
                var weaponType = (ItemUniqueType)int.Parse(info[1]);
                // Weapon type, clip, reserve and needPullBolt are read from indices 1 to 4, in the
                // order Serialize wrote them.
                WeaponData d = new(weaponType, int.Parse(info[2]), int.Parse(info[3]), bool.Parse(info[4]));
                data.weaponDatas.Add(d);
            }
            else if (info[0] == AUTO_DOOR_FLAG)
            {
                // Indexer assignment rather than Add, so a repeated key keeps its last value
                // instead of throwing.
                data.autoDoors[info[1]] = bool.Parse(info[2]);
            }
            else if (info[0] == ITEM_FLAG)
            {
                data.worldItems[info[1]] = bool.Parse(info[2]);
            }
            else if (info[0] == ELEVATOR_FLAG)
            {
                data.elevators[info[1]] = int.Parse(info[2]);
            }
            else if (info[0] == NPC_FLAG)
            {
                // NPC keys were written with the enum's ToString, so they are parsed back by name.
                data.npcs[Enum.Parse<NpcType>(info[1])] = int.Parse(info[2]);
            }
            else if (info[0] == DROP_WEAPON_FLAG)
            {
                // The weapon type is read by name here, unlike WEAPON lines, which hold a number.
                WeaponData droppedWeapon = new();
                string key = info[1];
                // Only x and y were saved, so the drop position comes back as a Vector2 with no z.
                Vector2 position;
                position.x = float.Parse(info[2], CultureInfo.InvariantCulture);
                position.y = float.Parse(info[3], CultureInfo.InvariantCulture);
                droppedWeapon.uniqueType = Enum.Parse<ItemUniqueType>(info[4]);
                droppedWeapon.bulletInfo.clip = int.Parse(info[5]);
                droppedWeapon.bulletInfo.reserve = int.Parse(info[6]);
                droppedWeapon.needPullBolt = bool.Parse(info[7]);

                // A repeated drop key replaces the earlier entry.
                data.drops[key] = new DropWeaponData()
                {
                    weaponData = droppedWeapon,
                    position = position,
                };
            }
        }

        return data;
    }
    #endregion
}
