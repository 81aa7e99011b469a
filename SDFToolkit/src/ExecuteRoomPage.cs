using UnityEngine;

/// <summary>
/// The execute room: after sleeping at home the player picks a collected execution to watch. The
/// page adds no history, so the menu can open over it and hand the ExecuteRoom state back.
/// </summary>
public class ExecuteRoomPage : UIPage
{
    private Player player;
    private GameCameraOld gameCamera;

    public void Open(Player player, GameCameraOld gameCamera)
    {
        this.player = player;
        this.gameCamera = gameCamera;

        DisableAll();
        Open(openBG: false, addRecord: false);
        GameState.Set(GameState.ExecuteRoom);
    }

    /// <summary>
    /// Plays the execution of that type and points the camera at it; the others are turned off.
    /// </summary>
    public void Show(CollectionType type)
    {
        GameAudio.Instance.Play("button");
        foreach (var display in ExecuteRoomDisplay.displays)
        {
            if (display.type == type)
            {
                display.Display();
                gameCamera.LockOn(display.transform.position + Vector3.up * GameCameraOld.defaultFocusHeight, GameCameraOld.defaultZoomSize);
            }
            else
            {
                display.Disable();
            }
        }
    }

    /// <summary>
    /// Hides the executions and hands the player back.
    /// </summary>
    public void Close()
    {
        GameAudio.Instance.Play("button");
        DisableAll();
        gameCamera.Unlock();
        player.ExitExecuteRoom();
        GameState.Set(GameState.GamePlay);
        Close(removeRecord: false);
    }

    private void DisableAll()
    {
        foreach (var display in ExecuteRoomDisplay.displays)
        {
            display.Disable();
        }
    }
}
