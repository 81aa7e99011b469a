/*
 * Checks the text save format against a real file and in memory. A scene holding GameState, Engine
 * and Saves is loaded so Engine.Save can write a new-game save under DataPath. The tests then read
 * its lines, pass GameData and MapData through Serialize and Deserialize, and check that a file
 * without a start line is thrown away.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveFormatTests : TestBase
{
    /// <summary>
    /// Registers a factory for the scene and then loads it, so all three components exist before a
    /// test calls Engine.Save.
    /// </summary>
    private static void LoadEngineAndSaves()
    {
        StandIn.RegisterScene("Saves", () =>
        {
            new GameObject("GameState").AddComponent<GameState>();
            new GameObject("Engine").AddComponent<Engine>();
            new GameObject("Saves").AddComponent<Saves>();
        });
        StandIn.LoadScene("Saves");
    }

    [Fact]
    public void NewGameSaveIsWrittenAndReadBack()
    {
        LoadEngineAndSaves();

        Engine.Save.GenNewGameSaveAndDeleteOldIfExist();

        // TestBase sets StandIn.persistentDataPath to DataPath, so the save lands in that test
        // folder.
        string path = Path.Combine(DataPath, "saves", "data.sav");
        var lines = File.ReadAllLines(path).ToList();
        Assert.Equal("GAME_DATA_START", lines[0]);
        // The config line is flat name,value pairs; renaming or reordering a field breaks this
        // comparison.
        Assert.Equal("dataVersion,0,isDevData,False,playedTime,0,leaveMap,OriginalLab,hasArrivedHome,False", lines[1]);
        Assert.Equal("GAME_DATA_END", lines[^1]);

        var data = GameData.Deserialize(path, lines);
        Assert.Equal(MapIndex.OriginalLab, data.leaveMapIndex);
        Assert.Empty(data.playerData.itemDatas);
        // New-game data gives each of the first four maps the same start: 10 hp, 3 medicines and
        // one pistol with 12 in the clip and 180 in reserve.
        for (int i = 0; i < 4; i++)
        {
            var map = data.mapDatas[i];
            Assert.Equal((MapIndex)i, map.mapIndex);
            Assert.Equal(10, map.hp);
            Assert.Equal(3, map.medicineCount);
            var pistol = Assert.Single(map.weaponDatas);
            Assert.Equal(ItemUniqueType.Weapon_Pistol, pistol.uniqueType);
            Assert.Equal(12, pistol.bulletInfo.clip);
            Assert.Equal(180, pistol.bulletInfo.reserve);
        }
    }

    [Fact]
    public void FractionsAreWrittenAndReadBackUnderACommaCulture()
    {
        LoadEngineAndSaves();
        // de-DE writes 12.5 as "12,5", which would split into two fields in these comma-separated
        // lines, so the round trip holds only if numbers are written and parsed without the
        // current culture. TestBase sets the invariant culture again before the next test.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var data = GameData.NewStartGameData();
        data.playedTime = 12.5f;
        data.playerData.exp = 3.25f;
        var map = data.mapDatas[0];
        map.hp = 7.5f;
        map.playerPos = new Vector3(1.5f, -2.25f, 0);
        map.drops["drop"] = new DropWeaponData { weaponData = Values.sg, position = new Vector2(4.5f, 5.25f) };

        var read = GameData.Deserialize("unused", data.Serialize());

        Assert.Equal(12.5f, read.playedTime);
        Assert.Equal(3.25f, read.playerData.exp);
        Assert.Equal(7.5f, read.mapDatas[0].hp);
        Assert.Equal(map.playerPos, read.mapDatas[0].playerPos);
        Assert.Equal(new Vector2(4.5f, 5.25f), read.mapDatas[0].drops["drop"].position);
    }

    [Fact]
    public void MapDataKeepsEveryRecordThroughTheSaveFormat()
    {
        var map = MapData.InitData(MapIndex.Home);
        map.mapFlag = MapFlag.HasPlayed | MapFlag.BonfireTrigger;
        map.playerPos = new Vector3(1.5f, -2, 0);
        map.autoDoors["door"] = true;
        map.worldItems["item"] = true;
        map.elevators["lift"] = 2;
        map.npcs[NpcType.Npc2] = 3;
        map.drops["drop"] = new DropWeaponData { weaponData = Values.sg, position = new Vector2(4, 5) };

        // Every record kind set above (flags, position, door, item, elevator, NPC and drop) must
        // come through one Serialize and Deserialize pass.
        var read = MapData.Deserialize(map.Serialize());

        Assert.Equal(MapIndex.Home, read.mapIndex);
        Assert.Equal(map.mapFlag, read.mapFlag);
        Assert.Equal(map.playerPos, read.playerPos);
        Assert.True(read.autoDoors["door"]);
        Assert.True(read.worldItems["item"]);
        Assert.Equal(2, read.elevators["lift"]);
        Assert.Equal(3, read.npcs[NpcType.Npc2]);
        Assert.Equal(ItemUniqueType.Weapon_SG99, read.drops["drop"].weaponData.uniqueType);
        Assert.Equal(new Vector2(4, 5), read.drops["drop"].position);
    }

    [Fact]
    public void SaveWithoutStartFlagIsDeleted()
    {
        string path = Path.Combine(DataPath, "broken.sav");
        File.WriteAllText(path, "nonsense");

        // Without GAME_DATA_START, Deserialize gives null and deletes the file at the given path.
        Assert.Null(GameData.Deserialize(path, File.ReadAllLines(path).ToList()));
        Assert.False(File.Exists(path));
    }
}
