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
        Assert.StartsWith("cannot click", Commands.Click("startBtn"));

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
        var lines = File.ReadAllLines(SavePath);
        Assert.Equal("GAME_DATA_START", lines[0]);
        Assert.Contains("leaveMap,OriginalLab", lines[1]);
        Assert.Equal(10, Engine.player.HP);
        Assert.Equal(12, Engine.player.currentWeapon.bulletInfo.clip);
    }
}
