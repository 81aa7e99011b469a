/*
 * Save data for a game: version, dev flag, play time, the last map left, a home flag, player data
 * and up to four map data entries. Serialize writes a start flag, one comma-joined line of key and
 * value pairs, the player block, each non-null map block and an end flag. Deserialize reverses
 * this. It checks the start flag, reads the values from the odd positions of the second line, then
 * scans the remaining lines for player and map start flags. It passes each block to that type's
 * own Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 存储在游戏本地的正式数据，必须包含所有的敌人及其信息
/// </summary>
public class GameData
{
    public const int version = 0;

    public int dataVersion;
    public bool isDevData;
    public float playedTime;

    public MapIndex leaveMapIndex;      //上次离开地图的时候的地图索引
    public bool hasArrivedHome;

    public PlayerData playerData;
    public MapData[] mapDatas;


    public bool TryGetMapData(MapIndex index, out MapData data)
    {
        data = null;
        // An index past the array gives false rather than throwing.
        if ((int)index >= mapDatas.Length)
        {
            return false;
        }

        data = mapDatas[(int)index];
        if (data == null)
        {
            return false;
        }

        return true;
    }

    public void InitMapDatas()
    {
        // Builds one entry for each MapIndex from 0 to 3.
        var mapCount = 4;
        mapDatas = new MapData[mapCount];

        for (int i = 0; i < mapCount; i++)
        {
            mapDatas[i] = MapData.InitData((MapIndex)i);
        }
    }

    public static GameData NewStartGameData(bool isDevData = false)
    {
        var data = new GameData()
        {
            dataVersion = version,
            playedTime = 0,
            isDevData = isDevData,
            leaveMapIndex = Engine.Instance.initScene,
            playerData = PlayerData.NewStartPlayerData(),
            hasArrivedHome = false
        };
        data.InitMapDatas();
        return data;
    }


    #region 本地存储
    static readonly string START_FLAG = "GAME_DATA_START";
    static readonly string END_FLAG = "GAME_DATA_END";
    public List<string> Serialize()
    {

        List<string> lines = new() { START_FLAG };

        // Keys sit at even positions and values at odd ones. playedTime uses the invariant
        // culture, so its decimal separator is a dot and cannot be confused with the comma
        // separator.
        string gameDataInfo = string.Join(',', new object[]
        {
            "dataVersion", dataVersion,
            "isDevData", isDevData,
            "playedTime", playedTime.ToString(CultureInfo.InvariantCulture),
            "leaveMap", leaveMapIndex,
            "hasArrivedHome", hasArrivedHome
        });

        lines.Add(gameDataInfo);

        //add player data
        lines.AddRange(playerData.Serialize());

        //add map data
        foreach (var mapData in mapDatas)
        {

            // Null map slots are not written, so after loading those slots stay null.
            if (mapData == null)
                continue;

            lines.AddRange(mapData.Serialize());
        }

        lines.Add(END_FLAG);
        return lines;
    }


    public static GameData Deserialize(string path, List<string> lines)
    {
        if (!lines[0].Equals(START_FLAG))
        {
            // A file with a wrong first line is deleted and null is returned.
            System.IO.File.Delete(path);
            Debug.Log("WRONG GAME DATA");
            return null;
        }

        var gameData = new GameData
        {
            mapDatas = new MapData[4]
        };


        var gameDataInfo = lines[1].Split(',');
        // Values are read by position (1, 3, 5, 7, 9), so the order of the pairs in Serialize must
        // not change.
        gameData.dataVersion = int.Parse(gameDataInfo[1]);
        gameData.isDevData = bool.Parse(gameDataInfo[3]);
        gameData.playedTime = float.Parse(gameDataInfo[5], CultureInfo.InvariantCulture);
        gameData.leaveMapIndex = Enum.Parse<MapIndex>(gameDataInfo[7]);
        gameData.hasArrivedHome = bool.Parse(gameDataInfo[9]);


        //用于标记是否切分完毕
        for (int i = 2; i <= lines.Count - 1; i++)
        {
            var line = lines[i];

            if (line.Equals(PlayerData.START_FLAG))
            {
                var startIndex = i;
                // If no end flag follows, endIndex stays at i + 1 and the block holds only the
                // start line.
                var endIndex = i + 1; //loop局部变量，用于标记是否寻找完毕
                for (var j = endIndex; j <= lines.Count - 1; j++)
                {
                    line = lines[j];
                    if (line.Equals(PlayerData.END_FLAG))
                    {
                        endIndex = j;
                        break;
                    }
                }
                gameData.playerData = PlayerData.Deserialize(lines.GetRange(startIndex, endIndex - startIndex));
            }
            else if (line.Equals(MapData.START_FLAG))
            {
                var startIndex = i;
                var endIndex = i + 1; //loop局部变量，用于标记是否寻找完毕
                for (var j = endIndex; j <= lines.Count - 1; j++)
                {
                    line = lines[j];
                    if (line.Equals(MapData.END_FLAG))
                    {
                        endIndex = j;
                        break;
                    }
                }

                var mapData = MapData.Deserialize(lines.GetRange(startIndex, endIndex - startIndex));
                // Each map is stored by its own mapIndex, so file order does not matter; a
                // repeated index overwrites the earlier entry.
                gameData.mapDatas[(int)mapData.mapIndex] = mapData;
            }
        }


        return gameData;
    }
    #endregion
}
