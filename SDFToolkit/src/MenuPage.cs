/*
 * Drives the in-game menu's buttons for options, quitting to the main menu and returning home.
 * Each click is ignored unless the game state allows mouse clicks on the UI. The return home
 * button is hidden at Home, in ExecuteRoom, and before the save has reached home. Visibility is
 * refreshed both when a scene group finishes loading and when game data loads, through events
 * subscribed while the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPage : UIPage
{
    [SerializeField] private Button optionBtn;
    [SerializeField] private Button quitToMenuBtn;
    [SerializeField] private Button returnToHomeBtn;

    [SerializeField] private ReturnHomeAskPage returnHomeAskPage;

    /// <summary>
    /// Handlers are added here and removed in OnDisable so a disabled or destroyed menu gets no
    /// events.
    /// </summary>
    private void OnEnable()
    {
        Events.onSceneGroupLoadedFinish += OnSceneLoaded;
        Events.onGameDataLoaded += OnGameDataLoaded;
    }

    private void OnDisable()
    {
        Events.onSceneGroupLoadedFinish -= OnSceneLoaded;
        Events.onGameDataLoaded -= OnGameDataLoaded;
    }

    /// <summary>
    /// Uses the engine's current scene, since this event carries only the game data.
    /// </summary>
    private void OnGameDataLoaded(in GameData data)
    {
        var curScene = Engine.Instance.currentSceneIndex;
        if (curScene == SceneIndex.Home || curScene == SceneIndex.ExecuteRoom || !data.hasArrivedHome)
        {
            returnToHomeBtn.gameObject.SetActive(false);
        }
        else
        {
            returnToHomeBtn.gameObject.SetActive(true);
        }
    }

    private void OnSceneLoaded(SceneGroupSO sceneGroup)
    {
        // With no active game data, only the scene check applies, so the button shows in any other
        // scene.
        if (sceneGroup.sceneIndex == SceneIndex.Home||sceneGroup.sceneIndex==SceneIndex.ExecuteRoom || (Saves.Instance.activeGameData != null && !Saves.Instance.activeGameData.hasArrivedHome))
        {
            returnToHomeBtn.gameObject.SetActive(false);
        }
        else
        {
            returnToHomeBtn.gameObject.SetActive(true);
        }
    }

    private void Start()
    {
        optionBtn.onClick.AddListener(() =>
        {

            // The capability check stops clicks while the UI should not accept them, before any
            // sound plays.
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI))
            {
                return;
            }

            GameAudio.Instance.Play("button");
            ui.optionPage.Open();
        });

        quitToMenuBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI))
            {
                return;
            }

            GameAudio.Instance.Play("button");
            ui.quitToMenuPage.Open();
        });

        returnToHomeBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI))
            {
                return;
            }

            GameAudio.Instance.Play("button");
            returnHomeAskPage.Open();
        });
    }
}
