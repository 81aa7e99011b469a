/*
 * Shows a dialog supplied by an IDialogger, typing each sentence one character per frame. While
 * the page is enabled it listens to Events.onDialogStart; StartDialog resets all state, takes the
 * sprite and DialogSO from the dialogger, sizes the text block and opens in one of two modes. In
 * normal mode a coroutine types the sentence at cursor, and UpdatePage advances on click, E or
 * Escape once `finished` is set. In radio mode an async loop types, holds and clears every
 * sentence on timers, then closes itself. Closing calls the dialogger's OnDialogFinish and then
 * ClearAll.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DialogPage : UIPage
{
    private const float textBlockHeight = 210f;
    /// <summary>
    /// Width limit handed to GetPreferredValues when measuring each sentence, 880 units.
    /// </summary>
    private const float textBlockWidth = 980f - 100f;
    private const float spacing = 20;


    [SerializeField] private RectTransform blockRectTransform;
    [SerializeField] private UI_ClickableIcon clickableIcon;
    [SerializeField] private Image characterIconImage;
    [SerializeField] private Button quitBtn;
    [SerializeField] private TextMeshProUGUI dialogText;
    [SerializeField] private AudioSource audioSource;

    IDialogger dialogger;
    DialogSO dialog;
    /// <summary>
    /// Set only after a sentence is fully typed and the short pause after it, so input cannot skip
    /// a sentence while it is still typing.
    /// </summary>
    bool finished;
    /// <summary>
    /// True while the page is faded out by SetVisiable(false); UpdatePage ignores all input
    /// meanwhile.
    /// </summary>
    bool pause;

    /// <summary>
    /// Index of the sentence being shown; FinishSentence advances it and ClearAll sets it back to
    /// 0.
    /// </summary>
    int cursor;
    DialogInfo currentDialogInfo;

    private void Start()
    {
        quitBtn.onClick.AddListener(() =>
        {
            Debug.Log("click on quit");
            Close();
        });
    }

    private void OnEnable()
    {
        Events.onDialogStart += StartDialog;
    }

    private void OnDisable()
    {
        Events.onDialogStart -= StartDialog;
    }

    override public void UpdatePage()
    {
        if (pause)
            return;

        // && binds tighter than ||, so a mouse click counts only when it is outside the quit
        // button, while E and Escape always count.
        if (Input.GetKeyDown(KeyCode.Mouse0) && !Helper.IsMouseOver(quitBtn.transform as RectTransform)
            || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (finished)
            {
                Debug.Log("finish stencen");
                // Radio dialogs advance on their own timers, so input never advances them.
                if (dialogger.type != IDialogger.DialogType.Radio)
                    FinishSentence();
            }
        }
    }

    void FinishSentence()
    {
        // The dialogger receives the index of the sentence just finished, and the cursor then
        // points at the next one. With 3 sentences, finishing index 2 makes cursor 3, which is not
        // below 3, so the dialog ends.
        var result = dialogger.OnSentenceFinish(this, cursor++);
        switch (result)
        {
            case DialogResult.Continue:
                int sentenceCount = dialog.sentences.Length;
                if (cursor < sentenceCount)
                {
                    GoNextSentence();
                }
                else
                {
                    FinishDialog();
                }
                break;
            case DialogResult.Pause:
                // Pause and Close both only fade the page out; a later SetVisiable(true) types the
                // sentence at the current cursor.
                SetVisiable(false);
                break;
            case DialogResult.Close:
                SetVisiable(false);
                break;
            default:
                break;
        }

        finished = false;
    }

    void FinishDialog()
    {
        audioSource.Stop();
        // Close runs OnDialogFinish and ClearAll once the base close finishes.
        Close(-1);
    }

    void UpdateBlock(Sprite sprite)
    {
        // The portrait is shown only for Npc, Pc and Radio dialoggers; any other type hides it.
        if (dialogger is { type: IDialogger.DialogType.Npc } or { type: IDialogger.DialogType.Pc } or { type: IDialogger.DialogType.Radio })
        {
            characterIconImage.enabled = true;
            characterIconImage.sprite = sprite;
        }
        else
        {
            characterIconImage.enabled = false;
        }

        // The box gets one height for the whole dialog: the tallest sentence plus 40, and never
        // less than 250. A sentence measuring 300 high gives 340.
        var maxHeight = 250f;


        foreach (var item in dialog.sentences)
        {
            var preferSize = dialogText.GetPreferredValues(item.GetSentence(GameConfig.language), textBlockWidth, textBlockHeight);
            maxHeight = Mathf.Max(maxHeight, preferSize.y + 40f);
        }

        blockRectTransform.sizeDelta = new Vector2(920f, maxHeight);
    }


    public void StartDialog(IDialogger dialogger)
    {
        // Stops any typing coroutine and sets dialog to null, which also ends a running radio loop
        // at its next check.
        ClearAll();

        var (sprite, dialogSO) = dialogger.GetDialogContent();
        this.dialogger = dialogger;
        dialog = dialogSO;
        UpdateBlock(sprite);

        if (dialogger.type == IDialogger.DialogType.Radio)
        {
            OpenAsRadio();
        }
        else
        {
            OpenAsDialog();
        }
    }



    async void GoNextAsRadio()
    {
        // Nothing is opened after this, so the page stays open with no text.
        if (dialog.sentences.Length == 0)
        {
            Debug.LogError("Empty Dialog");
            return;
        }

        // A close or a new dialog replaces the dialog, which ends this loop at its next step.
        var radio = dialog;
        while (dialog == radio && cursor < dialog.sentences.Length)
        {
            // A sentence with no info is skipped, but the cursor still moves past it.
            if (dialog.TryGetDialogInfoAt(cursor++, out DialogInfo info))
            {
                // Timing per sentence: wait 200 ms, type it, hold it for 1500 ms, then clear it.
                await Task.Delay(200);
                var chars = info.text.ToCharArray();
                foreach (var c in chars)
                {
                    if (dialog != radio) return;
                    dialogText.text += c.ToString();
                    // One character per yielded frame gives a typewriter effect. This async loop
                    // is not stopped by StopAllCoroutines in ClearAll, so it checks the dialog.
                    await Task.Yield();
                }
                await Task.Delay(1500);
                if (dialog != radio) return;
                dialogText.text = "";
            }
        }

        // After the last sentence the loop waits another 200 ms and then closes the page, unless a
        // new dialog has replaced this one.
        await Task.Delay(200);
        if (dialog != radio) return;

        Close(-1);
    }

    public void SetVisiable(bool visiable)
    {
        Debug.Log("visiable");
        // The fade takes 0.2 s. Fading out clears the text and hides the click icon when it
        // completes. Fading in starts typing the current sentence only after the fade has
        // finished.
        canvasGroup.DOFade(visiable ? 1 : 0, 0.2f).onComplete += () =>
        {
            if (!visiable)
            {
                dialogText.text = "";
                clickableIcon.SetEnable(false, true);
            }
            else
            {
                GoNextSentence();
            }
        };
        // Set at once rather than when the fade ends, so input is blocked for the whole fade-out.
        pause = !visiable;
    }

    void GoNextSentence()
    {
        StartCoroutine(TypeSentenceCoroutine());
    }

    void ClearAll()
    {
        StopAllCoroutines();
        dialog = null;
        dialogger = null;
        cursor = 0;
        finished = false;
        pause = false;
        audioSource.Stop();
        dialogText.text = "";
        characterIconImage.sprite = null;
        clickableIcon.SetEnable(false, true);
    }

    public Tween OpenAsDialog()
    {
        // Typing starts from the open tween's finish callback, so the first sentence appears only
        // after the page has opened.
        return Open(-1, GoNextSentence, true, true);
    }

    public Tween OpenAsRadio()
    {
        return Open(-1, GoNextAsRadio, true, false);
    }

    public override Tween Open(float time = -1, System.Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        Debug.Log("open");
        // The background flag is always passed as false, whatever the caller gives.
        return base.Open(time, finishCallback, false, addRecord);
    }

    public override Tween Close(float time = -1, System.Action finishCallback = null, bool removeRecord = true)
    {
        // The close callback reports the finish and resets the page. dialogger is null-checked
        // because ClearAll may already have cleared it.
        return base.Close(time, () =>
        {
            dialogger?.OnDialogFinish(true);
            ClearAll();
        }, removeRecord);
    }


    IEnumerator TypeSentenceCoroutine()
    {
        finished = false;
        currentDialogInfo = dialog.GetDialogInfo(cursor, GameConfig.language);
        clickableIcon.SetEnable(false, true);
        dialogText.text = "";
        // Stops the previous sentence's voice even when this sentence has no clip.
        audioSource.Stop();
        if (currentDialogInfo.clip != null)
        {
            audioSource.clip = currentDialogInfo.clip;
            audioSource.Play();
        }
        foreach (var letter in currentDialogInfo.text.ToCharArray())
        {
            dialogText.text += letter;
            yield return null;
        }
        // Realtime wait, so the pause still runs out when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.2f);
        finished = true;
        clickableIcon.SetEnable(true, false);
    }
}
