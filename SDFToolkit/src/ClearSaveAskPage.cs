/*
 * Confirmation page for clearing a save. Yes makes a new save and starts the game, and it is
 * ignored when clicks are blocked or mouse UI is not allowed. No plays the button sound and closes
 * the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearSaveAskPage : UIPage
{
	[SerializeField] private Button yesBtn, noBtn;
	[SerializeField] private GameSaveSlot saveSlot;

	// Start is called before the first frame update
	void Start()
	{
		yesBtn.onClick.AddListener(() =>
		{
			if (!ui.CanClickButton())
			{
				return;
			}

			if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI))
			{
				return;
			}

			GameAudio.Instance.Play("button");
			Events.onHideMainMenu?.Invoke(false);
			GameUI.Instance.ClearHistoryExcept(this);
			GameState.Set(GameState.LoadingScene);

			// The new save, deleting any old one, is made only after the half-second close
			// finishes. By then the state is already LoadingScene and the menu history is cleared.
			Close(.5f, null, true).onComplete += () =>
			{
				var newSave = Engine.Save.GenNewGameSaveAndDeleteOldIfExist();
				saveSlot.SetupData(newSave);
				Engine.Instance.EnterCurrentGameData();
			};
		});
		noBtn.onClick.AddListener(() =>
		{
			if (!ui.CanClickButton())
			{
				return;
			}

			GameAudio.Instance.Play("button");
			Close();
		});
	}
}
