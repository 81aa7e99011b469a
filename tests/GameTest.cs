using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A test through the scenes the host builds: the game starts as the host starts it, frames run
/// with the host's fixed frame time, and input comes as the host's commands.
/// </summary>
public abstract class GameTest : TestBase
{
    protected string SavePath => Path.Combine(DataPath, "saves", "data.sav");
    protected static Player P => Engine.player;
    protected static float X => P.transform.position.x;

    protected GameTest()
    {
        GameConfig.Load();
        GameHost.Start(DataPath);
    }

    /// <summary>
    /// No script may have thrown during the test.
    /// </summary>
    public override void Dispose()
    {
        var errors = StandIn.logs.Where(l => l.StartsWith("Exception")).ToList();
        base.Dispose();
        Xunit.Assert.Empty(errors);
    }

    /// <summary>
    /// Runs host commands one after the other, each for the time it takes.
    /// </summary>
    protected void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            float until = Time.time + Commands.Execute(command);
            while (Time.time < until - 0.001f) Commands.Frame();
        }
    }

    protected static bool RunUntil(Func<bool> condition, float seconds = 10)
    {
        return StandIn.RunUntil(condition, seconds, GameHost.FrameTime);
    }

    protected static string Click(string name)
    {
        string result = Commands.Click(name);
        StandIn.Frame(GameHost.FrameTime);
        return result;
    }

    /// <summary>
    /// Skips the logo and warning with Escape, as a player does, until the menu takes clicks.
    /// </summary>
    protected void ToMainMenu()
    {
        RunUntil(() => GameState.current != null && GameState.Is(GameState.Logo), 2);
        while (!GameState.Is(GameState.MainMenu))
        {
            Do("key Escape", "wait 0.1");
        }
    }

    /// <summary>
    /// Runs right (or left) until the player's x passes the given one, then stops.
    /// </summary>
    protected void WalkTo(float x, float settle = 0.1f)
    {
        var key = x > X ? KeyCode.D : KeyCode.A;
        StandIn.HoldKey(key);
        RunUntil(() => key == KeyCode.D ? X >= x : X <= x, 30);
        StandIn.ReleaseKey(key);
        StandIn.Run(settle, GameHost.FrameTime);
    }

    protected static bool IsLoaded(string scene)
    {
        return SceneManager.GetSceneByName(scene).isLoaded;
    }

    /// <summary>
    /// From the main menu into the map of the save, new or continued, until play starts.
    /// </summary>
    protected void EnterGame(bool newGame)
    {
        Click("startBtn");
        Do("wait 0.3");
        Click(newGame ? "newGameBtn" : "slotBtn");
        RunUntil(() => GameState.Is(GameState.GamePlay) && Engine.player != null, 15);
    }

    /// <summary>
    /// A save on disk before the game reads it at its first frame: a new game's, changed.
    /// </summary>
    protected void WriteSave(System.Action<GameData> change)
    {
        var data = GameData.NewStartGameData();
        change(data);
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        File.WriteAllLines(SavePath, data.Serialize());
    }

    protected GameData ReadSave()
    {
        return GameData.Deserialize(SavePath, File.ReadAllLines(SavePath).ToList());
    }

    protected static T Page<T>() where T : UIPage
    {
        return GameUI.Instance.pages.OfType<T>().First();
    }

    protected static bool IsOpen(UIPage page)
    {
        return page.canvasGroup.alpha > 0;
    }
}
