/*
 * Player state: experience and a list of items, with a line format nested inside GameData's save
 * file. Serialize writes the start flag, "exp,<value>", one "ITEM,<type number>,<count>" line per
 * item and the end flag. Deserialize splits every line on commas and dispatches on the first
 * field; flag lines and unknown keys fall through, and empty lines are skipped. The result always
 * has a non-null item list, even when no item lines are present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 记录角色的状态
/// </summary>
[Serializable]
public class PlayerData
{
    public float exp;
    public List<ItemData> itemDatas;

    public static PlayerData NewStartPlayerData()
    {
        return new PlayerData()
        {
            exp = 0,
            itemDatas = new()
        };
    }


    public static readonly string START_FLAG = "PLAYER_DATA_START";
    public static readonly string END_FLAG = "PLAYER_DATA_END";
    static readonly string ITEM_FLAG = "ITEM";

    public List<string> Serialize()
    {
        List<string> lines = new();
        lines.Add(START_FLAG);
        // Invariant culture keeps a dot as decimal separator, so the comma split on load still
        // finds two fields.
        lines.Add(string.Join(',', new object[] { "exp", exp.ToString(CultureInfo.InvariantCulture) }));
        foreach (var i in itemDatas)
        {
            lines.Add(string.Join(',', new[]
            {
                ITEM_FLAG, ((int)i.uniqueType).ToString(), i.count.ToString()
            }));
        }

        lines.Add(END_FLAG);
        return lines;
    }

    public static PlayerData Deserialize(List<string> lines)
    {
        var data = new PlayerData();
        data.itemDatas = new List<ItemData>();
        foreach (var line in lines)
        {
            if (String.IsNullOrEmpty(line))
                continue;
            var info = line.Split(',');
            switch (info[0])
            {
                case "exp":
                    data.exp = float.Parse(info[1], CultureInfo.InvariantCulture);
                    break;
                case "ITEM":
                    // A line with fewer than three fields, or fields that are not numbers, makes
                    // this throw.
                    ItemData i = new((ItemUniqueType)int.Parse(info[1]), int.Parse(info[2]));
                    data.itemDatas.Add(i);
                    break;
                default:
                    break;
            }
        }

        return data;
    }
}



public struct ItemData
{
    public ItemUniqueType uniqueType;
    public int count;

    public ItemData(ItemUniqueType type, int count)
    {
        uniqueType = type;
        this.count = count;
    }
}
