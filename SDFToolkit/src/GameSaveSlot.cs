/*
 * Drives one save-slot widget. It shows a filled-slot or empty-slot localized label, depending on
 * whether Saves holds active game data, and wires four buttons. Pressing the slot moves the game
 * into the loading state, closes the page and then enters the game. Clearing goes through a yes/no
 * confirmation before any data is deleted. ResetUI and SetupData both just re-run the label
 * refresh, so the passed data is not read here.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Localization.Components;
using TMPro;

public class GameSaveSlot : MonoBehaviour 
{
    [SerializeField] private GameSaveSlotPage saveSlotPage;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private LocalizeStringEvent stringEvent;
    [SerializeField] private Button slotBtn;
    [SerializeField] private Button clearBtn;
    [SerializeField] private Button yesBtn;
    [SerializeField] private Button noBtn;

    public void ResetUI() {
        UpdateTextBaseOnGameData();
    }

    public void SetupData(in GameData data) {
        UpdateTextBaseOnGameData();
    }


    private void Start()
    {
        // The game is entered from the close tween's completion, so it starts only after the 0.75
        // s close finishes. Setting LoadingScene first makes the clear, yes and no handlers return
        // early, since that state lacks AllowsMouseClickUI.
        slotBtn.onClick.AddListener(() =>
        {
            GameAudio.Instance.Play("button");
            Events.onHideMainMenu?.Invoke(false);
            GameState.Set(GameState.LoadingScene);
            saveSlotPage.CloseAsLastPage(0.75f).onComplete += () => {
                Engine.Instance.EnterCurrentGameData();
            };
        });

        clearBtn.onClick.AddListener(() =>
        {
            // Clear only swaps the clear button for the yes/no pair; nothing is deleted until yes
            // is pressed.
            if (GameState.Has(GameState.Capabilities.AllowsMouseClickUI) == false) { return; }

            GameAudio.Instance.Play("button");
            clearBtn.gameObject.SetActive(false);
            yesBtn.gameObject.SetActive(true);
            noBtn.gameObject.SetActive(true);
        });

        yesBtn.onClick.AddListener(() =>
        {
            if (GameState.Has(GameState.Capabilities.AllowsMouseClickUI) == false) { return; }

            GameAudio.Instance.Play("button");
            clearBtn.gameObject.SetActive(false);
            yesBtn.gameObject.SetActive(false);
            noBtn.gameObject.SetActive(false);

            // The refresh afterwards re-reads activeGameData, so the label and the slot button
            // follow whatever the deletion left behind.
            Saves.Instance.DeleteCurrentData();
            UpdateTextBaseOnGameData();
        });

        noBtn.onClick.AddListener(() =>
        {
            if (GameState.Has(GameState.Capabilities.AllowsMouseClickUI) == false) { return; }

            GameAudio.Instance.Play("button");
            clearBtn.gameObject.SetActive(true);
            yesBtn.gameObject.SetActive(false);
            noBtn.gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// Both branches hide yes and no, so any half-finished confirmation is cancelled by a refresh;
    /// the slot button is interactable only when data exists.
    /// </summary>
    public void UpdateTextBaseOnGameData() {
        if(Saves.Instance.activeGameData != null) {
            stringEvent.SetTable("UI Text");
            stringEvent.SetEntry("UI_SAVE_SLOT_0");
            clearBtn.gameObject.SetActive(true);
            yesBtn.gameObject.SetActive(false);
            noBtn.gameObject.SetActive(false);
            slotBtn.interactable = true;
        }
        else {
            stringEvent.SetTable("UI Text");
            stringEvent.SetEntry("UI_SAVE_EMPTY_SLOT");
            clearBtn.gameObject.SetActive(false);
            yesBtn.gameObject.SetActive(false);
            noBtn.gameObject.SetActive(false);
            slotBtn.interactable = false;
        }
    }

}
