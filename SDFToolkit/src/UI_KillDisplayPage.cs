/*
 * Death screen with skip text, kill card and restart text, driven by repeated UpdateVisual and
 * HandleInput calls. Setup picks the path: a fall waits 2 s (Delay), and any other death shows the
 * skip text and waits for R (Skip). Both paths end in DisplayCard, which fades the card in; once
 * the card passes half alpha, the state moves to Restart and the restart text fades in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_KillDisplayPage : MonoBehaviour
{
    private State state;
    public State CurrentState => state;

    [SerializeField]
    private GameUI ui;

    [SerializeField]
    private CanvasGroup skipTextGroup;
    [SerializeField]
    private CanvasGroup restartTextGroup;

    [SerializeField]
    private CanvasGroup killcardGroup;
    [SerializeField]
    private Image killcardImage;

    /// <summary>
    /// Target alphas the groups move toward; the state-change methods below set them.
    /// </summary>
    private float skipTarget;
    private float restartTarget;
    private float displayCardTarget;

    public enum State { None, Skip, Delay, DisplayCard, Restart }

    public void Clear()
    {
        skipTextGroup.alpha = 0;
        restartTextGroup.alpha = 0;
        killcardGroup.alpha = 0;

        skipTarget = restartTarget = displayCardTarget = 0;
        delayTimer = -1;
        state = State.None;
    }

    public void UpdateVisual()
    {
        float GetTime(float target)
        {
            //if target is -->1, duration = 2.5
            //else duration = 0.5

            return target > 0.5f ? Values.textFadeInTime : Values.textFadeOutTime;
        }

        // MoveTowards at deltaTime / duration covers the full 0–1 range in that duration.
        skipTextGroup.alpha = Mathf.MoveTowards(skipTextGroup.alpha, skipTarget, Time.deltaTime / GetTime(skipTarget));
        restartTextGroup.alpha = Mathf.MoveTowards(restartTextGroup.alpha, restartTarget, Time.deltaTime / GetTime(restartTarget));
        killcardGroup.alpha = Mathf.MoveTowards(killcardGroup.alpha, displayCardTarget, Time.deltaTime / Values.killCardFadeInTime);

        // With a 1 s card fade, Restart starts about 0.5 s after the card begins to appear.
        if (state == State.DisplayCard && killcardGroup.alpha > 0.5f)
        {
            SetRestartState();
        }

        if (state == State.Delay)
        {
            if (delayTimer < Time.time)
            {
                SetDisplayCardState();
            }
        }
    }

    public void HandleInput(bool esc = false, bool rKey = false)
    {
        if (state != State.Skip) return;

        if (rKey)
        {
            // R only counts once the skip text is meant to be shown and is at least faintly
            // visible.
            if (skipTarget > 0.5f && skipTextGroup.alpha > 0.2f) //press r
            {
                skipTarget = 0;
                SetDisplayCardState();
            }
        }

    }

    public void Setup(KillDisplayInfo displayInfo)
    {
        // With no kill card, the image keeps whatever sprite it last had.
        if (displayInfo.killCard != null)
        {
            killcardImage.sprite = displayInfo.killCard;
        }

        if (displayInfo.damageType == DamageType.Fall)
        {
            SetDelayState();
        }
        else
        {
            SetSkipState();
        }
    }


    private void SetSkipState()
    {
        state = State.Skip;
        skipTarget = 1f;
    }

    private void SetDelayState()
    {
        state = State.Delay;
        delayTimer = Time.time + 2;
    }

    private void SetRestartState()
    {
        state = State.Restart;
        restartTarget = 1f;
    }

    public void SetDisplayCardState()
    {
        state = State.DisplayCard;
        delayTimer = -1f;
        skipTarget = 0;
        displayCardTarget = 1f;
    }

    /// <summary>
    /// A value of -1 means no pending delay; otherwise it holds the Time.time at which Delay ends.
    /// </summary>
    private float delayTimer = -1f;
}
