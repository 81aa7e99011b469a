/*
 * Runs the level select page: a mask object is shown over the hovered level's marker and hidden
 * again on exit. The close button plays a sound and closes the page, and closing always resets the
 * player's interactive trigger once the close finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPage : UIPage
{
    [SerializeField] Button xBtn;
    public RectTransform originalRectTransform;
    public RectTransform energyRectTransform;
    public RectTransform test;

    /// <summary>
    /// None leaves the mask unchanged. Other values show it, and only OriginalLab and EnergyStation
    /// also move it, by copying the anchored position of their marker RectTransform.
    /// </summary>
    public void TriggerMask(SceneIndex sceneIndex)
    {
        if (sceneIndex == SceneIndex.None)
        {
            return;
        }
        test.gameObject.SetActive(true);
        switch (sceneIndex)
        {
            case SceneIndex.OriginalLab:
                test.anchoredPosition = originalRectTransform.anchoredPosition;
                break;
            case SceneIndex.EnergyStation:
                test.anchoredPosition = energyRectTransform.anchoredPosition;
                break;
            // Any other scene shows the mask wherever it was last placed.
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the mask whatever index is passed, so leaving any button clears it.
    /// </summary>
    public void CancelTriggerMask(SceneIndex sceneIndex)
    {
        test.gameObject.SetActive(false);
    }

    private void Start()
    {
        test.gameObject.SetActive(false);
        xBtn.onClick.AddListener(() =>
        {
            GameAudio.Instance.Play("button");
            Close(-1, null);
        });
    }

    /// <summary>
    /// The callback given to the base is always the player reset; the finishCallback passed in is
    /// not forwarded. The null check covers closing when no player exists.
    /// </summary>
    public override DG.Tweening.Tween Close(float time = -1, System.Action finishCallback = null, bool removeRecord = true)
    {
        return base.Close(time, finishCallback: () =>
        {
            if (Engine.player != null)
            {
                Engine.player.ResetInteractiveTrigger();
            }
        }, removeRecord);
    }


}
