/*
 * Drives the game from its start through the logo and main menu into play with the host's clicks
 * and commands, then checks the save file it writes. The save-slot tests start from a save already
 * on disk that leaves the player at Home. The constructor opens the slot page before each of those
 * tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests : GameTest
{
    [Fact]
    public void LogoAndWarningThenTheMenuTakesClicks()
    {
        RunUntil(() => GameState.Is(GameState.Logo), 2);
        // While the logo shows, the start button refuses clicks, so the menu cannot be used early.
        Assert.StartsWith("cannot click", Commands.Click("startBtn"));

        // Escape pressed twice after two seconds still leaves the game in the Logo state. The main
        // menu only comes within the next ten seconds.
        Do("wait 2", "key Escape", "wait 0.1", "key Escape", "wait 0.1");
        Assert.True(GameState.Is(GameState.Logo));
        RunUntil(() => GameState.Is(GameState.MainMenu), 10);

        Assert.Equal("clicked startBtn", Click("startBtn"));
    }

    [Fact]
    public void NewGameInAnEmptySlotWritesTheSaveAndEntersTheFirstMap()
    {
        ToMainMenu();
        EnterGame(newGame: true);

        Assert.True(IsLoaded("OriginalLab0") && IsLoaded("GamePlay"));
        Assert.Contains("Level entry display", StandIn.logs);
        // A new game in an empty slot writes the save at once: a header line, then a line naming
        // OriginalLab as the map left.
        var lines = File.ReadAllLines(SavePath);
        Assert.Equal("GAME_DATA_START", lines[0]);
        Assert.Contains("leaveMap,OriginalLab", lines[1]);
        // 10 HP and a 12-round clip are a new game's starting values. A replaced save gets the
        // same 10 back below.
        Assert.Equal(10, Engine.player.HP);
        Assert.Equal(12, Engine.player.currentWeapon.bulletInfo.clip);
    }
}

public class SaveSlotTests : GameTest
{
    public SaveSlotTests()
    {
        // xUnit builds a new instance for each fact, so every test here starts from this save:
        // Home, 55 HP, x 3.
        WriteSave(data =>
        {
            data.leaveMapIndex = MapIndex.Home;
            data.mapDatas[(int)MapIndex.Home].hp = 55;
            data.mapDatas[(int)MapIndex.Home].playerPos = new Vector3(3, 0, 0);
        });
        ToMainMenu();
        Click("startBtn");
        Do("wait 0.3");
    }

    [Fact]
    public void NewGameOverASaveAsksFirst()
    {
        Click("newGameBtn");
        Do("wait 0.3");
        var ask = GameUI.Instance.GetComponentInChildren<ClearSaveAskPage>();
        Assert.True(IsOpen(ask));

        // No closes the ask page and leaves the save at Home.
        Assert.Equal("clicked clearSaveAskPage/noBtn", Click("clearSaveAskPage/noBtn"));
        Do("wait 0.3");
        Assert.False(IsOpen(ask));
        Assert.Equal(MapIndex.Home, ReadSave().leaveMapIndex);

        Click("newGameBtn");
        Do("wait 0.3");
        Click("clearSaveAskPage/yesBtn");
        RunUntil(() => GameState.Is(GameState.GamePlay) && Engine.player != null, 15);
        Assert.True(IsLoaded("OriginalLab0"));
        // Yes replaces the save with a new game's, so Home's hp is back to the starting 10.
        Assert.Equal(10, ReadSave().mapDatas[(int)MapIndex.Home].hp);
    }

    [Fact]
    public void ContinueLoadsTheMapOfTheSaveWithTheSavedPlayer()
    {
        EnterGame(newGame: false);

        Assert.True(IsLoaded("Home0"));
        Assert.Equal(Player.PlayerType.Home, Engine.player.playerType);
        Assert.Equal(55, Engine.player.HP);
        Assert.Equal(3, Engine.player.transform.position.x, 2);
    }

    [Fact]
    public void DeletingTheSaveEmptiesTheSlot()
    {
        Click("clearBtn");
        // No keeps the file. Only yes deletes it, empties the slot and leaves nothing to continue.
        Click("gameSaveSlot/noBtn");
        Assert.True(File.Exists(SavePath));

        Click("clearBtn");
        Click("gameSaveSlot/yesBtn");

        Assert.False(File.Exists(SavePath));
        Assert.Null(Saves.Instance.activeGameData);
        Assert.Equal("Empty", StandIn.Find("gameSaveSlot").GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.StartsWith("cannot click slotBtn", Click("slotBtn"));
    }
}
