/*
 * Base for UI pages that are shown and hidden by fading a CanvasGroup with DOTween. Open and Close
 * record or remove the page in GameUI's history, replace any fade in progress, and scale the fade
 * time by how far the alpha has left to go. Input is enabled only after an open finishes, but it
 * is disabled as soon as a close starts.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(CanvasGroup))]
public abstract class UIPage : MonoBehaviour
{
    [SerializeField]
    protected GameUI ui;

    public CanvasGroup canvasGroup;

    /// <summary>
    /// Runs when the component is added or reset in the editor, filling in the parent GameUI and
    /// the CanvasGroup.
    /// </summary>
    private void Reset()
    {
        ui = GetComponentInParent<GameUI>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    protected static Dictionary<UIPage, Tween> pageTweenDictionary = new Dictionary<UIPage, Tween>();


    protected Tween fadingTween;

    public virtual void UpdatePage()
    {
        EscEvent();
    }

    public virtual void HandleInput()
    {
        EscEvent();
    }

    public virtual void EscEvent()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    //时间
    public virtual Tween Open(float time = -1, System.Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        // Killing the running fade skips its completion callback, so an interrupted open never
        // enables input.
        if (fadingTween != null) fadingTween.Kill();

        if (addRecord)
        {
            GameUI.Instance.RecordPage(this);
        }

        float timeLerp = 0;

        float fromA = canvasGroup.alpha;

        if (openBG)
        {
            ui.ShowTransparentBG(true);
        }

        // A time of -1 means use the default; for example, time 1 with alpha already at 0.25 gives
        // 0.75 s.
        timeLerp = (time == -1 ? Values.pageFadeInTime : time) * (1 - fromA);

        fadingTween = canvasGroup.DOFade(1, timeLerp);

        fadingTween.onComplete += () =>
        {
            SetEnable(true);

            finishCallback?.Invoke();

            fadingTween = null;
        };

        return fadingTween;
    }

    public virtual Tween CloseAsLastPage(float time = -1)
    {
        GameUI.Instance.ClearHistoryExcept(this);
        return Close(time);
    }

    public virtual Tween Close(float time = -1, System.Action finishCallback = null, bool removeRecord = true)
    {
        if (fadingTween != null) fadingTween.Kill();

        if (removeRecord)
        {
            GameUI.Instance.RemovePage(this);
        }

        // Input is cut before fading so that a closing page can't be clicked.
        SetEnable(false);

        float timeLerp = 0;

        float fromA = canvasGroup.alpha;

        timeLerp = (time == -1 ? Values.pageFadeOutTime : time) * fromA;

        fadingTween = canvasGroup.DOFade(0, timeLerp);

        fadingTween.onComplete += () =>
        {
            finishCallback?.Invoke();

            fadingTween = null;
        };

        return fadingTween;
    }

    public void SetAlpha(float a)
    {
        canvasGroup.alpha = a;
    }

    protected virtual void Awake()
    {

    }

    public void SetEnable(bool enable)
    {
        canvasGroup.interactable = enable;
        canvasGroup.blocksRaycasts = enable;
    }

    public void SetShow(bool show)
    {
        canvasGroup.alpha = show ? 1 : 0;

        SetEnable(show);
    }
}
