using System.IO;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: loads the project's assets, registers the scenes and loads the
/// first one, "Engine"; the other scenes are loaded by the game's SceneLoader.
/// </summary>
public static class GameHost
{
    public const float FrameTime = 1f / 60;

    public static void Start(string dataPath)
    {
        StandIn.Reset();
        Directory.CreateDirectory(dataPath);
        StandIn.persistentDataPath = dataPath;
        GameAssets.Load();
        StandIn.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2));
        StandIn.RegisterScene("Engine", Build.Scene(EngineScene.Make));
        StandIn.RegisterScene("MainMenu", Build.Scene(MainMenuScene.Make));
        StandIn.RegisterScene("GamePlay", Build.Scene(GamePlayScene.Make));
        MapScenes.Register();
        StandIn.LoadScene("Engine");
    }
}
