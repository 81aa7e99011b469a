using UnityEngine;

/// <summary>
/// Opens when the player dies and drives the kill display: R skips to the kill card, and once the
/// restart prompt shows, R reloads the current scene group from the save.
/// </summary>
public class GameOverPage : UIPage
{
    [SerializeField] private UI_KillDisplayPage killDisplay;

    private void OnEnable()
    {
        Events.onPlayerDead += OnPlayerDead;
    }

    private void OnDisable()
    {
        Events.onPlayerDead -= OnPlayerDead;
    }

    private void OnPlayerDead(Player.DeadInfo info)
    {
        Open();
        GameState.Set(GameState.GameOver);

        killDisplay.Clear();
        killDisplay.Setup(new KillDisplayInfo { killCard = info.killCardSprite, damageType = info.type });
    }

    /// <summary>
    /// Escape does not close this page.
    /// </summary>
    public override void UpdatePage()
    {
        killDisplay.UpdateVisual();

        if (!Input.GetKeyDown(KeyCode.R)) return;

        if (killDisplay.CurrentState == UI_KillDisplayPage.State.Restart)
        {
            killDisplay.Clear();
            Engine.Instance.SwitchScene(Engine.Instance.currentSceneIndex, true);
        }
        else
        {
            killDisplay.HandleInput(rKey: true);
        }
    }
}
