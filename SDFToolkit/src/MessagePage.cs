/*
 * Shows a dialog one sentence at a time, typing each sentence a character at a time with its voice
 * clip. StartMessage clears old state, sizes the text block to fit the tallest sentence, then
 * opens the page; the open's finish callback starts the first sentence. Input while typing sets
 * wannaSkip so the rest prints one character per frame. Input after a sentence has finished moves
 * the cursor on, and once past the last sentence the page resets and closes. The quit button
 * resets and closes at any time.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessagePage : UIPage
{

    /// <summary>
    /// Layout limits given to the text measurement when sizing the block.
    /// </summary>
    private const float textBlockHeight = 210;
    private const float textBlockWidth = 880;
    private const float spacing = 20;

    [SerializeField] private RectTransform blockRectTransform;

    [SerializeField] private Button quitBtn;
    [SerializeField] private UI_ClickableIcon clickableIcon;

    [SerializeField] private TextMeshProUGUI dialogText;

    [SerializeField] private AudioSource audioSource;

    private IDialogger dialogHolder;
    private WorldTrigger trigger;

    private DialogSO dialog;
    /// <summary>
    /// Index of the next sentence to show; TryGoNextSentence increases it before typing starts.
    /// </summary>
    private int cursor;
    /// <summary>
    /// Set by input while typing; cleared once the sentence finishes.
    /// </summary>
    private bool wannaSkip;
    /// <summary>
    /// True only while characters are being added, so input in the pauses before and after typing
    /// does nothing.
    /// </summary>
    private bool updating;
    /// <summary>
    /// True once a sentence is fully shown and its trailing pause has passed; only then does input
    /// advance.
    /// </summary>
    private bool finished;

    private void Start()
    {
        quitBtn.onClick.AddListener(() =>
        {
            ResetAll();
            Close(-1,null,true);
        });
    }

    public override void UpdatePage()
    {


        // Clicks over the quit button are excluded so they go to the button and do not also
        // advance the dialog.
        if ((Input.GetKeyDown(KeyCode.Mouse0)&&!Helper.IsMouseOver(quitBtn.transform as RectTransform)) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape))
        {

            if (finished)
            {
                TryGoNextSentence();
            }
            else
            {

                if (updating)
                {
                    wannaSkip = true;
                }
   

            }

        }

    }


    public override void HandleInput()
    {
        if ((Input.GetKeyDown(KeyCode.Mouse0) && !Helper.IsMouseOver(quitBtn.transform as RectTransform)) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape))
        {

            if (finished)
            {
                TryGoNextSentence();
            }
            else
            {

                if (updating)
                {
                    wannaSkip = true;
                }


            }

        }
    }


    /// <summary>
    /// The order matters: ResetAll clears the old dialog before LoadData stores the new one, and
    /// ResizeBlock needs the loaded dialog.
    /// </summary>
    public void StartMessage(DialogSO dialog, IDialogger holder = null, WorldTrigger trigger = null,bool showCloseBtn=true)
    {
        ResetAll();
        LoadData(dialog, holder, trigger);
        ResizeBlock();
        Open(finishCallback: TryGoNextSentence);
    }

    private void LoadData(DialogSO dialog, IDialogger holder = null, WorldTrigger trigger = null)
    {
        this.dialogHolder = holder;
        this.dialog = dialog;
        this.trigger = trigger;
    }

    /// <summary>
    /// Width stays at 920 and height is at least 250; each sentence's measured height plus 20 above
    /// and below can raise it. A sentence measuring 260 high gives 260 + 40 = 300.
    /// </summary>
    private void ResizeBlock()
    {
        Vector2 size = new Vector2(920, 250);

        foreach (var sentence in dialog.sentences)
        {

            Vector2 sentenceSize = dialogText.GetPreferredValues(sentence.GetSentence(GameConfig.language), textBlockWidth, textBlockHeight);

            size.y = Mathf.Max(size.y, sentenceSize.y + spacing * 2);

        }

        blockRectTransform.sizeDelta = size;
    }

    public void TryGoNextSentence()
    {
        if (dialog.sentences.Length == 0)
        {
            Debug.LogError("Empty Dialog");
            return;
        }

        // When the cursor is past the last sentence the lookup fails, and the else branch resets
        // and closes the page.
        if (dialog.TryGetDialogInfoAt(cursor, out DialogInfo dialogInfo))
        {
            cursor += 1;
            StartCoroutine(TypeSentence(dialogInfo));
        }
        else
        {
            finished = false;
            ResetAll();
            Close(-1,null,true);

        }
    }


    /// <summary>
    /// Stops any typing coroutine and the voice, and clears the dialog and cursor, so a new
    /// StartMessage begins clean.
    /// </summary>
    private void ResetAll()
    {
        StopAllCoroutines();
        audioSource.Stop();
        clickableIcon.SetEnable(false);
        wannaSkip = updating = finished = false;
        dialogText.text = "";
        cursor = 0;
        dialog = null;
        dialogHolder = null;
    }


    private IEnumerator TypeSentence(DialogInfo dialogInfo)
    {

        finished = false;

        audioSource.Stop();

        dialogText.text = "";

        clickableIcon.SetEnable(false, false);

        // Realtime waits keep typing going when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.2f);

        if (dialogInfo.clip != null)
        {
            audioSource.clip = dialogInfo.clip;
            audioSource.Play();
        }

        updating = true;
        foreach (var c in dialogInfo.text.ToCharArray())
        {
            dialogText.text += c;

            // When skipping, each remaining character still gets its own frame; a 30 character
            // rest takes 30 frames instead of its spacing delays.
            if (wannaSkip)
            {
                yield return null;
                continue;
            }

            // Each character's delay comes from Values.GetCharSpacingTime, so it can vary by
            // character.
            yield return new WaitForSecondsRealtime(Values.GetCharSpacingTime(c));

        }
        updating = false;

        yield return new WaitForSecondsRealtime(0.2f);

        finished = true;

        wannaSkip = false;
        clickableIcon.SetEnable(true, false);

    }


}
