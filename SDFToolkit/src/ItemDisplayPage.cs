/*
 * Shows an item's icon and text in a popup page and queues further items so they appear one after
 * another. AddDisplay shows the first item at once and keeps the shown item at the head of the
 * queue. UpdatePage blocks closing for 1.2 seconds after each display, then enables the click
 * prompt. On E, a left click or Escape it closes the page, drops the head item, shows the next one
 * if any, and resets the player's interactive trigger.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemDisplayPage : UIPage
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Image iconImage;
    [SerializeField] private UI_ClickableIcon clickableIcon;

    /// <summary>
    /// -1 means no close lock is pending; otherwise it holds the Time.time after which the page may
    /// close. Because Time.time is never negative, -1 always passes the close check.
    /// </summary>
    private float nextClosableTime = -1;

    public override void UpdatePage()
    {
        // The sentinel test makes the click prompt turn on once when the lock expires, not every
        // frame after.
        if ((nextClosableTime < Time.time)&&(nextClosableTime!=-1))
        {
            clickableIcon.SetEnable(true, false);
            nextClosableTime = -1;
        }


        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Mouse0)||Input.GetKeyDown(KeyCode.Escape))
        {

            if (nextClosableTime < Time.time)
            {
                nextClosableTime = -1;

                Close(finishCallback: () =>
                {
                    // The head is the item that was just shown, so it is removed before peeking:
                    // with queue [A, B], closing A leaves [B] and displays B.
                    if (displayQueue.Count > 0)
                    {
                        displayQueue.Dequeue();
                    }

                    if (displayQueue.TryPeek(out UI_DisplayInfo nextInfo))
                    {
                        Display(nextInfo);
                    }

                    Engine.player.ResetInteractiveTrigger();
                });

            }

        }


    }


    private System.Collections.Generic.Queue<UI_DisplayInfo> displayQueue = new System.Collections.Generic.Queue<UI_DisplayInfo>();

    /// <summary>
    /// Only an empty queue means nothing is on screen, so only then is the item shown right away;
    /// it is enqueued either way so that it becomes or stays the head.
    /// </summary>
    public void AddDisplay(UI_DisplayInfo info)
    {
        if (displayQueue.Count == 0)
        {
            Display(info);
        }
        displayQueue.Enqueue(info);
    }

    public void Display(UI_DisplayInfo info)
    {
        iconImage.sprite = info.sprite;
        text.SetText(info.text);
        nextClosableTime = Time.time + 1.2f;
        clickableIcon.SetEnable(false);

        Open();
    }

    /// <summary>
    /// Bypasses the queue and fills the page directly, with the same 1.2 second close lock as
    /// Display.
    /// </summary>
    public void DisplayImmdiately(Sprite sprite,string text)
    {
        iconImage.sprite = sprite;
        this.text.SetText(text);
        nextClosableTime = Time.time + 1.2f;
        clickableIcon.SetEnable(false);

        Open();
    }

    public override Tween Open(float time = -1, System.Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {

        GameAudio.Instance.Play("itemDisplay");

        // The caller's openBG is replaced with false, so this page always opens without its
        // background.
        return base.Open(time, finishCallback, false, addRecord);
    }


}
