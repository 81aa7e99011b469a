/*
 * Wires the new-game button. With no active save, it creates a fresh save and hides the main menu.
 * Only after the save-slot page finishes its 0.75-second close does it bind the data to the slot
 * and enter the game. Otherwise it opens a page asking to clear the existing save.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameSlot : MonoBehaviour
{
    [SerializeField]
    private Saves saves;
    [SerializeField]
    private Button newGameBtn;
    [SerializeField]
    private ClearSaveAskPage clearSaveAskPage;
    [SerializeField]
    private GameSaveSlot slot;

    private void Awake()
    {
        newGameBtn.onClick.AddListener(() =>
        {
            GameAudio.Instance.Play("button");
            if (saves.activeGameData == null)
            {
                var data = Engine.Save.GenNewGameSaveAndDeleteOldIfExist();
                Events.onHideMainMenu?.Invoke(false);
                // The slot setup and game entry wait for onComplete, so the game starts only after
                // the page is closed.
                GameUI.Instance.gameSaveSlotPage.Close(0.75f).onComplete += () =>
                {
                    slot.SetupData(data);
                    Engine.Instance.EnterCurrentGameData();
                };
            }
            else
            {
                clearSaveAskPage.Open();
            }
        });
    }
}
