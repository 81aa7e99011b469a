/*
 * Handles one level button: clicking plays a sound and switches to its scene. Hovering moves the
 * level page's highlight onto this level, and leaving hides the highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectBtn : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    [SerializeField] Button btn;
    [SerializeField] LevelSelectPage levelSelectPage;
    [SerializeField] SceneIndex sceneIndex;

    private void Start()
    {
        // The click sound plays even when sceneIndex is None, which then loads nothing.
        btn.onClick.AddListener(() =>
        {
            GameAudio.Instance.Play("button");
            if (sceneIndex == SceneIndex.None)
            {
                return;
            }
            Engine.Instance.SwitchScene(sceneIndex);
        });
    }

    /// <summary>
    /// Hover events are forwarded with this button's scene so the page can place the mask.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        levelSelectPage.TriggerMask(sceneIndex);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        levelSelectPage.CancelTriggerMask(sceneIndex);
    }
}
