/*
 * Shows a dialog as a radio message, typing each sentence letter by letter and closing after the
 * last one. DoRadio takes the icon and dialog from an IDialogger, sizes the text block to fit the
 * tallest sentence, and opens the page with the typing loop as the finish callback.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RadioPage : UIPage
{
    private const float textBlockHeight = 210f;
    private const float textBlockWidth = 880f;
    private const float spacing = 20f;

    [SerializeField] private TextMeshProUGUI dialogText;
    [SerializeField] private RectTransform blockRectTransform;
    [SerializeField] private Image icon;

    private int cursor;
    private DialogSO dialog;


    private void ResizeBlock()
    {
        // Width stays 920. Height is the largest of 250 and each sentence's preferred height plus
        // 40, measured at 880 wide: a sentence needing 300 makes it 340.
        var maxSize = new Vector2(920, textBlockHeight + 40f);
        
        foreach (var q in dialog.sentences)
        {
            var text = q.GetSentence(GameConfig.language);

            var textVector2 = dialogText.GetPreferredValues(text, textBlockWidth, textBlockHeight);
            maxSize.y = Mathf.Max(maxSize.y, textVector2.y + 40);
        }

        blockRectTransform.sizeDelta = maxSize;
    }
    
    public override void HandleInput()
    {
    }

    public void DoRadio(IDialogger dialogger)
    {
        (icon.sprite, dialog) = dialogger.GetDialogContent();
        ResizeBlock();
        Open(-1, TryGoNextSentence);
    }

    private async void TryGoNextSentence()
    {
        if (dialog.sentences.Length == 0)
        {
            Debug.LogError("Empty Dialog");
            return;
        }
        
        while (cursor < dialog.sentences.Length)
        {
            // The cursor advances even when no info exists at an index, so that sentence is
            // skipped and the loop still ends.
            if (dialog.TryGetDialogInfoAt(cursor++, out var info))
            {
                await Task.Delay(200);
                foreach (var letter in info.text.ToCharArray())
                {
                    dialogText.text += letter;
                    // Yielding after each letter reveals one character per frame.
                    await Task.Yield();  
                }
                await Task.Delay(1000);
                dialogText.text = "";
            }
        }
        // Reset so the next DoRadio starts from the first sentence.
        cursor = 0;
        Close();
    }

    /// <summary>
    /// Always opens without background and without a page record, whatever the caller passes; Close
    /// likewise never removes a record.
    /// </summary>
    public override Tween Open(float time = -1, Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        return base.Open(time, finishCallback, false, false);
    }

    public override Tween Close(float time = -1, Action finishCallback = null, bool removeRecord = true)
    {
        return base.Close(time, finishCallback, false);
    }
}
